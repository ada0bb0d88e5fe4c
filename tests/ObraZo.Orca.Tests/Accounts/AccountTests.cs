using System.Text.RegularExpressions;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using ObraZo.Orca.Client;
using ObraZo.Orca.Client.Component.Auth.Membership;
using ObraZo.Orca.Client.Component.Auth.Profile;
using ObraZo.Orca.Client.Infrastructure.Auth;
using ObraZo.Orca.Client.Services.Auth;
using ObraZo.Orca.Helpers.Enum.Auth;
using ObraZo.Orca.Helpers.Enum.General;
using ObraZo.Orca.Tests.Infrastructure;
using ObraZo.Orca.Translation;
using ObraZo.Orca.ViewModels.Auth.General;
using OrcaApi.Store;
using Xunit;

namespace ObraZo.Orca.Tests.Accounts;

/// <summary>
/// Accounts, profiles, registration and roles. The stand-in is shared by the tests of this class,
/// so each test makes its own users. Codes are read from what the stand-in "sent" (its outbox).
/// </summary>
public class AccountTests : ClientTestBase
{
    private readonly OrcaApiFixture api;

    public AccountTests(OrcaApiFixture api) : base(api) => this.api = api;

    #region Helpers

    private T Service<T>() => Services.GetRequiredService<T>();

    private NavigationManager Navigation => Service<NavigationManager>();

    private static string Tag() => Guid.NewGuid().ToString("N")[..8];

    /// <summary>
    /// Random.Next's upper bound is exclusive, so this gives "0935" plus 1000000..9999998: always
    /// 11 digits, e.g. "09351234567". That fits the maxlength='11' input used at registration.
    /// </summary>
    private static string NewMobileNo() => "0935" + Random.Shared.Next(1000000, 9999999);

    /// <summary>
    /// The navigation comes first so that the router inside the freshly rendered App picks the page
    /// for url; each call renders a new App.
    /// </summary>
    private IRenderedComponent<App> Open(string url)
    {
        Navigation.NavigateTo(url);
        return Render<App>();
    }

    /// <summary>
    /// Signs up a member through the client's AccountService, which leaves the member signed in.
    /// </summary>
    private async Task<(string Email, string Password, string MobileNo)> NewMemberAsync()
    {
        // The tuple's members are unnamed here, so they are read as Item1..Item3. The password is
        // "Pw@" plus 8 hex digits.
        var member = ($"{Tag()}@example.org", "Pw@" + Tag(), NewMobileNo());
        var token = await Service<AccountService>().InsertAsync(new MembershipViewModel
        {
            UserInfo = new UserInfo { Email = member.Item1, Password = member.Item2 },
            FirstName = "Neda", LastName = "Karimi", CompanyName = "Acme", MobileNo = member.Item3,
        });
        // The token InsertAsync returns is handed to the login service. This step is what makes
        // the new member the signed-in user for the pages and service calls that follow.
        await Service<ILoginService>().Login(token);
        return member;
    }

    /// <summary>
    /// An internal user made by the admin, signed in.
    /// </summary>
    private async Task<(string Email, string Password)> NewStaffAsync(string role = "UserManagement")
    {
        var staff = ($"{Tag()}@example.org", "Pw@" + Tag());
        // Only a signed-in admin can add an internal user. So the admin signs in first, and the
        // new staff member signs in after, ending the helper as that staff user.
        await SignInAsync("admin", "Admin@123");
        await Service<MembershipService>().InsertInternalAsync(new InternalMembershipViewModel
        {
            UserInfo = new UserInfo { Email = staff.Item1, Password = staff.Item2 },
            FirstName = "Reza", LastName = "Moradi", MobileNo = NewMobileNo(), Roles = new() { [role] = role },
        });
        await SignInAsync(staff.Item1, staff.Item2);
        return staff;
    }

    /// <summary>
    /// The latest code the stand-in mailed or texted to whom.
    /// </summary>
    private string CodeSentTo(string whom)
    {
        // Last throws when no outbox message mentions whom. When it finds one, the regex takes the
        // digits after "code is". If the message has no such phrase, the group is "" rather than
        // an exception, which is what the NotEmpty checks below test against.
        var message = api.Api.Services.GetRequiredService<AccountStore>().Outbox.Last(x => x.Contains(whom));
        return Regex.Match(message, @"code is (\d+)").Groups[1].Value;
    }

    /// <summary>
    /// FindAll inside WaitForAssertion retries until the page has rendered at least index + 1
    /// matching inputs. Without it, an index read before the form appears would fail at once.
    /// </summary>
    private void Type(IRenderedComponent<App> cut, string selector, int index, string value)
        => cut.WaitForAssertion(() => cut.FindAll(selector)[index].Input(value));

    /// <summary>
    /// A non-null answer from LoginAsync counts as a successful sign-in. This is how tests confirm
    /// a password was or was not stored.
    /// </summary>
    private async Task<bool> CanSignInAsync(string userName, string password)
        => await Service<AccountService>().LoginAsync(new UserAccount { UserName = userName, Password = password }) != null;

    /// <summary>
    /// A new member, signed out, who has asked the forgot-password form for a code by mobile.
    /// </summary>
    private async Task<(IRenderedComponent<App> Cut, string MobileNo)> AskForACodeAsync()
    {
        var (_, _, mobileNo) = await NewMemberAsync();
        // NewMemberAsync leaves the member signed in, but the forgot-password form is exercised
        // signed out.
        await Service<ILoginService>().Logout();
        var cut = Open("/forgot-password");
        Type(cut, "form input", 0, mobileNo);
        cut.Find("form").Submit();
        // The formatted Message3036 naming the number appears once the page reports the code as
        // sent. Callers read the code from the outbox only after this wait.
        cut.WaitForAssertion(() => Assert.Contains(string.Format(SystemMessages.Message3036, mobileNo), cut.Markup));
        return (cut, mobileNo);
    }

    /// <summary>
    /// scope is a CSS prefix, so ".modal" searches ".modal button". This separates two buttons with
    /// the same trimmed text, such as the two ForceResetPassword buttons.
    /// </summary>
    private static void ClickButton(IRenderedComponent<App> cut, string text, string scope = "")
        => cut.WaitForAssertion(() => cut.FindAll(scope + " button").First(b => b.TextContent.Trim() == text).Click());

    #endregion

    #region Registration and sign-in

    [Fact]
    public async Task Register_NewMember_IsSignedInAndWelcomed()
    {
        var email = $"{Tag()}@example.org";
        var cut = Open("/register");

        // The six inputs are filled in the order email, password, first name, last name, company
        // and mobile, as the values show.
        Type(cut, "form input.form-control", 0, email);
        Type(cut, "form input.form-control", 1, "Sara@2024");
        Type(cut, "form input.form-control", 2, "Sara");
        Type(cut, "form input.form-control", 3, "Rahimi");
        Type(cut, "form input.form-control", 4, "Sara Design");
        Type(cut, "form input.form-control", 5, NewMobileNo());
        cut.Find("form").Submit();

        cut.WaitForAssertion(() => Assert.EndsWith("/member/welcome", Navigation.Uri));
        // Message2015 is the welcome text; signing in with the typed password below confirms the
        // account was stored.
        cut.WaitForAssertion(() => Assert.Contains(SystemMessages.Message2015, cut.Markup));
        Assert.True(await CanSignInAsync(email, "Sara@2024"));
    }

    [Fact]
    public async Task Register_EmailInUse_IsShownAndRefused()
    {
        var mobileNo = NewMobileNo();
        var cut = Open("/register");

        Type(cut, "form input.form-control", 0, "member@example.org");
        Type(cut, "form input.form-control", 1, "Sara@2024");
        Type(cut, "form input.form-control", 2, "Sara");
        Type(cut, "form input.form-control", 3, "Rahimi");
        Type(cut, "form input.form-control", 4, "Sara Design");
        Type(cut, "form input.form-control", 5, mobileNo);
        // The page flags the taken address before submit. After submit it shows the message a
        // second time, hence the count of 2 below.
        cut.WaitForAssertion(() => Assert.Contains("member@example.org is already registered.", cut.Markup));
        cut.Find("form").Submit();

        cut.WaitForAssertion(() => Assert.Equal(2, Regex.Matches(cut.Markup, "member@example.org is already registered.").Count));
        Assert.EndsWith("/register", Navigation.Uri);
        // The typed mobile number never being stored shows no account was created.
        Assert.False(await Service<AccountService>().IsExistPhoneAsync(mobileNo));
    }

    [Fact]
    public async Task ForgotPassword_SignsInWithACodeSentToTheMobile()
    {
        var (cut, mobileNo) = await AskForACodeAsync();
        Type(cut, "form input", 0, CodeSentTo(mobileNo));
        cut.Find("form").Submit();

        // A correct code both signs the member in and lands on the profile. The MobileNo read back
        // confirms the signed-in account is this member's.
        cut.WaitForAssertion(() => Assert.EndsWith("/member/profile", Navigation.Uri));
        Assert.Equal(mobileNo, (await Service<AccountService>().GetAsync()).MobileNo);
    }

    [Fact]
    public async Task ForgotPassword_WrongCode_IsRefused()
    {
        var (cut, mobileNo) = await AskForACodeAsync();
        Type(cut, "form input", 0, CodeSentTo(mobileNo) == "12345" ? "54321" : "12345");
        cut.Find("form").Submit();

        cut.WaitForAssertion(() => Assert.Contains("The security code is incorrect or has expired.", cut.Markup));
        Assert.EndsWith("/forgot-password", Navigation.Uri);
    }

    #endregion

    #region The member's own account

    [Fact]
    public async Task MemberAccount_ShowsTheAccountAndChangesThePassword()
    {
        var (email, password, mobileNo) = await NewMemberAsync();
        var cut = Open("/member/account");
        cut.WaitForAssertion(() => Assert.Contains(mobileNo, cut.Markup));
        Assert.Contains(email, cut.Markup);

        // The three password inputs are current, new and repeat, in that order.
        Type(cut, "input[type=password]", 0, password);
        Type(cut, "input[type=password]", 1, "New@2025");
        Type(cut, "input[type=password]", 2, "New@2025");
        cut.Find("form").Submit();

        cut.WaitForAssertion(() => Assert.Contains(SystemMessages.Message3005, cut.Markup));
        Assert.True(await CanSignInAsync(email, "New@2025"));
    }

    [Fact]
    public async Task ChangePassword_RepeatThatDiffers_IsRefusedWithItsMessage()
    {
        var (email, password, _) = await NewMemberAsync();
        var cut = Open("/member/account");

        Type(cut, "input[type=password]", 0, password);
        Type(cut, "input[type=password]", 1, "New@2025");
        Type(cut, "input[type=password]", 2, "New@2026");
        cut.Find("form").Submit();

        cut.WaitForAssertion(() => Assert.Contains(SystemMessages.ConfirmPasswordNotMatch, cut.Markup));
        // After the refused change the old password must still work.
        Assert.True(await CanSignInAsync(email, password));
    }

    [Fact]
    public async Task EmailConfirm_TheMailedLink_ConfirmsTheAddress()
    {
        var (email, _, _) = await NewMemberAsync();
        var userId = (await Service<ProfileService>().GetAsync()).UserId;

        // The route carries the user id and the code from the latest message to the new address.
        // The page confirms the address on load, with no typing.
        var cut = Open($"/member/account/email-confirm/{userId}/{CodeSentTo(email)}");

        cut.WaitForAssertion(() => Assert.Contains(SystemMessages.Message3011, cut.Markup));
        Assert.True((await Service<AccountService>().GetAsync()).EmailConfirmed);
    }

    [Fact]
    public async Task EmailConfirm_WrongCode_IsRefused()
    {
        var (email, _, _) = await NewMemberAsync();
        // Without id and code in the route, the page shows a box where the code is typed by hand.
        var cut = Open("/member/account/email-confirm/");

        Type(cut, ".av-container-box input", 0, CodeSentTo(email) == "12345" ? "54321" : "12345");
        cut.Find(".av-container-box button").Click();

        cut.WaitForAssertion(() => Assert.Contains(SystemMessages.Message3010, cut.Markup));
        Assert.Contains("The confirmation code is incorrect or has expired.", cut.Markup);
        Assert.False((await Service<AccountService>().GetAsync()).EmailConfirmed);
    }

    [Fact]
    public async Task AdminEmailConfirm_EmptyCode_KeepsTheFormForTheMailedCode()
    {
        var (email, _) = await NewStaffAsync();
        var cut = Open("/admin/account/email-confirm/");

        // Submitting with an empty box only shows EmailConfirmationCodeEmpty. The form stays, so
        // the mailed code can then be typed into the same box.
        cut.WaitForAssertion(() => cut.Find(".av-container-box button").Click());
        cut.WaitForAssertion(() => Assert.Contains(DataDictionary.EmailConfirmationCodeEmpty, cut.Markup));
        Type(cut, ".av-container-box input", 0, CodeSentTo(email));
        cut.Find(".av-container-box button").Click();

        cut.WaitForAssertion(() => Assert.Contains(SystemMessages.Message3011, cut.Markup));
        Assert.True((await Service<AccountService>().GetAsync()).EmailConfirmed);
    }

    [Fact]
    public async Task AdminAccount_ChangesTheEmailAddress_WhichThenAwaitsConfirmation()
    {
        var staff = await NewStaffAsync();
        var email = $"{Tag()}@example.net";
        var cut = Open("/admin/account");

        cut.WaitForAssertion(() => Assert.Contains(staff.Email, cut.Markup));
        // Here the button text is matched without Trim, unlike ClickButton.
        cut.WaitForAssertion(() => cut.FindAll("button").First(b => b.TextContent == DataDictionary.EditEmailAddress).Click());
        Type(cut, ".p-3 input", 0, email);
        cut.Find(".box-command button").Click();

        cut.WaitForAssertion(() => Assert.Contains(SystemMessages.Message3029, cut.Markup));
        var info = await Service<AccountService>().GetAsync();
        // After the change the new address is shown unconfirmed. It works for sign-in, and a new
        // code has been mailed to it.
        Assert.Equal(email, info.Email);
        Assert.False(info.EmailConfirmed);
        Assert.True(await CanSignInAsync(email, staff.Password));
        Assert.NotEmpty(CodeSentTo(email));
    }

    [Fact]
    public async Task Unsubscribe_TheMailedLink_StopsTheEmails()
    {
        var (email, _, _) = await NewMemberAsync();
        var link = api.Api.Services.GetRequiredService<AccountStore>().Outbox.Last(x => x.Contains(email));
        // The regex keeps the "/unsubscribe?…" part of the link up to the first whitespace, so it
        // opens as a route of the client.
        var cut = Open(Regex.Match(link, @"/unsubscribe\?\S+").Value);

        cut.WaitForAssertion(() => cut.FindAll("button").First(b => b.TextContent == Buttons.Accept).Click());

        cut.WaitForAssertion(() => Assert.Contains(DataDictionary.UnsubscribeSystemEmail, cut.Markup));
        Assert.Equal(EmailNotificationSubscriptionEnum.Unsubscribed, (await Service<ProfileService>().GetAsync()).EmailNotificationSubscription);
    }

    #endregion

    #region Profiles

    [Fact]
    public async Task MemberProfile_EditSavesTheProfile()
    {
        await NewMemberAsync();
        var cut = Open("/member/profile/edit");

        // The first name typed at signup showing in #FirstName means the profile has loaded into
        // the form.
        cut.WaitForAssertion(() => Assert.Equal("Neda", cut.Find("#FirstName").GetAttribute("value")));
        // A new member receives both kinds of notification, and the two dropdowns show it.
        var notifications = cut.FindAll("select").Where(x => x.TextContent.Contains("Don't receive"));
        // Each dropdown's selected option texts are joined with commas. A dropdown with two
        // selected options would give "Receive,…" and fail the check.
        Assert.Equal(new[] { "Receive", "Receive" }, notifications.Select(x => string.Join(",", x.QuerySelectorAll("option[selected]").Select(o => o.TextContent))));
        cut.Find("#FieldOfStudy").Input("Industrial design");
        string isfahan = null;
        // The province list fills in after an API call, so the option's value is read inside the
        // retry. Single fails if "Isfahan" is missing or listed twice.
        cut.WaitForAssertion(() => isfahan = cut.Find("#Province").QuerySelectorAll("option").Single(o => o.TextContent.Trim() == "Isfahan").GetAttribute("value"));
        cut.Find("#Province").Change(isfahan);
        cut.Find("form").Submit();

        cut.WaitForAssertion(() => Assert.EndsWith("/member/profile", Navigation.Uri));
        var saved = await Service<ProfileService>().GetAsync();
        // A tuple compares both saved fields in one assertion. The province id is parsed from the
        // option value picked above.
        Assert.Equal(("Industrial design", (Guid?)Guid.Parse(isfahan)), (saved.FieldOfStudy, saved.ProvinceId));
    }

    [Fact]
    public async Task ProfileEdit_EmptyLastName_IsRefusedWithItsMessage()
    {
        await NewMemberAsync();
        var cut = Open("/member/profile/edit");

        cut.WaitForAssertion(() => Assert.Equal("Karimi", cut.Find("#LastName").GetAttribute("value")));
        cut.Find("#LastName").Input("");
        cut.Find("form").Submit();

        // Clearing the last name must show Required, keep the editor open and leave the stored
        // last name unchanged.
        cut.WaitForAssertion(() => Assert.Contains(SystemMessages.Required, cut.Markup));
        Assert.EndsWith("/member/profile/edit", Navigation.Uri);
        Assert.Equal("Karimi", (await Service<ProfileService>().GetAsync()).LastName);
    }

    [Fact]
    public async Task AdminProfile_EditSavesTheProfile()
    {
        await NewStaffAsync();
        var cut = Open("/admin/profile/edit");

        cut.WaitForAssertion(() => Assert.Equal("Reza", cut.Find("#FirstName").GetAttribute("value")));
        cut.Find("#FirstName").Input("Hamid");
        cut.Find("form").Submit();

        cut.WaitForAssertion(() => Assert.EndsWith("/admin/profile", Navigation.Uri));
        Assert.Equal("Hamid", (await Service<ProfileService>().GetAsync()).FirstName);
    }

    [Fact]
    public void ProfileDetail_ShowsTheProfileWithALinkToItsEditor()
    {
        // ProfileDetail is rendered alone with a hand-made model, so this test calls no API.
        var cut = Render<ProfileDetail>(parameters => parameters
            .Add(x => x.DataItem, new ProfileViewModel { FirstName = "Neda", LastName = "Karimi", MobileNo = "09351234567", EducationLevel = EducationLevelEnum.Master })
            .Add(x => x.EditNavigateUrl, "/member/profile/edit"));

        Assert.Contains("Karimi", cut.Markup);
        // EducationLevelEnum.Master must be shown as its display text, "Master's degree", not as
        // the enum name.
        Assert.Contains("Master's degree", cut.Markup);
        // Find returns the first element with an href; the assertion holds only if that is the
        // editor link.
        Assert.Equal("/member/profile/edit", cut.Find("a[href]").GetAttribute("href"));
    }

    [Fact]
    public async Task MobileConfirm_TheTextedCode_ConfirmsTheNumber()
    {
        var (_, _, mobileNo) = await NewMemberAsync();
        // What the profile page's confirmation button sends before it opens this page.
        await Service<AccountService>().SendMobileConfirmationCodeAsync(mobileNo);
        var cut = Open("/member/account/mobile-confirm/");

        // The code is taken from the text the call above sent. A correct one returns the member to
        // the profile with the number confirmed.
        Type(cut, ".box input", 0, CodeSentTo(mobileNo));
        ClickButton(cut, Buttons.Submit);

        cut.WaitForAssertion(() => Assert.EndsWith("/member/profile", Navigation.Uri));
        Assert.True((await Service<ProfileService>().GetAsync()).MobileConfirmed);
    }

    [Fact]
    public async Task MobileConfirm_WrongCode_IsRefused()
    {
        var (_, _, mobileNo) = await NewMemberAsync();
        await Service<AccountService>().SendMobileConfirmationCodeAsync(mobileNo);
        var cut = Open("/member/account/mobile-confirm/");

        Type(cut, ".box input", 0, CodeSentTo(mobileNo) == "12345" ? "54321" : "12345");
        ClickButton(cut, Buttons.Submit);

        cut.WaitForAssertion(() => Assert.Contains("The code is incorrect or has expired.", cut.Markup));
        // A wrong code leaves the member on the confirmation page with MobileConfirmed still
        // false.
        Assert.EndsWith("/member/account/mobile-confirm/", Navigation.Uri);
        Assert.False((await Service<ProfileService>().GetAsync()).MobileConfirmed);
    }

    [Fact]
    public async Task AdminMobileConfirm_NoCodeSentYet_TextsANewOneOnRequest()
    {
        await SignInAsync("admin", "Admin@123");
        // This is the seeded admin's mobile number, the one the requested code is texted to.
        var mobileNo = (await Service<ProfileService>().GetAsync()).MobileNo;
        var cut = Open("/admin/account/mobile-confirm/");

        ClickButton(cut, Buttons.RequestCode);

        // The Submit button appears only after a code has been requested.
        cut.WaitForAssertion(() => Assert.Contains(cut.FindAll("button"), b => b.TextContent.Trim() == Buttons.Submit));
        Assert.NotEmpty(CodeSentTo(mobileNo));
    }

    #endregion

    #region Users and roles

    [Fact]
    public async Task AdminUserRegister_AddsAnInternalUserWithRoles()
    {
        var email = $"{Tag()}@example.org";
        await SignInAsync("admin", "Admin@123");
        var cut = Open("/admin/user/register");

        // The first role checkbox appearing means the form has rendered with its role list.
        cut.WaitForAssertion(() => cut.Find("input[type=checkbox]"));
        Type(cut, "input.form-control.ltrtext", 0, email);
        // The second ltr input arrives with a password already filled in by the page. Its value is
        // read here and used for the sign-in check at the end.
        var password = cut.FindAll("input.form-control.ltrtext")[1].GetAttribute("value");
        // Name inputs are told apart from the address and password inputs by maxlength 64 without
        // the ltrtext class.
        Type(cut, "input[maxlength='64']:not(.ltrtext)", 0, "Mina");
        Type(cut, "input[maxlength='64']:not(.ltrtext)", 1, "Jafari");
        Type(cut, "input[maxlength='11']", 0, NewMobileNo());
        cut.FindAll("label.av-checkbox").First(l => l.TextContent == "User Management").QuerySelector("input")!.Change(true);
        cut.Find("form").Submit();

        cut.WaitForAssertion(() => Assert.EndsWith("/admin/user", Navigation.Uri));
        cut.WaitForAssertion(() => Assert.Contains(email, cut.Markup));
        Assert.True(await CanSignInAsync(email, password));
    }

    [Fact]
    public async Task AdminUsers_ResetsAUsersPassword()
    {
        var (email, _) = await NewStaffAsync();
        // NewStaffAsync leaves the staff member signed in, so the admin signs in again to manage
        // users.
        await SignInAsync("admin", "Admin@123");
        var cut = Open("/admin/user");

        cut.WaitForAssertion(() => cut.FindAll("tbody tr").First(r => r.TextContent.Contains(email)).QuerySelector("button[title=View]")!.Click());
        // The first ForceResetPassword button, in the command box, opens the dialog. The second,
        // inside .modal, confirms the new password.
        ClickButton(cut, DataDictionary.ForceResetPassword, ".box-command");
        cut.Find("#NewPassword").Input("Reset@2025");
        ClickButton(cut, DataDictionary.ForceResetPassword, ".modal");

        cut.WaitForAssertion(() => Assert.Contains(SystemMessages.Message3124, cut.Markup));
        Assert.True(await CanSignInAsync(email, "Reset@2025"));
    }

    [Fact]
    public async Task AdminUsers_ADisabledUser_CannotSignIn()
    {
        var (email, password) = await NewStaffAsync();
        await SignInAsync("admin", "Admin@123");
        var cut = Open("/admin/user");

        cut.WaitForAssertion(() => cut.FindAll("tbody tr").First(r => r.TextContent.Contains(email)).QuerySelector("button[title=View]")!.Click());
        ClickButton(cut, DataDictionary.Disable);
        cut.WaitForAssertion(() => cut.FindAll(".modal button").First(b => b.TextContent.Contains("Confirm")).Click());

        // The command box offering Enable shows the user is now disabled.
        cut.WaitForAssertion(() => Assert.Contains(DataDictionary.Enable, cut.Find(".box-command").TextContent));
        Assert.False(await CanSignInAsync(email, password));
        cut.WaitForAssertion(() => Assert.Contains("This account is disabled.", cut.Markup));
    }

    [Fact]
    public async Task AdminUsers_DeactivatingAUser_ClosesThePanel()
    {
        var (email, _) = await NewStaffAsync();
        await SignInAsync("admin", "Admin@123");
        var cut = Open("/admin/user");

        cut.WaitForAssertion(() => cut.FindAll("tbody tr").First(r => r.TextContent.Contains(email)).QuerySelector("button[title=View]")!.Click());
        ClickButton(cut, DataDictionary.Deactivate);
        cut.WaitForAssertion(() => cut.FindAll(".modal button").First(b => b.TextContent.Contains("Confirm")).Click());

        // Deactivating must remove the user's panel from the page entirely.
        cut.WaitForAssertion(() => Assert.Empty(cut.FindComponents<MembershipInfoViewData1>()));
    }

    [Fact]
    public async Task AdminUsers_CancelledRoleEdits_AreNotKept()
    {
        // The seeded admin's row, as more staff would push new rows off page 1.
        await SignInAsync("admin", "Admin@123");
        var cut = Open("/admin/user");
        // A local function finds the checkbox again on each call, because bUnit's found elements
        // reflect the markup from when they were found, not later renders.
        AngleSharp.Dom.IElement UserManagement() => cut.FindAll("label.av-checkbox").First(l => l.TextContent == "User Management").QuerySelector("input")!;

        // The seeded admin holds every entry of AdminRoles, including UserManagement, so the box
        // starts checked.
        cut.WaitForAssertion(() => cut.FindAll("tbody tr").First(r => r.TextContent.Contains("admin@example.org")).QuerySelector("button[title=View]")!.Click());
        ClickButton(cut, DataDictionary.EditRoles, ".box-command");
        cut.WaitForAssertion(() => UserManagement().Change(false));
        cut.WaitForAssertion(() => Assert.False(UserManagement().HasAttribute("checked")));
        ClickButton(cut, "Cancel", ".box-command");
        ClickButton(cut, DataDictionary.EditRoles, ".box-command");

        // After Cancel and reopening, the box is checked again: the unchecking was not kept.
        cut.WaitForAssertion(() => Assert.True(UserManagement().HasAttribute("checked")));
    }

    [Fact]
    public async Task AdminMenu_ShowsOnlyTheGroupsTheStaffsRolesOpen()
    {
        // The staff member holds only PhotoGalleryRole, so exactly one menu group, MenuGallery,
        // should show.
        await NewStaffAsync("PhotoGalleryRole");
        var cut = Open("/admin");

        cut.WaitForAssertion(() => Assert.Equal(new[] { DataDictionary.MenuGallery }, cut.FindAll(".dropdownlink").Select(g => g.TextContent.Trim())));
        Assert.Contains(cut.FindAll("a"), a => a.GetAttribute("href") == "/admin/photo-gallery");
    }

    [Fact]
    public async Task AdminMenu_ShowsTheSeededAdminTheWorkflowAndInfrastructureGroups()
    {
        await SignInAsync("admin", "Admin@123");
        var cut = Open("/admin");

        // Assert.Subset(superset, subset) requires the second set to lie within the first. Here
        // both Workflow and MenuInfrastructure must be among the admin's menu groups, whatever
        // else is listed.
        cut.WaitForAssertion(() => Assert.Subset(cut.FindAll(".dropdownlink").Select(g => g.TextContent.Trim()).ToHashSet(), new HashSet<string> { DataDictionary.Workflow, DataDictionary.MenuInfrastructure }));
    }

    [Fact]
    public async Task RolePage_AddsARole()
    {
        var name = "Role" + Tag();
        await SignInAsync("admin", "Admin@123");
        var cut = Open("/admin/role");

        ClickButton(cut, "New");
        cut.Find("#Name").Input(name);
        cut.Find("#Title").Input("Reports");
        cut.Find("form").Submit();

        // A Delete button in the command box appears once the new role is saved.
        cut.WaitForAssertion(() => Assert.Contains(cut.FindAll(".box-command button"), b => b.TextContent.Contains(DataDictionary.Delete)));
        Assert.Contains(await Service<RoleService>().GetAsync(), r => r.Name == name && r.Title == "Reports");
    }

    [Fact]
    public async Task RolePage_ARoleUsersHold_IsNotDeleted()
    {
        await SignInAsync("admin", "Admin@123");
        var cut = Open("/admin/role");

        // Administrator is held by the seeded admin, so deleting it must be refused.
        cut.WaitForAssertion(() => cut.FindAll("tbody tr").First(r => r.TextContent.Contains("Administrator")).QuerySelector("button[title=Delete]")!.Click());
        cut.WaitForAssertion(() => cut.FindAll(".modal button").First(b => b.TextContent.Contains("Confirm")).Click());

        cut.WaitForAssertion(() => Assert.Contains("hold this role: take it from them before deleting it.", cut.Markup));
        // After the refusal the role is still in the role list.
        Assert.Contains(await Service<RoleService>().GetAsync(), r => r.Name == "Administrator");
    }

    #endregion
}
