/*
 * UI tests of the internship pages. Each test first builds its data through the client's own
 * services, which call the in-process API that OrcaApiFixture hosts, switching sign-ins between
 * the admin and a university as it goes. It then renders App at a URL and drives the page with
 * bUnit, using WaitForAssertion to retry each step until the page's pending loads have rendered.
 * The helpers chain: NewFieldAndUnitAsync works as the admin, NewUniversityAsync leaves the new
 * university signed in, and NewQuotaAsync builds on both, so whoever signed in last is the user
 * the rendered page sees. A random tag in every title and name keeps each test's rows apart in the
 * API that all tests of the class share.
 */
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.DependencyInjection;
using ObraZo.Orca.Client;
using ObraZo.Orca.Client.Services.Auth;
using ObraZo.Orca.Client.Services.Custom;
using ObraZo.Orca.Client.Services.General;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.Helpers.Enum.Custom;
using ObraZo.Orca.Helpers.Enum.General;
using ObraZo.Orca.Tests.Infrastructure;
using ObraZo.Orca.UI.Components.Captcha;
using ObraZo.Orca.ViewModels.Auth.General;
using ObraZo.Orca.ViewModels.Custom.ChangeQuotaRequest;
using ObraZo.Orca.ViewModels.Custom.Intern;
using ObraZo.Orca.ViewModels.Custom.Quota;
using ObraZo.Orca.ViewModels.Custom.UniversityRequest;
using ObraZo.Orca.ViewModels.General.Category;
using Xunit;

namespace ObraZo.Orca.Tests.Internship;

/// <summary>
/// The internship pages. The stand-in is shared by the tests of this class, so each test sets up
/// its own university (whose request the admin confirms), fields, units and quotas.
/// </summary>
public class InternshipTests : ClientTestBase
{
    /// <summary>
    /// The admin account the API accepts; every helper or test that needs admin rights signs in
    /// with these before it acts.
    /// </summary>
    private const string Admin = "admin", AdminPassword = "Admin@123";

    public InternshipTests(OrcaApiFixture api) : base(api) { }

    /// <summary>
    /// Resolves from the same container the rendered pages use, so data made here travels through
    /// the same HttpClient and sign-in state as the page.
    /// </summary>
    private T Service<T>() => Services.GetRequiredService<T>();

    /// <summary>
    /// The first six hex characters of a fresh Guid in "N" format (32 hex digits, no dashes). Names
    /// such as "Quota {tag}" then pick this test's rows out of tables that also hold other tests'
    /// rows.
    /// </summary>
    private static string Tag() => Guid.NewGuid().ToString("N")[..6];

    private IRenderedComponent<App> Open(string url)
    {
        // Navigating before Render makes App's router start on the given URL; each call renders a
        // new App.
        Services.GetRequiredService<NavigationManager>().NavigateTo(url);
        // Render fails while no App can be built, so the caller waits on the returned component
        // rather than on this call.
        return Render<App>();
    }

    /// <summary>
    /// Last picks the button rendered latest with exactly this trimmed text, such as a dialog's
    /// Save over a list's Save. Last throws when none matches, which is why callers wrap it in
    /// WaitForAssertion while a dialog is still opening.
    /// </summary>
    private static void ClickText(IRenderedComponent<App> cut, string text)
        => cut.FindAll("button").Last(b => b.TextContent.Trim() == text).Click();

    /// <summary>
    /// Retries until a row containing the text exists, then clicks that row's first button. Last
    /// takes the lowest such row when several contain the text.
    /// </summary>
    private static void ViewRow(IRenderedComponent<App> cut, string text)
        => cut.WaitForAssertion(() => cut.FindAll("tbody tr").Last(row => row.TextContent.Contains(text)).QuerySelector("button")!.Click());

    /// <summary>
    /// Feeds the number as key presses rather than as an input event.
    /// </summary>
    private static void TypeNumber(AngleSharp.Dom.IElement input, string number)
    {
        // One KeyDown per character, in order: "34" sends Key "3" then Key "4".
        foreach (var digit in number)
            input.KeyDown(new KeyboardEventArgs { Key = digit.ToString() });
    }

    /// <summary>
    /// Every unique value comes from the tag. After the admin confirms, OrganizationEmail and
    /// NationalCode serve as the university's user name and password, as NewUniversityAsync and the
    /// admin confirmation test use them.
    /// </summary>
    private static UniversityRequestViewModel Request(string tag) => new()
    {
        Type = UniversityTypeEnum.Private, Name = $"University {tag}", ContactFirstName = "Ali", ContactLastName = $"Contact {tag}",
        OrganizationPosition = "Officer", PersonnelCode = "17", NationalCode = $"N{tag}", MobileNo = $"0912{tag}",
        OrganizationEmail = $"{tag}@uni.example", Address = "Tabriz",
    };

    /// <summary>A university whose request the admin confirmed, signed in as its member.</summary>
    private async Task<UniversityRequestViewModel> NewUniversityAsync(string tag)
    {
        // The returned model carries the Id the admin confirms and the email and national code
        // used to sign in.
        var request = await Service<UniversityRequestService>().InsertAsync(Request(tag));
        // The confirmation needs the admin, so the current sign-in is replaced.
        await SignInAsync(Admin, AdminPassword);
        await Service<UniversityRequestService>().ConfirmUniversity(request.Id);
        // Ends signed in as the new university, so callers continue as that member.
        await SignInAsync(request.OrganizationEmail, request.NationalCode);
        return request;
    }

    /// <summary>A field of study and a unit of the admin's office, made by the admin.</summary>
    private async Task<(CategoryViewModel Office, CategoryViewModel Field, CategoryViewModel Unit)> NewFieldAndUnitAsync(string tag)
    {
        // Fields and units are made under the admin's office, so the admin must be signed in.
        await SignInAsync(Admin, AdminPassword);
        var categories = Service<CategoryService>();
        // The office of whoever is signed in; the new field and unit hang below it through
        // ParentID.
        var office = await categories.GetMyOfficeAsync();
        // PartType and ItemPartType together mark this as a field of study; the office tests query
        // it back by the same item part type.
        var field = await categories.InsertAsync(new CategoryViewModel { Title = $"Field {tag}", PartType = CategoryPartTypeEnum.OfficeField, ItemPartType = (int)CategoryItemPartTypeEnum.FieldOfStudy, ParentID = office.Id, IsActive = true });
        // Same as the field, but marked as a unit; interns later name it as the unit they ask for.
        var unit = await categories.InsertAsync(new CategoryViewModel { Title = $"Unit {tag}", PartType = CategoryPartTypeEnum.OfficeUnit, ItemPartType = (int)CategoryItemPartTypeEnum.Unit, ParentID = office.Id, IsActive = true });
        return (office, field, unit);
    }

    /// <summary>
    /// A university with a quota of places confirmed by the admin (none when places is 0), signed
    /// in as the university at the end.
    /// </summary>
    private async Task<(UniversityRequestViewModel University, QuotaViewModel Quota, CategoryViewModel Unit)> NewQuotaAsync(string tag, int places)
    {
        // Order matters: the field and unit need the admin, and NewUniversityAsync then leaves the
        // university signed in, so the quota below is asked for by the university.
        var (office, field, unit) = await NewFieldAndUnitAsync(tag);
        var university = await NewUniversityAsync(tag);
        return (university, await NewQuotaAsync(university, $"Quota {tag}", office.Id, field.Id, places), unit);
    }

    /// <summary>
    /// A quota the signed-in university asks for, confirmed by the admin with places (not when 0);
    /// the university is signed in again at the end.
    /// </summary>
    private async Task<QuotaViewModel> NewQuotaAsync(UniversityRequestViewModel university, string title, Guid officeId, Guid fieldId, int places)
    {
        // The university always asks for 5 places; what the admin grants comes separately from
        // places.
        var quota = await Service<QuotaService>().InsertAsync(new QuotaViewModel { Title = title, OfficeId = officeId, FieldOfStudyId = fieldId, RequestedQuotaCount = 5 });
        // With 0 the quota stays unchecked, which the admin quota tests rely on to confirm or
        // refuse it through the page.
        if (places > 0)
        {
            await SignInAsync(Admin, AdminPassword);
            // The admin grants the given number of places on this quota.
            await Service<QuotaService>().Confirm(quota.Id, places, 0);
            // Signs the university back in so callers keep acting as the member.
            await SignInAsync(university.OrganizationEmail, university.NationalCode);
        }
        return quota;
    }

    /// <summary>The intern page's New form with the quota's office, field and quota, and the unit, picked.</summary>
    private IRenderedComponent<App> OpenNewInternForm(QuotaViewModel quota, Guid unitId)
    {
        // Each step below waits, since each select only appears or fills after the choice before
        // it has loaded.
        var cut = Open("/member/intern");
        // New opens the empty form.
        cut.WaitForAssertion(() => cut.Find("button[title=New]").Click());
        cut.WaitForAssertion(() => cut.Find("#Office").Change(quota.OfficeId.ToString()));
        cut.WaitForAssertion(() => cut.Find("#StudyField").Change(quota.FieldOfStudyId.ToString()));
        // Two selects share the id Quota: the first picks the quota and the second the unit, so
        // they are told apart by position.
        cut.WaitForAssertion(() => cut.FindAll("select#Quota")[0].Change(quota.Id.ToString()));
        cut.WaitForAssertion(() => cut.FindAll("select#Quota")[1].Change(unitId.ToString()));
        return cut;
    }

    /// <summary>
    /// The intern is made directly through the service, so the rendered page only has to read it
    /// back. NationalCode becomes "C" plus the name, so tests can check the view shows this record,
    /// for example "CE" plus the tag.
    /// </summary>
    private async Task<InternViewModel> NewInternAsync(QuotaViewModel quota, Guid unitId, string name)
        => await Service<InternService>().InsertAsync(new InternViewModel
        {
            OfficeId = quota.OfficeId, FieldOfStudyId = quota.FieldOfStudyId, QuotaId = quota.Id, UnitRequestedId = unitId,
            FirstName = name, LastName = "Student", FatherName = "Hassan", NationalCode = $"C{name}", MobileNo = "0935", StudentNumber = $"S{name}",
            FieldOfStudy = "Software", Address = "Tabriz",
        });

    #region University requests

    [Fact]
    public void UniversityRequestPage_SendsTheRequest_AndGivesItsFollowUpCode()
    {
        // Only the tag-derived fields matter here; the API rejects nothing for the fixed ones.
        var tag = Tag();
        var cut = Open("/university-request");
        // Waits for the form to render before typing into it.
        cut.WaitForAssertion(() => cut.Find("#UniversityName"));
        var request = Request(tag);
        foreach (var (id, value) in new[] { ("UniversityName", request.Name), ("ContactFirstName", "Ali"), ("ContactLastName", "Rezaei"), ("OrganizationPosition", "Officer"),
                     ("PersonnelCode", "17"), ("MobileNo", request.MobileNo), ("NationalCode", request.NationalCode), ("OrganizationEmail", request.OrganizationEmail), ("Address", "Tabriz") })
            cut.Find($"#{id}").Input(value);
        cut.Find("form").Submit();

        // The follow-up code is six digits, whose value the test cannot know beforehand, so it is
        // matched by pattern.
        cut.WaitForAssertion(() => Assert.Matches(@"Your follow-up code is \d{6}\.", cut.Markup));
    }

    [Fact]
    public void UniversityRequestPage_EmptyForm_IsRefusedWithItsMessages()
    {
        var cut = Open("/university-request");
        cut.WaitForAssertion(() => cut.Find("form"));
        // Submitting with nothing filled in.
        cut.Find("form").Submit();

        // Nine messages, the same count as the fields the sending test fills in above.
        cut.WaitForAssertion(() => Assert.Equal(9, cut.FindAll(".validation-message").Count));
        Assert.Contains("Please fill in the marked fields correctly.", cut.Markup);
        // Nothing was sent, so no follow-up code is shown.
        Assert.DoesNotContain("follow-up code is", cut.Markup);
    }

    [Fact]
    public async Task FollowUpPage_AnswersWithTheRequestsState()
    {
        // Inserted directly so the test knows the follow-up code and mobile number the page checks
        // against.
        var request = await Service<UniversityRequestService>().InsertAsync(Request(Tag()));
        var cut = Open("/followup-request");
        cut.WaitForAssertion(() => cut.Find("#MobileNo"));

        // The first input on the page holds the follow-up code, typed as key presses.
        TypeNumber(cut.FindAll("input")[0], request.FollowUpCode.ToString());
        cut.Find("#MobileNo").Input(request.MobileNo);
        // The reCAPTCHA widget has no browser here, so the test reaches its component instance.
        var captcha = cut.FindComponent<AvGoogleReCaptchaV2>();
        // Raising ResponseChanged with any token marks the captcha as answered; cut.InvokeAsync
        // runs it on the renderer's dispatcher, as a browser event would.
        await cut.InvokeAsync(() => captcha.Instance.ResponseChanged.InvokeAsync("token"));
        ClickText(cut, "Check request");

        // The page quotes the request's CreateDatePersian, which the insert returned.
        cut.WaitForAssertion(() => Assert.Contains($"Your request of {request.CreateDatePersian} has not been checked yet.", cut.Markup));
    }

    [Fact]
    public async Task AdminUniversityRequestPage_ConfirmsTheRequest_AndTheUniversityCanSignIn()
    {
        // Inserted before signing in, as the public request page does.
        var request = await Service<UniversityRequestService>().InsertAsync(Request(Tag()));
        await SignInAsync(Admin, AdminPassword);
        var cut = Open("/admin/university-request");

        ViewRow(cut, request.Name);
        // Accept opens a step that Confirm then commits; each waits for its button to render.
        cut.WaitForAssertion(() => ClickText(cut, "Accept"));
        cut.WaitForAssertion(() => ClickText(cut, "Confirm"));

        // The request's row in the list now shows its confirmed state.
        cut.WaitForAssertion(() => Assert.Contains("Confirmed", cut.FindAll("tbody tr").Last(row => row.TextContent.Contains(request.Name)).TextContent));
        // A non-null token shows that confirming made an account with the email and national code.
        Assert.NotNull(await Service<AccountService>().LoginAsync(new UserAccount { UserName = request.OrganizationEmail, Password = request.NationalCode }));
    }

    [Fact]
    public async Task AdminUniversityDetailPage_ShowsTheUniversityWithItsContactAndAccount()
    {
        var request = await NewUniversityAsync(Tag());
        // Read while still signed in as the university, to get its own Id for the admin detail
        // URL.
        var university = await Service<UniversityService>().GetUniversityAsync();
        // The detail page is opened as the admin.
        await SignInAsync(Admin, AdminPassword);

        var cut = Open($"/admin/university-detail/{university.Id}");

        // Waits on the contact's last name, which only shows once the detail has loaded; the next
        // checks then run on loaded markup.
        cut.WaitForAssertion(() => Assert.Contains(request.ContactLastName, cut.Markup));
        Assert.Contains(request.Name, cut.Markup);
        Assert.Contains(request.OrganizationEmail, cut.Markup);
    }

    [Fact]
    public async Task MemberUniversityPage_ShowsTheSignedInUniversity()
    {
        var request = await NewUniversityAsync(Tag());

        var cut = Open("/member/university");

        cut.WaitForAssertion(() => Assert.Contains(request.Name, cut.Markup));
        // The page shows the request's Private type as this label.
        Assert.Contains("Private university", cut.Markup);
    }

    #endregion

    #region Offices

    /// <summary>
    /// Waits for a page's own state that nothing on screen shows, where acting sooner would race
    /// the page's pending loads (a person is slower than a test).
    /// </summary>
    private static void WaitForPage<TPage>(IRenderedComponent<App> cut, string field, Func<object, bool> ready) where TPage : IComponent
    {
        // The page instance inside the rendered App, found by its component type.
        var page = cut.FindComponent<TPage>().Instance;
        // The field must be a non-public instance field declared on TPage under exactly this name.
        var value = typeof(TPage).GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)!;
        // Reads the field again on every retry until ready accepts its value.
        cut.WaitForAssertion(() => Assert.True(ready(value.GetValue(page))));
    }

    /// <summary>The page saves as new only once the form has told it the mode.</summary>
    private static void WaitUntilInsertMode<TPage>(IRenderedComponent<App> cut) where TPage : IComponent
        => WaitForPage<TPage>(cut, "formMode", mode => Equals(mode, ObraZo.Orca.UI.Common.EnumDefintion.FormEditorModeEnum.Insert));

    [Fact]
    public async Task OfficeFieldPage_AddsAFieldToTheAdminsOffice()
    {
        var tag = Tag();
        await SignInAsync(Admin, AdminPassword);
        var cut = Open("/admin/office-field");
        // New opens the empty form; the button may not exist until the list has loaded.
        cut.WaitForAssertion(() => cut.Find("button[title=New]").Click());

        cut.WaitForAssertion(() => cut.Find("#Title").Input($"Field {tag}"));
        // Per WaitUntilInsertMode's summary, submitting before the mode is Insert would not save
        // the field as new.
        WaitUntilInsertMode<Client.Pages.Admin.Custom.OfficeField.Index>(cut);
        cut.Find("form").Submit();

        // The new field shows in the page's table.
        cut.WaitForAssertion(() => Assert.Contains($"Field {tag}", cut.Find("tbody").TextContent));
        var office = await Service<CategoryService>().GetMyOfficeAsync();
        // The same field is also found through the API under the admin's office.
        Assert.Contains(await Service<CategoryService>().GetSubCategoriesByPartTypeAsync(office.Id, CategoryItemPartTypeEnum.FieldOfStudy), x => x.Title == $"Field {tag}");
    }

    [Fact]
    public async Task OfficeUnitPage_AddsAUnitToTheAdminsOffice()
    {
        var tag = Tag();
        await SignInAsync(Admin, AdminPassword);
        var cut = Open("/admin/office-unit");
        cut.WaitForAssertion(() => cut.Find("button[title=New]").Click());

        cut.WaitForAssertion(() => cut.Find("#Title").Input($"Unit {tag}"));
        WaitUntilInsertMode<Client.Pages.Admin.Custom.OfficeUnit.Index>(cut);
        cut.Find("form").Submit();

        cut.WaitForAssertion(() => Assert.Contains($"Unit {tag}", cut.Find("tbody").TextContent));
        var office = await Service<CategoryService>().GetMyOfficeAsync();
        Assert.Contains(await Service<CategoryService>().GetSubCategoriesByPartTypeAsync(office.Id, CategoryItemPartTypeEnum.Unit), x => x.Title == $"Unit {tag}");
    }

    #endregion

    #region Quotas

    [Fact]
    public async Task MemberQuotaPage_AsksForAQuota()
    {
        var tag = Tag();
        // The admin makes the field and unit, and the university is then signed in for the page.
        var (office, field, _) = await NewFieldAndUnitAsync(tag);
        await NewUniversityAsync(tag);
        var cut = Open("/member/quota");
        cut.WaitForAssertion(() => cut.Find("button[title=New]").Click());

        cut.WaitForAssertion(() => cut.Find("#Title").Input($"Quota {tag}"));
        // The office select is present once the form is open, so it changes without waiting; the
        // field select fills only after an office is chosen, so that step waits.
        cut.Find("#Office").Change(office.Id.ToString());
        cut.WaitForAssertion(() => cut.Find("#StudyField").Change(field.Id.ToString()));
        // A priority of 4, typed as key presses.
        TypeNumber(cut.Find("#ViewingPriority"), "4");
        cut.Find("form").Submit();

        // A new quota starts unchecked; Single also checks that exactly one row carries this tag.
        cut.WaitForAssertion(() => Assert.Contains("Not checked", cut.FindAll("tbody tr").Single(row => row.TextContent.Contains($"Quota {tag}")).TextContent));

        // Opening the saved quota and editing its title goes through the same form in edit mode.
        ViewRow(cut, $"Quota {tag}");
        cut.WaitForAssertion(() => cut.Find("button[title=Edit]").Click());
        cut.WaitForAssertion(() => cut.Find("#Title").Input($"Changed {tag}"));
        cut.Find("form").Submit();
        cut.WaitForAssertion(() => Assert.Contains($"Changed {tag}", cut.Find("tbody").TextContent));
    }

    [Fact]
    public async Task MemberQuotaForm_WithoutACount_IsRefused()
    {
        await NewUniversityAsync(Tag());
        var cut = Open("/member/quota");
        cut.WaitForAssertion(() => cut.Find("button[title=New]").Click());

        // Submitting the form empty; it may not have rendered yet, hence the wait.
        cut.WaitForAssertion(() => cut.Find("form").Submit());

        cut.WaitForAssertion(() => Assert.Contains("Ask for 1 to 99 places.", cut.Markup));
        // The university is new, so an empty list shows nothing was saved.
        Assert.Empty((await Service<QuotaService>().GetMyQuotasAsync(new Pagination(), QuotaStatusEnum.NotDefine)).Data);
    }

    [Fact]
    public async Task MemberQuotaForm_OfficeChangedAfterAField_AsksForAFieldOfTheNewOffice()
    {
        var tag = Tag();
        var (office, field, _) = await NewFieldAndUnitAsync(tag);
        // The admin, still signed in from NewFieldAndUnitAsync, adds a second office that has no
        // fields.
        var otherOffice = await Service<CategoryService>().InsertAsync(new CategoryViewModel { Title = $"Office {tag}", PartType = CategoryPartTypeEnum.Office, IsActive = true });
        await NewUniversityAsync(tag);
        var cut = Open("/member/quota");
        cut.WaitForAssertion(() => cut.Find("button[title=New]").Click());

        cut.WaitForAssertion(() => cut.Find("#Title").Input($"Quota {tag}"));
        cut.Find("#Office").Change(office.Id.ToString());
        cut.WaitForAssertion(() => cut.Find("#StudyField").Change(field.Id.ToString()));
        // Switching office after a field was picked; the old office's field must no longer count
        // as chosen.
        cut.Find("#Office").Change(otherOffice.Id.ToString());
        TypeNumber(cut.Find("#ViewingPriority"), "4");
        cut.Find("form").Submit();

        cut.WaitForAssertion(() => Assert.Contains("Please choose the Field of study.", cut.Markup));
        Assert.Empty((await Service<QuotaService>().GetMyQuotasAsync(new Pagination(), QuotaStatusEnum.NotDefine)).Data);
    }

    [Fact]
    public async Task AdminQuotaPage_ConfirmsTheQuotaWithItsCounts()
    {
        var tag = Tag();
        // 0 places, so the quota stays unchecked for the admin to answer; the university is left
        // signed in, hence the admin sign-in next.
        await NewQuotaAsync(tag, 0);
        await SignInAsync(Admin, AdminPassword);
        var cut = Open("/admin/quota");

        ViewRow(cut, $"Quota {tag}");
        cut.WaitForAssertion(() => ClickText(cut, "Accept"));
        // The dialog's two inputs, taken by position: 3 is typed into the first and 1 into the
        // second.
        var counts = cut.FindAll(".modal input");
        TypeNumber(counts[0], "3");
        TypeNumber(counts[1], "1");
        cut.Find(".modal button[title=Save]").Click();

        cut.WaitForAssertion(() => Assert.Contains("Confirmed", cut.FindAll("tbody tr").Last(row => row.TextContent.Contains($"Quota {tag}")).TextContent));
    }

    [Fact]
    public async Task AdminQuotaPage_ZeroConfirmedPlaces_AreRefused()
    {
        var tag = Tag();
        var (_, quota, _) = await NewQuotaAsync(tag, 0);
        await SignInAsync(Admin, AdminPassword);
        var cut = Open("/admin/quota");

        ViewRow(cut, $"Quota {tag}");
        cut.WaitForAssertion(() => ClickText(cut, "Accept"));
        // Saving without typing any count.
        cut.Find(".modal button[title=Save]").Click();

        cut.WaitForAssertion(() => Assert.Contains("Confirmed quota count must be greater than zero.", cut.Markup));
        // The refused save leaves the quota unchecked in the API as well.
        Assert.Equal(QuotaStatusEnum.DontChecked, (await Service<QuotaService>().GetByIdAsync(quota.Id)).Status);
    }

    [Fact]
    public async Task MemberQuotaCapacityPage_ShowsThePlacesLeft()
    {
        var tag = Tag();
        // 3 places granted and one intern registered against them.
        var (_, quota, unit) = await NewQuotaAsync(tag, 3);
        await NewInternAsync(quota, unit.Id, "One");

        var cut = Open("/member/quota-capacity");

        cut.WaitForAssertion(() => Assert.Contains($"Quota {tag}", cut.Markup));
        // The trimmed text of each cell in this quota's row.
        var cells = cut.FindAll("tbody tr").Single(row => row.TextContent.Contains($"Quota {tag}")).QuerySelectorAll("td").Select(td => td.TextContent.Trim()).ToList();
        // Skip(3).Take(3) takes the fourth to sixth cells: 3 granted, 0 as the page shows it, and
        // 2 left after the one intern.
        Assert.Equal(new[] { "3", "0", "2" }, cells.Skip(3).Take(3));
    }

    [Fact]
    public async Task ChangeQuota_AskedByTheMember_IsAnsweredAtAdminChangeQuota()
    {
        var tag = Tag();
        // The quota starts with 2 granted places.
        var (university, quota, _) = await NewQuotaAsync(tag, 2);
        var member = Open("/member/quota");
        ViewRow(member, $"Quota {tag}");
        member.WaitForAssertion(() => ClickText(member, "Change quota"));
        // The member asks for 4 places with a note.
        TypeNumber(member.Find("#RequestedQuotaCount"), "4");
        member.Find("#Description").Input("More students");
        ClickText(member, "Save");
        // The note showing on the page marks the change request as saved.
        member.WaitForAssertion(() => Assert.Contains("More students", member.Markup));

        // The admin answers it on the change-quota page.
        await SignInAsync(Admin, AdminPassword);
        var cut = Open("/admin/change-quota");
        ViewRow(cut, $"Quota {tag}");
        cut.WaitForAssertion(() => ClickText(cut, "Accept"));
        TypeNumber(cut.Find("#ConfirmCount"), "4");
        cut.Find("#ConfirmNote").Input("Granted");
        // The dialog's Save, since another Save may be on the page.
        cut.FindAll(".modal button").Last(b => b.TextContent.Trim() == "Save").Click();

        cut.WaitForAssertion(() => Assert.Contains("Confirmed quota count: 4", cut.Markup));
        // The granted count becomes the 4 the admin typed, both on the page and in the API.
        Assert.Equal(4, (await Service<QuotaService>().GetByIdAsync(quota.Id)).ConfirmedQuotaCount);
    }

    [Fact]
    public async Task ChangeQuota_Rejected_KeepsTheQuotasCount()
    {
        var tag = Tag();
        var (_, quota, _) = await NewQuotaAsync(tag, 2);
        var changes = Service<ChangeQuotaRequestService>();
        await changes.InsertAsync(new ChangeQuotaRequestViewModel { QuotaId = quota.Id, QuotaRequestedCount = 5, Description = "More" });
        // A second change while the first is still pending returns null, so only one request is
        // open per quota.
        Assert.Null(await changes.InsertAsync(new ChangeQuotaRequestViewModel { QuotaId = quota.Id, QuotaRequestedCount = 6, Description = "Again" }));

        await SignInAsync(Admin, AdminPassword);
        var cut = Open("/admin/change-quota");
        ViewRow(cut, $"Quota {tag}");
        // Reject asks for a reason, Save stores it, and Confirm then commits.
        cut.WaitForAssertion(() => ClickText(cut, "Reject"));
        cut.Find("#RejectReason").Input("Not this year");
        ClickText(cut, "Save");
        cut.WaitForAssertion(() => ClickText(cut, "Confirm"));
        // Once answered, the request offers no Accept or Reject buttons.
        cut.WaitForAssertion(() => Assert.DoesNotContain(cut.FindAll("button"), b => b.TextContent.Trim() is "Accept" or "Reject"));
        var answered = await changes.GetByQuotaIdAsync(quota.Id);
        // A rejected request records 0 granted places and the admin's note.
        Assert.Equal((0, "Not this year"), (answered.QuotaConfirmedCount, answered.ResponseNote));
        Assert.False(string.IsNullOrEmpty(answered.ResponseDatePersian));
        // The quota keeps the 2 places granted earlier.
        Assert.Equal(2, (await Service<QuotaService>().GetByIdAsync(quota.Id)).ConfirmedQuotaCount);
    }

    #endregion

    #region Interns

    [Fact]
    public async Task MemberInternPage_RegistersAnInternAgainstAQuota()
    {
        var tag = Tag();
        // A single granted place, still free.
        var (_, quota, unit) = await NewQuotaAsync(tag, 1);
        var cut = OpenNewInternForm(quota, unit.Id);
        // Places are only shown once the quota and unit are both picked.
        cut.WaitForAssertion(() => Assert.Contains("Places left on this quota: 1", cut.Markup));
        // The tag in FirstName makes this intern's row unique.
        foreach (var (id, value) in new[] { ("FirstName", $"Sara{tag}"), ("LastName", "Karimi"), ("FatherName", "Hassan"), ("NationalCode", "0011"), ("MobileNo", "0935"), ("StudentNumber", "S1"), ("FieldOfStudy", "Software"), ("Address", "Tabriz") })
            cut.Find($"#{id}").Input(value);
        cut.Find("form").Submit();

        // A new intern starts unchecked.
        cut.WaitForAssertion(() => Assert.Contains("Not checked", cut.FindAll("tbody tr").Single(row => row.TextContent.Contains($"Sara{tag}")).TextContent));
    }

    [Fact]
    public async Task MemberInternForm_WithNoPlacesLeft_CannotBeSaved()
    {
        var (_, quota, unit) = await NewQuotaAsync(Tag(), 1);
        // The one place is taken before the page opens.
        await NewInternAsync(quota, unit.Id, "Only");
        var cut = Open("/member/intern");
        cut.WaitForAssertion(() => cut.Find("button[title=New]").Click());

        cut.WaitForAssertion(() => cut.Find("#Office").Change(quota.OfficeId.ToString()));
        cut.WaitForAssertion(() => cut.Find("#StudyField").Change(quota.FieldOfStudyId.ToString()));
        // Save is already disabled before any quota is picked.
        Assert.True(cut.Find("button[title=Save]").HasAttribute("disabled"));
        cut.WaitForAssertion(() => cut.FindAll("select#Quota")[0].Change(quota.Id.ToString()));
        cut.WaitForAssertion(() => cut.FindAll("select#Quota")[1].Change(unit.Id.ToString()));

        // With the quota full, the count shows 0 and Save stays disabled.
        cut.WaitForAssertion(() => Assert.Contains("Places left on this quota: 0", cut.Markup));
        Assert.True(cut.Find("button[title=Save]").HasAttribute("disabled"));
    }

    [Fact]
    public async Task MemberInternPage_EditsASavedInternWithoutPickingItsUnitAgain()
    {
        var tag = Tag();
        var (_, quota, unit) = await NewQuotaAsync(tag, 2);
        // The intern's national code is "CE" plus the tag.
        await NewInternAsync(quota, unit.Id, $"E{tag}");
        var cut = Open("/member/intern");
        ViewRow(cut, $"E{tag}");
        // The read-only view shows this intern's national code before Edit is pressed.
        cut.WaitForAssertion(() => Assert.Contains($"CE{tag}", cut.Find(".av-form-content").TextContent));
        cut.Find("button[title=Edit]").Click();

        // 2 places minus the one intern gives 1, and the saved unit needs no new pick before Save
        // is enabled.
        cut.WaitForAssertion(() => Assert.Contains("Places left on this quota: 1", cut.Markup));
        Assert.False(cut.Find("button[title=Save]").HasAttribute("disabled"));
        cut.Find("#FirstName").Input($"Renamed{tag}");
        cut.Find("form").Submit();
        cut.WaitForAssertion(() => Assert.Contains($"Renamed{tag}", cut.Find("tbody").TextContent));
    }

    [Fact]
    public async Task MemberInternForm_QuotaChangedAfterAUnit_CountsThePlacesOfTheNewQuota()
    {
        var tag = Tag();
        var (university, full, unit) = await NewQuotaAsync(tag, 1);
        await NewInternAsync(full, unit.Id, $"F{tag}");
        // A second quota on the same office and field, with its one place still free.
        var free = await NewQuotaAsync(university, $"Free {tag}", full.OfficeId, full.FieldOfStudyId, 1);
        var cut = OpenNewInternForm(free, unit.Id);
        cut.WaitForAssertion(() => Assert.Contains("Places left on this quota: 1", cut.Markup));
        // The quota select is already rendered, so it changes without waiting.
        cut.FindAll("select#Quota")[0].Change(full.Id.ToString());

        // The full quota's count replaces the free one's, and Save is disabled.
        cut.WaitForAssertion(() => Assert.Contains("Places left on this quota: 0", cut.Markup));
        Assert.True(cut.Find("button[title=Save]").HasAttribute("disabled"));
    }

    [Fact]
    public async Task MemberInternForm_OfficeChangedAfterAUnit_DropsTheOldOfficesQuotaAndUnit()
    {
        var tag = Tag();
        var (university, quota, unit) = await NewQuotaAsync(tag, 1);
        await SignInAsync(Admin, AdminPassword);
        var categories = Service<CategoryService>();
        // The admin adds a second office with a field of its own but no unit.
        var branch = await categories.InsertAsync(new CategoryViewModel { Title = $"Branch {tag}", PartType = CategoryPartTypeEnum.Office, IsActive = true });
        var branchField = await categories.InsertAsync(new CategoryViewModel { Title = $"Branch field {tag}", PartType = CategoryPartTypeEnum.OfficeField, ItemPartType = (int)CategoryItemPartTypeEnum.FieldOfStudy, ParentID = branch.Id, IsActive = true });
        await SignInAsync(university.OrganizationEmail, university.NationalCode);
        // NewQuotaAsync leaves the university signed in for the page.
        var branchQuota = await NewQuotaAsync(university, $"Branch quota {tag}", branch.Id, branchField.Id, 1);
        var cut = OpenNewInternForm(quota, unit.Id);
        cut.WaitForAssertion(() => Assert.Contains("Places left on this quota: 1", cut.Markup));

        // Changing office removes both the quota and unit selects.
        cut.Find("#Office").Change(branch.Id.ToString());
        cut.WaitForAssertion(() => Assert.Empty(cut.FindAll("select#Quota")));
        cut.WaitForAssertion(() => cut.Find("#StudyField").Change(branchField.Id.ToString()));
        cut.WaitForAssertion(() => cut.FindAll("select#Quota")[0].Change(branchQuota.Id.ToString()));
        // After picking a field and quota of the new office, both selects are back.
        cut.WaitForAssertion(() => Assert.Equal(2, cut.FindAll("select#Quota").Count));
        // No unit of the new office is picked, so no places count shows.
        Assert.DoesNotContain("Places left on this quota", cut.Markup);
    }

    [Fact]
    public async Task MemberInternPage_ViewWhileNewIsOpen_ShowsTheInternReadOnly()
    {
        var tag = Tag();
        var (_, quota, unit) = await NewQuotaAsync(tag, 1);
        await NewInternAsync(quota, unit.Id, $"V{tag}");
        var cut = Open("/member/intern");
        // New is open before the intern is viewed.
        cut.WaitForAssertion(() => cut.Find("button[title=New]").Click());
        cut.WaitForAssertion(() => cut.Find("form"));

        ViewRow(cut, $"V{tag}");

        // The view shows the intern's national code.
        cut.WaitForAssertion(() => Assert.Contains($"CV{tag}", cut.Find(".av-form-content").TextContent));
        // No form remains, so the view is read-only and not the New form.
        Assert.Empty(cut.FindAll("form"));
    }

    [Fact]
    public async Task AdminInternPage_StartsTheInternshipInAUnit()
    {
        var tag = Tag();
        var (_, quota, unit) = await NewQuotaAsync(tag, 1);
        var intern = await NewInternAsync(quota, unit.Id, $"I{tag}");
        await SignInAsync(Admin, AdminPassword);
        var cut = Open("/admin/intern");

        ViewRow(cut, $"I{tag}");
        // Waits for the page's private unitsRequest to load before Accept, since nothing on screen
        // shows it.
        WaitForPage<Client.Pages.Admin.Custom.Intern.Index>(cut, "unitsRequest", units => units != null);
        cut.WaitForAssertion(() => ClickText(cut, "Accept"));
        cut.Find("#ManagerName").Input("Eng. Moradi");
        cut.Find("#ActivityDesc").Input("Helpdesk");
        // The dialog's Save starts the internship with the typed supervisor and activity.
        cut.Find(".modal button[title=Save]").Click();

        cut.WaitForAssertion(() => Assert.Contains("In internship", cut.FindAll("tbody tr").Single(row => row.TextContent.Contains($"I{tag}")).TextContent));
        var started = await Service<InternService>().GetByIdAsync(intern.Id);
        // The intern keeps the unit it asked for and gets the supervisor typed in the dialog.
        Assert.Equal(("Eng. Moradi", unit.Id), (started.ManagerName, started.UnitRequestedId));
    }

    [Fact]
    public async Task AdminInternPage_RejectsAnIntern()
    {
        var tag = Tag();
        var (_, quota, unit) = await NewQuotaAsync(tag, 1);
        await NewInternAsync(quota, unit.Id, $"R{tag}");
        await SignInAsync(Admin, AdminPassword);
        var cut = Open("/admin/intern");

        ViewRow(cut, $"R{tag}");
        WaitForPage<Client.Pages.Admin.Custom.Intern.Index>(cut, "unitsRequest", units => units != null);
        cut.WaitForAssertion(() => ClickText(cut, "Reject"));
        // Reject is committed through the same Confirm step as acceptance.
        cut.WaitForAssertion(() => ClickText(cut, "Confirm"));

        cut.WaitForAssertion(() => Assert.Contains("Rejected", cut.FindAll("tbody tr").Single(row => row.TextContent.Contains($"R{tag}")).TextContent));
    }

    [Fact]
    public async Task InternEvaluation_IsShownWithTheCompletedInternship()
    {
        var tag = Tag();
        var (_, quota, unit) = await NewQuotaAsync(tag, 1);
        var intern = await NewInternAsync(quota, unit.Id, $"E{tag}");
        await SignInAsync(Admin, AdminPassword);
        var interns = Service<InternService>();
        // Start, confirm and evaluate go through the service, each reporting true, so the archive
        // has a completed internship with an evaluation.
        Assert.True(await interns.StartInternshipAsync(new InternConfirmationDto { InternId = intern.Id, InternStatus = InternStatusEnum.InInternProcess, UnitRequestedId = unit.Id, ManagerName = "M", ActivityDesc = "A" }));
        Assert.True(await interns.ConfirmAsync(new Confirmation { Id = intern.Id, IsConfirmed = true }));
        Assert.True(await interns.InsertEvaluate(new EvaluateDto { InternId = intern.Id, EvaluatorName = "Dr. Evaluator", EvaluateDesc = "Reliable work" }));

        // The admin archive page lists the intern once the internship is completed.
        var cut = Open("/admin/intern-archive");
        ViewRow(cut, $"E{tag}");

        cut.WaitForAssertion(() => Assert.Contains("Reliable work", cut.Markup));
        Assert.Contains("Internship completed", cut.Markup);
    }

    [Fact]
    public async Task MemberInternArchivePage_ShowsTheUniversitysInternWithItsSupervisor()
    {
        var tag = Tag();
        var (university, quota, unit) = await NewQuotaAsync(tag, 1);
        var intern = await NewInternAsync(quota, unit.Id, $"M{tag}");
        await SignInAsync(Admin, AdminPassword);
        await Service<InternService>().StartInternshipAsync(new InternConfirmationDto { InternId = intern.Id, InternStatus = InternStatusEnum.InInternProcess, UnitRequestedId = unit.Id, ManagerName = "Eng. Sadeghi", ActivityDesc = "Testing" });
        // The member archive is read as the university.
        await SignInAsync(university.OrganizationEmail, university.NationalCode);

        var cut = Open("/member/intern-archive");
        ViewRow(cut, $"M{tag}");

        cut.WaitForAssertion(() => Assert.Contains("Eng. Sadeghi", cut.Markup));
        // The university is new, so its archive holds only this one intern.
        Assert.Single(cut.FindAll("tbody tr"));
    }

    #endregion
}
