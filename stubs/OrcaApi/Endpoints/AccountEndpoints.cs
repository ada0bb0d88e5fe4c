// Stand-in of the portal Web API, which the first commit does not hold: sign-in, sign-up and the
// account under "accounts", the user's own "profile", the users staff manage under "Membership"
// and "customers", "users" and the roles under "orcaroles", and the signed-in user's login
// records under "UserLoginInfo". No mail or SMS server is here: what the API would send is
// printed on the stand-in's console.
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Mvc;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.Helpers.Enum.Auth;
using ObraZo.Orca.Helpers.Enum.General;
using ObraZo.Orca.Helpers.Utility.Auth;
using ObraZo.Orca.ViewModels.Auth;
using ObraZo.Orca.ViewModels.Auth.General;
using ObraZo.Orca.ViewModels.General.Attachment;
using OrcaApi.Store;

namespace OrcaApi.Endpoints;

public static partial class AccountEndpoints
{
    public const string LoginInfos = "UserLoginInfo";
    public const string Roles = "orcaroles";

    /// <summary>
    /// As long as the client's countdown (GeneralSettings.SecurityCodeSlideExpirationTimeOut).
    /// </summary>
    private static readonly TimeSpan CodeLifetime = TimeSpan.FromSeconds(120);
    private static readonly TimeSpan MailCodeLifetime = TimeSpan.FromDays(1);

    public static void MapAccounts(this IEndpointRouteBuilder api)
    {
        SeedRoles(api.ServiceProvider.GetRequiredService<OrcaStore>());
        MapSignIn(api);
        MapAccount(api);
        MapProfile(api);
        MapMembership(api);
        MapRoles(api);
    }

    #region Sign-in and sign-up

    private static void MapSignIn(IEndpointRouteBuilder api)
    {
        api.MapPost("accounts/login", (UserAccount model, HttpRequest request, AccountStore accounts, OrcaStore store) =>
        {
            var account = accounts.Find(model.UserName);
            if (account is null || account.Password != model.Password)
                return Bad("The user name or password is incorrect.");
            return SignIn(account, request, store) ?? Results.Ok(Token(account));
        });

        api.MapPost("accounts/logout", (UserLogoutInfo model, HttpRequest request, AccountStore accounts, OrcaStore store) =>
            SignedIn(request, accounts, account =>
            {
                // Closes the user's latest open login record.
                var open = store.List(LoginInfos)
                    .LastOrDefault(x => OrcaStore.Text(OrcaStore.Get(x, "userId")) == account.Id.ToString() && OrcaStore.Get(x, "logoutDate") is null);
                if (open is not null)
                    store.Update(LoginInfos, OrcaStore.IdOf(open)!, x =>
                    {
                        x["logoutDate"] = DateTime.Now;
                        x["exitTypeEnum"] = (int)model.ExitTypeEnum;
                    });
                return Results.Ok(model);
            }));

        api.MapGet("accounts/token", (HttpRequest request, AccountStore accounts) =>
            SignedIn(request, accounts, account => Results.Ok(Token(account))));

        // Sign-up of a member; whatever role type the form names, a public sign-up makes a member.
        api.MapPost("accounts/create", (MembershipViewModel model, HttpRequest request, AccountStore accounts, OrcaStore store) =>
        {
            var email = model.UserInfo?.Email?.Trim();
            if (CheckNewUser(accounts, email, model.UserInfo?.Password, model.FirstName, model.LastName, model.MobileNo) is { } problem)
                return Bad(problem);
            var account = new Account
            {
                UserName = email!, Email = email!, Password = model.UserInfo!.Password, FirstName = model.FirstName.Trim(),
                LastName = model.LastName.Trim(), CompanyName = model.CompanyName ?? "", PhoneNumber = model.MobileNo,
                Roles = new() { RoleHelper.MemberRole },
            };
            accounts.Add(account);
            SendEmailCode(account, request, accounts, "Welcome to the portal");
            return SignIn(account, request, store) ?? Results.Ok(Token(account));
        });

        // Sign-in (or sign-up) with a code instead of a password. Step one answers whether the
        // user exists; the code goes to the mobile number or e-mail address.
        api.MapPost("accounts/authenticate-stepone", ([FromBody] string userName, AccountStore accounts) =>
        {
            var account = accounts.FindByAny(userName?.Trim());
            if (account is null && !IsEmail(userName) && !IsMobile(userName))
                return Bad("Please enter an e-mail address or a mobile number.");
            SendSignInCode(userName!.Trim(), account, accounts);
            return Results.Ok(account is not null);
        });

        api.MapPost("accounts/authenticate-steptwo", (UserAccount2Step model, HttpRequest request, AccountStore accounts, OrcaStore store) =>
        {
            var name = model.UserName?.Trim() ?? "";
            if (!accounts.CheckCode(name, model.Code))
                return Bad("The security code is incorrect or has expired.");
            var account = accounts.FindByAny(name);
            var message = "You are signed in.";
            if (account is null)
            {
                account = IsMobile(name)
                    ? new Account { UserName = name, PhoneNumber = name, MobileConfirmed = true }
                    : new Account { UserName = name, Email = name, EmailConfirmed = true };
                account.Password = Guid.NewGuid().ToString("N");
                account.Roles.Add(RoleHelper.MemberRole);
                accounts.Add(account);
                message = "Your account was created.";
            }
            return SignIn(account, request, store) ?? Results.Ok(new RichResponse<UserToken> { Data = Token(account), Message = message });
        });

        api.MapPost("accounts/{userName}/confirmation-code", (string userName, AccountStore accounts) =>
        {
            var account = accounts.FindByAny(userName);
            if (account is null && !IsEmail(userName) && !IsMobile(userName))
                return Bad("Please enter an e-mail address or a mobile number.");
            SendSignInCode(userName, account, accounts);
            return Results.Ok(accounts.RemainingSeconds(userName));
        });

        api.MapGet("accounts/{userName}/confirmation-code/remaining-time", (string userName, AccountStore accounts) =>
            Results.Ok(accounts.RemainingSeconds(userName)));

        api.MapPost("accounts/{email}/forget-password", (string email, HttpRequest request, AccountStore accounts) =>
        {
            if (accounts.FindByAny(email) is not { } account || !string.Equals(account.Email, email, StringComparison.OrdinalIgnoreCase))
                return Results.Text("No account uses this e-mail address.", statusCode: 404);
            var token = accounts.IssueCode("reset:" + account.Email, MailCodeLifetime);
            Mail(account, request, "Resetting your password", $"Your password reset code is {token}. Ask for a new password with it.");
            return Results.Ok(new ResponseStatusDto { Status = true, Message = "A password reset code was mailed to you." });
        });

        api.MapPost("accounts/{email}/password", (string email, string? token, HttpRequest request, AccountStore accounts) =>
        {
            if (accounts.FindByAny(email) is not { } account || !accounts.CheckCode("reset:" + account.Email, token))
                return Bad("The reset code is incorrect or has expired.");
            var password = NewPassword();
            accounts.Change(account, a => { a.Password = password; a.PasswordChangeDate = DateTime.Now; });
            Mail(account, request, "Your new password", $"Your new password is {password}");
            return Results.Ok(new ResponseStatusDto { Status = true, Message = "A new password was mailed to you." });
        });

        api.MapPost("accounts/email/{email}/exist", (string email, HttpRequest request, AccountStore accounts) =>
            Results.Ok(accounts.All().Any(a => string.Equals(a.Email, email, StringComparison.OrdinalIgnoreCase) && a != StandInToken.Read(request, accounts))));

        api.MapPost("accounts/phone/{phone}/exist", (string phone, HttpRequest request, AccountStore accounts) =>
            Results.Ok(accounts.All().Any(a => a.PhoneNumber == phone && a != StandInToken.Read(request, accounts))));

        api.MapGet(LoginInfos, (HttpRequest request, AccountStore accounts, OrcaStore store) =>
            SignedIn(request, accounts, account => Results.Ok(store.List(LoginInfos)
                .Where(x => OrcaStore.Text(OrcaStore.Get(x, "userId")) == account.Id.ToString())
                .Reverse()
                .ToList())));
    }

    /// <summary>
    /// Records the sign-in; null when it may go ahead, else the refusal.
    /// </summary>
    private static IResult? SignIn(Account account, HttpRequest request, OrcaStore store)
    {
        if (account.Deactive)
            return Bad("This account is closed.");
        if (account.Disabled)
            return Bad("This account is disabled.");
        store.Add(LoginInfos, new JsonObject
        {
            ["userId"] = account.Id.ToString(),
            ["userName"] = account.UserName,
            ["loginDate"] = DateTime.Now,
            ["ipAddress"] = request.HttpContext.Connection.RemoteIpAddress?.ToString(),
            ["userAgent"] = request.Headers.UserAgent.ToString(),
        });
        return null;
    }

    private static void SendSignInCode(string name, Account? account, AccountStore accounts)
    {
        var code = accounts.IssueCode(name, CodeLifetime);
        if (IsMobile(name) || (!IsEmail(name) && !string.IsNullOrEmpty(account?.PhoneNumber)))
            Text(accounts, IsMobile(name) ? name : account!.PhoneNumber, $"Your security code is {code}");
        else
            Print(accounts, $"mail to {(IsEmail(name) ? name : account!.Email)}", "Your security code", $"Your security code is {code}");
    }

    #endregion

    #region The signed-in user's account

    private static void MapAccount(IEndpointRouteBuilder api)
    {
        api.MapGet("accounts/info", (HttpRequest request, AccountStore accounts) =>
            SignedIn(request, accounts, account => Results.Ok(AccountStore.Info(account))));

        api.MapGet("accounts/role-type", (HttpRequest request, AccountStore accounts) =>
            SignedIn(request, accounts, account => Results.Ok(RoleHelper.GetRoleTypeByClaims(StandInToken.Claims(account)))));

        api.MapPost("accounts/password", (ChangePasswordDTO model, HttpRequest request, AccountStore accounts) =>
            SignedIn(request, accounts, account =>
            {
                if (account.Password != model.CurrentPassword)
                    return Bad("The current password is incorrect.");
                if (string.IsNullOrEmpty(model.NewPassword))
                    return Bad("Please enter the new password.");
                if (model.NewPassword != model.ConfirmPassword)
                    return Bad("The new password and its repeat do not match.");
                accounts.Change(account, a => { a.Password = model.NewPassword; a.PasswordChangeDate = DateTime.Now; });
                return Results.Ok(Token(account));
            }));

        api.MapPost("accounts/email", ([FromBody] string newEmail, HttpRequest request, AccountStore accounts) =>
            SignedIn(request, accounts, account =>
            {
                newEmail = newEmail?.Trim() ?? "";
                if (!IsEmail(newEmail))
                    return Bad("The e-mail address is not valid.");
                if (accounts.All().Any(a => a != account && string.Equals(a.Email, newEmail, StringComparison.OrdinalIgnoreCase)))
                    return Bad($"{newEmail} is already registered.");
                accounts.Change(account, a =>
                {
                    // Members sign in with their e-mail address, so it stays their user name.
                    if (string.Equals(a.UserName, a.Email, StringComparison.OrdinalIgnoreCase))
                        a.UserName = newEmail;
                    a.Email = newEmail;
                    a.EmailConfirmed = false;
                });
                SendEmailCode(account, request, accounts, "Please confirm your new e-mail address");
                return Results.Ok(Token(account));
            }));

        api.MapPost("accounts/email-confirmation-code", (HttpRequest request, AccountStore accounts) =>
            SignedIn(request, accounts, account =>
            {
                if (string.IsNullOrEmpty(account.Email))
                    return Bad("Your account has no e-mail address.");
                SendEmailCode(account, request, accounts, "Please confirm your e-mail address");
                return Results.Ok(true);
            }));

        api.MapPost("accounts/mobile-confirmation-code", (string? mobileNo, HttpRequest request, AccountStore accounts) =>
            SignedIn(request, accounts, account =>
            {
                if (string.IsNullOrEmpty(mobileNo) || mobileNo != account.PhoneNumber)
                    return Bad("This is not the mobile number of your profile.");
                var code = accounts.IssueCode(mobileNo, CodeLifetime);
                Text(accounts, mobileNo, $"Your mobile confirmation code is {code}");
                return Results.Ok(new ResponseStatusDto { Status = true, Message = $"A code was texted to {mobileNo}." });
            }));

        api.MapPost("accounts/mobile-confirm", (string? code, HttpRequest request, AccountStore accounts) =>
            SignedIn(request, accounts, account =>
            {
                if (string.IsNullOrEmpty(account.PhoneNumber) || !accounts.CheckCode(account.PhoneNumber, code))
                    return Results.Ok(new ResponseStatusDto { Status = false, Message = "The code is incorrect or has expired." });
                accounts.Change(account, a => a.MobileConfirmed = true);
                return Results.Ok(new ResponseStatusDto { Status = true, Message = "Your mobile number is confirmed." });
            }));

        api.MapPost("accounts/force-reset-password", (CustomResetPasswordDTO model, HttpRequest request, AccountStore accounts) =>
            Staff(request, accounts, _ =>
            {
                if (accounts.FindByAny(model.Email) is not { } account || string.IsNullOrEmpty(model.Email))
                    return Results.Text("No account uses this e-mail address.", statusCode: 404);
                if (string.IsNullOrEmpty(model.Password))
                    return Bad("Please enter the new password.");
                accounts.Change(account, a => { a.Password = model.Password; a.PasswordChangeDate = DateTime.Now; });
                Mail(account, request, "Your password was reset", $"An administrator reset your password. Your new password is {model.Password}");
                if (model.SendSMS && !string.IsNullOrEmpty(account.PhoneNumber))
                    Text(accounts, account.PhoneNumber, $"Your new password is {model.Password}");
                return Results.Ok(true);
            }));
    }

    #endregion

    #region Profile

    private static void MapProfile(IEndpointRouteBuilder api)
    {
        api.MapGet("profile", (HttpRequest request, AccountStore accounts) =>
            SignedIn(request, accounts, account => Results.Ok(Profile(account))));

        api.MapPut("profile", (ProfileViewModel model, HttpRequest request, AccountStore accounts) =>
            SignedIn(request, accounts, account =>
            {
                if (string.IsNullOrWhiteSpace(model.FirstName) || string.IsNullOrWhiteSpace(model.LastName))
                    return Bad("Please enter your first and last name.");
                var mobileNo = model.MobileNo?.Trim() ?? "";
                if (mobileNo != "" && !IsMobile(mobileNo))
                    return Bad("The mobile number must be 11 digits starting with 09.");
                if (mobileNo != "" && accounts.All().Any(a => a != account && a.PhoneNumber == mobileNo))
                    return Bad($"{mobileNo} is already registered.");
                accounts.Change(account, a =>
                {
                    a.FirstName = model.FirstName.Trim();
                    a.LastName = model.LastName.Trim();
                    a.Gender = model.Gender;
                    a.DateOfBirthPersian = model.DateOfBirthPersian ?? "";
                    a.CountryId = model.CountryId;
                    a.ProvinceId = model.ProvinceId;
                    a.CityId = model.CityId;
                    if (a.PhoneNumber != mobileNo)
                        a.MobileConfirmed = false;
                    a.PhoneNumber = mobileNo;
                    a.EducationLevel = model.EducationLevel;
                    a.FieldOfStudy = model.FieldOfStudy ?? "";
                    a.EmailNotificationSubscription = model.EmailNotificationSubscription;
                    a.SMSNotificationSubscription = model.SMSNotificationSubscription;
                    a.IsPrivate = model.IsPrivate;
                    SavePhoto(a, model.PhotoAttachment, request, accounts);
                });
                return Results.Ok(Profile(account));
            }));

        // The photo and its thumbnail (…_thumb.ext), as the avatar asks for it.
        api.MapGet("profile/{id:guid}/{file}", (Guid id, AccountStore accounts) =>
            accounts.Photos.TryGetValue(id, out var photo) ? Results.File(photo.Bytes, photo.ContentType) : ResourceEndpoints.NotFound());

        // UserId is empty when the signed-in user types the code; the mailed link carries it.
        api.MapPost("profile/confirmemail", (EmailConfirmDTO model, HttpRequest request, AccountStore accounts) =>
        {
            var account = model.UserId == Guid.Empty ? StandInToken.Read(request, accounts) : accounts.Find(model.UserId);
            if (account is null)
                return model.UserId == Guid.Empty ? Results.Text("Please sign in.", statusCode: 401) : ResourceEndpoints.NotFound();
            if (!accounts.CheckCode("email:" + account.Id, model.EmailConfirmCode))
                return Bad("The confirmation code is incorrect or has expired.");
            accounts.Change(account, a => a.EmailConfirmed = true);
            return Results.Ok(model);
        });

        api.MapPost("profile/confirm", (Confirmation model, HttpRequest request, AccountStore accounts) =>
            Staff(request, accounts, _ =>
            {
                if (accounts.Find(model.Id) is not { } account)
                    return ResourceEndpoints.NotFound();
                accounts.Change(account, a => a.IsConfirmed = model.IsConfirmed);
                return Results.Ok(new ResponseStatusDto { Status = true });
            }));

        api.MapPost("profile/unsubscribemail", ([FromBody] string encryptedId, AccountStore accounts) =>
        {
            if (accounts.All().FirstOrDefault(a => a.UnsubscribeId == encryptedId) is not { } account)
                return Results.Text("The unsubscribe link is not valid.", statusCode: 404);
            accounts.Change(account, a => a.EmailNotificationSubscription = EmailNotificationSubscriptionEnum.Unsubscribed);
            return Results.Ok(true);
        });

        api.MapPost("profile/change-category/{userId:guid}", (Guid userId, Guid categoryId, HttpRequest request, AccountStore accounts) =>
            Staff(request, accounts, _ =>
            {
                if (accounts.Find(userId) is not { } account)
                    return ResourceEndpoints.NotFound();
                accounts.Change(account, a => a.CategoryId = categoryId);
                return Results.Ok(new ResponseStatusDto { Status = true, Message = "The office was changed." });
            }));
    }

    private static ProfileViewModel Profile(Account a) => new()
    {
        UserId = a.Id,
        // Null names tell the pages the profile was never filled in.
        FirstName = NullIfEmpty(a.FirstName)!,
        LastName = NullIfEmpty(a.LastName)!,
        Gender = a.Gender,
        DateOfBirthPersian = a.DateOfBirthPersian,
        CountryId = a.CountryId,
        ProvinceId = a.ProvinceId,
        CityId = a.CityId,
        MobileNo = a.PhoneNumber,
        MobileConfirmed = a.MobileConfirmed,
        EmailConfirmed = a.EmailConfirmed,
        EducationLevel = a.EducationLevel,
        FieldOfStudy = a.FieldOfStudy,
        PhotoAttachment = a.PhotoAttachment!,
        EmailNotificationSubscription = a.EmailNotificationSubscription,
        SMSNotificationSubscription = a.SMSNotificationSubscription,
        IsPrivate = a.IsPrivate,
    };

    /// <summary>
    /// A picked photo arrives as base64 content; it is kept and served from a URL, which also
    /// becomes the ProfilePhoto claim.
    /// </summary>
    private static void SavePhoto(Account account, AttachmentData? photo, HttpRequest request, AccountStore accounts)
    {
        if (photo is null || photo.Status == AttachmentStatusEnum.Unchanged)
            return;
        if (photo.Status == AttachmentStatusEnum.Deleted || string.IsNullOrEmpty(photo.Data))
        {
            accounts.Photos.TryRemove(account.Id, out _);
            account.PhotoAttachment = null;
            account.ProfilePhoto = "";
            return;
        }
        var data = photo.Data;
        var comma = data.IndexOf(',');
        var extension = (photo.Extension ?? "png").TrimStart('.').ToLowerInvariant();
        accounts.Photos[account.Id] = (Convert.FromBase64String(comma >= 0 ? data[(comma + 1)..] : data), "image/" + (extension == "jpg" ? "jpeg" : extension));
        var url = $"{request.Scheme}://{request.Host}/api/profile/{account.Id}/photo.{extension}";
        account.PhotoAttachment = new AttachmentData { Id = Guid.NewGuid(), Data = url, Extension = extension, FileType = photo.FileType, IsPublic = true };
        account.ProfilePhoto = url;
    }

    #endregion

    #region Users and roles for staff

    private static void MapMembership(IEndpointRouteBuilder api)
    {
        api.MapGet("Membership", (HttpRequest request, AccountStore accounts) =>
            Staff(request, accounts, _ => ResourceEndpoints.Page(request, accounts.All().Select(Info))));

        api.MapGet("Membership/portal-users", (HttpRequest request, AccountStore accounts) =>
            Staff(request, accounts, _ => ResourceEndpoints.Page(request,
                accounts.All().Where(a => StandInToken.Claims(a).IsPortalUser()).Select(Info))));

        api.MapGet("Membership/customers", (string? searchText, HttpRequest request, AccountStore accounts) =>
            Staff(request, accounts, _ => ResourceEndpoints.Page(request, accounts.All()
                .Where(a => StandInToken.Claims(a).IsMemberUser())
                .Where(a => string.IsNullOrEmpty(searchText) || new[] { a.FirstName, a.LastName, a.Email, a.PhoneNumber }
                    .Any(x => x.Contains(searchText, StringComparison.OrdinalIgnoreCase)))
                .Select(Info))));

        api.MapPost("Membership/createinternal", (InternalMembershipViewModel model, HttpRequest request, AccountStore accounts, OrcaStore store) =>
            Staff(request, accounts, _ =>
            {
                var email = model.UserInfo?.Email?.Trim();
                if (CheckNewUser(accounts, email, model.UserInfo?.Password, model.FirstName, model.LastName, model.MobileNo) is { } problem)
                    return Bad(problem);
                if (CheckRoles(model.Roles, store) is { } roleProblem)
                    return Bad(roleProblem);
                var account = new Account
                {
                    UserName = email!, Email = email!, Password = model.UserInfo!.Password, FirstName = model.FirstName.Trim(),
                    LastName = model.LastName.Trim(), Gender = model.Gender, PhoneNumber = model.MobileNo,
                    Roles = model.Roles.Keys.ToList(), CategoryId = model.CategoryId,
                };
                accounts.Add(account);
                SendEmailCode(account, request, accounts, "Your portal account was created");
                model.Id = account.Id;
                model.UserInfo.Password = null!;
                return Results.Ok(model);
            }));

        // The same user actions under both names the client calls them by.
        foreach (var resource in new[] { "Membership", "customers" })
        {
            api.MapGet(resource + "/{id:guid}", (Guid id, HttpRequest request, AccountStore accounts, OrcaStore store) =>
                Staff(request, accounts, _ => accounts.Find(id) is { } account ? Results.Ok(Detail(account, store)) : ResourceEndpoints.NotFound()));

            foreach (var action in new[] { "enable", "disable", "deactivate" })
            {
                api.MapPost(resource + "/{id:guid}/" + action, (Guid id, HttpRequest request, AccountStore accounts) =>
                    Staff(request, accounts, staff =>
                    {
                        if (accounts.Find(id) is not { } account)
                            return ResourceEndpoints.NotFound();
                        if (account == staff)
                            return Bad("You cannot change the state of your own account.");
                        accounts.Change(account, a =>
                        {
                            if (action == "deactivate")
                            {
                                a.Deactive = true;
                                a.DeactiveDate = DateTime.Now;
                                return;
                            }
                            a.Disabled = action == "disable";
                            a.DisabledDate = a.Disabled ? DateTime.Now : null;
                        });
                        return Results.Ok(new ResponseStatusDto { Status = true, Message = $"The user was {action}d." });
                    }));
            }

            api.MapPost(resource + "/changeroles", (UserRolesDTO model, HttpRequest request, AccountStore accounts, OrcaStore store) =>
                Staff(request, accounts, _ =>
                {
                    if (accounts.Find(model.UserId) is not { } account)
                        return ResourceEndpoints.NotFound();
                    if (CheckRoles(model.Roles, store) is { } problem)
                        return Bad(problem);
                    accounts.Change(account, a => a.Roles = model.Roles.Keys.ToList());
                    return Results.Ok(model);
                }));
        }

        api.MapGet("users", (HttpRequest request, AccountStore accounts) =>
            SignedIn(request, accounts, _ => ResourceEndpoints.Page(request, accounts.All()
                .Where(a => !a.Deactive && StandInToken.Claims(a).IsPortalUser())
                .Select(a => new ProfileSummeryViewModel { UserId = a.Id, FirstName = a.FirstName, LastName = a.LastName }))));
    }

    private static void MapRoles(IEndpointRouteBuilder api)
    {
        api.MapGet(Roles + "/roletype/roles", (OrcaStore store) =>
            Results.Ok(AllRoles(store).Where(r => r.RoleType == RoleTypeEnum.People).ToList()));

        api.MapPost(Roles, (OrcaRoleViewModel model, HttpRequest request, AccountStore accounts, OrcaStore store) =>
            Staff(request, accounts, _ => CheckRole(model, store) is { } problem ? Bad(problem)
                : Results.Ok(store.Add(Roles, JsonSerializer.SerializeToNode(model, JsonSerializerOptions.Web)!.AsObject()))));

        api.MapPut(Roles, (OrcaRoleViewModel model, HttpRequest request, AccountStore accounts, OrcaStore store) =>
            Staff(request, accounts, _ =>
            {
                if (AllRoles(store).FirstOrDefault(r => r.Id == model.Id) is not { } old)
                    return ResourceEndpoints.NotFound();
                if (CheckRole(model, store) is { } problem)
                    return Bad(problem);
                store.Replace(Roles, JsonSerializer.SerializeToNode(model, JsonSerializerOptions.Web)!.AsObject());
                // Users hold roles by name, so a renamed role is renamed on them too.
                foreach (var account in accounts.All().Where(a => a.Roles.Contains(old.Name)))
                    accounts.Change(account, a => a.Roles = a.Roles.Select(r => r == old.Name ? model.Name : r).ToList());
                return Results.Ok(model);
            }));

        api.MapDelete(Roles + "/{id}", (string id, HttpRequest request, AccountStore accounts, OrcaStore store) =>
            Staff(request, accounts, _ =>
            {
                if (AllRoles(store).FirstOrDefault(r => r.Id.ToString() == id) is not { } role)
                    return ResourceEndpoints.NotFound();
                var holders = accounts.InRole(role.Name).Count;
                if (holders > 0)
                    return Bad($"{holders} user(s) hold this role: take it from them before deleting it.");
                return Results.Ok(store.Remove(Roles, id));
            }));
    }

    private static MembershipInfoViewModel Info(Account a) => new()
    {
        UserId = a.Id, UserName = a.UserName, FirstName = a.FirstName, LastName = a.LastName,
        Email = a.Email, EmailConfirmed = a.EmailConfirmed, MobileNo = a.PhoneNumber,
    };

    private static MembershipDetailViewModel Detail(Account a, OrcaStore store)
    {
        var titles = AllRoles(store).GroupBy(r => r.Name).ToDictionary(g => g.Key, g => g.First().Title);
        return new()
        {
            Id = a.Id,
            UserId = a.Id,
            Email = a.Email,
            FirstName = a.FirstName,
            LastName = a.LastName,
            DateOfBirthPersian = a.DateOfBirthPersian,
            Gender = a.Gender,
            MobileNo = a.PhoneNumber,
            PhotoAttachment = a.PhotoAttachment!,
            EducationLevel = a.EducationLevel,
            FieldOfStudy = a.FieldOfStudy,
            CountryId = a.CountryId ?? Guid.Empty,
            ProvinceId = a.ProvinceId ?? Guid.Empty,
            CityId = a.CityId ?? Guid.Empty,
            CategoryId = a.CategoryId,
            Description = a.Description,
            CreateDatePersian = Persian(a.CreateDate),
            PasswordChangeDatePersian = Persian(a.PasswordChangeDate),
            LastUpdatePersian = Persian(a.LastUpdate),
            EmailConfirmationSent = a.EmailConfirmationSent,
            EmailConfirmed = a.EmailConfirmed,
            Disabled = a.Disabled,
            DisabledDatePersian = Persian(a.DisabledDate),
            Deactive = a.Deactive,
            DeactiveDatePersian = Persian(a.DeactiveDate),
            Roles = a.Roles.Distinct().ToDictionary(r => r, r => titles.GetValueOrDefault(r, r)),
        };
    }

    /// <summary>
    /// One role for each role the pages check for, MemberRole the members' (People) and the rest
    /// the staff's (Creator).
    /// </summary>
    private static void SeedRoles(OrcaStore store)
    {
        if (store.List(Roles).Count > 0)
            return;
        foreach (var name in AccountStore.AdminRoles.Append(RoleHelper.MemberRole))
            store.Add(Roles, JsonSerializer.SerializeToNode(new OrcaRoleViewModel
            {
                Name = name,
                Title = WordStart().Replace(name == RoleHelper.MemberRole ? "Member" : name.EndsWith("Role") ? name[..^4] : name, " "),
                RoleType = name == RoleHelper.MemberRole ? RoleTypeEnum.People : RoleTypeEnum.Creator,
            }, JsonSerializerOptions.Web)!.AsObject());
    }

    private static List<OrcaRoleViewModel> AllRoles(OrcaStore store)
        => store.List(Roles).Select(x => x.Deserialize<OrcaRoleViewModel>(JsonSerializerOptions.Web)!).ToList();

    private static string? CheckRole(OrcaRoleViewModel model, OrcaStore store)
    {
        if (string.IsNullOrWhiteSpace(model.Name) || string.IsNullOrWhiteSpace(model.Title))
            return "Please enter the role's name and title.";
        if (model.Name.Any(char.IsWhiteSpace))
            return "A role name has no spaces.";
        return AllRoles(store).Any(r => r.Id != model.Id && string.Equals(r.Name, model.Name, StringComparison.OrdinalIgnoreCase))
            ? $"{model.Name} is already a role." : null;
    }

    private static string? CheckRoles(Dictionary<string, string>? roles, OrcaStore store)
    {
        if (roles is null || roles.Count == 0)
            return "Please choose the user's roles.";
        var names = AllRoles(store).Select(r => r.Name).ToHashSet();
        return roles.Keys.FirstOrDefault(r => !names.Contains(r)) is { } unknown ? $"There is no role named {unknown}." : null;
    }

    #endregion

    #region Helpers

    /// <summary>
    /// Runs answer for the account the bearer token names; 401 without one.
    /// </summary>
    public static IResult SignedIn(HttpRequest request, AccountStore accounts, Func<Account, IResult> answer)
        => StandInToken.Read(request, accounts) is { } account ? answer(account) : Results.Text("Please sign in.", statusCode: 401);

    /// <summary>
    /// As SignedIn, for the portal's own users only; members get 403.
    /// </summary>
    private static IResult Staff(HttpRequest request, AccountStore accounts, Func<Account, IResult> answer)
        => SignedIn(request, accounts, account => StandInToken.Claims(account).IsPortalUser()
            ? answer(account) : Results.Text("You do not have permission to do this.", statusCode: 403));

    private static IResult Bad(string message) => Results.Text(message, statusCode: 400);

    private static UserToken Token(Account account)
    {
        var (token, expiration) = StandInToken.Issue(account);
        return new UserToken { Token = token, Expiration = expiration };
    }

    private static string? CheckNewUser(AccountStore accounts, string? email, string? password, string? firstName, string? lastName, string? mobileNo)
    {
        if (!IsEmail(email))
            return "The e-mail address is not valid.";
        if (accounts.FindByAny(email) is not null)
            return $"{email} is already registered.";
        if (string.IsNullOrEmpty(password))
            return "Please enter a password.";
        if (string.IsNullOrWhiteSpace(firstName) || string.IsNullOrWhiteSpace(lastName))
            return "Please enter the first and last name.";
        if (!IsMobile(mobileNo))
            return "The mobile number must be 11 digits starting with 09.";
        return accounts.FindByAny(mobileNo) is not null ? $"{mobileNo} is already registered." : null;
    }

    /// <summary>
    /// Mails a code confirming the account's e-mail address, with the link that enters it.
    /// </summary>
    private static void SendEmailCode(Account account, HttpRequest request, AccountStore accounts, string subject)
    {
        var code = accounts.IssueCode("email:" + account.Id, MailCodeLifetime);
        var area = StandInToken.Claims(account).IsPortalUser() ? "admin" : "member";
        Mail(account, request, subject, $"Your e-mail confirmation code is {code}. Or open {ClientUrl(request)}/{area}/account/email-confirm/{account.Id}/{code}");
        accounts.Change(account, a => a.EmailConfirmationSent = true);
    }

    private static void Mail(Account account, HttpRequest request, string subject, string body)
        => Print(request.HttpContext.RequestServices.GetRequiredService<AccountStore>(), $"mail to {account.Email}", subject,
            $"{body}\nStop these e-mails: {ClientUrl(request)}/unsubscribe?t=2&id={account.UnsubscribeId}");

    private static void Text(AccountStore accounts, string mobileNo, string message) => Print(accounts, $"SMS to {mobileNo}", "", message);

    private static void Print(AccountStore accounts, string to, string subject, string body)
    {
        var message = $"[stand-in {to}] {subject}{(subject == "" ? "" : ": ")}{body}";
        accounts.Outbox.Enqueue(message);
        Console.WriteLine(message);
    }

    /// <summary>
    /// The client that sent the request, for the links in mails.
    /// </summary>
    private static string ClientUrl(HttpRequest request)
        => request.Headers.Origin.FirstOrDefault() is { Length: > 0 } origin ? origin : "http://127.0.0.1:5000";

    private static string Persian(DateTime? date)
    {
        if (date is not { } value)
            return "";
        var calendar = new PersianCalendar();
        return $"{calendar.GetYear(value):0000}/{calendar.GetMonth(value):00}/{calendar.GetDayOfMonth(value):00}";
    }

    private static string NewPassword() => Guid.NewGuid().ToString("N")[..10];

    private static string? NullIfEmpty(string value) => string.IsNullOrEmpty(value) ? null : value;

    private static bool IsEmail(string? value) => value is not null && EmailFormat().IsMatch(value.Trim());

    private static bool IsMobile(string? value) => value is not null && MobileFormat().IsMatch(value.Trim());

    [GeneratedRegex(@"^[^@\s]+@[^@\s]+\.[^@\s]+$")]
    private static partial Regex EmailFormat();

    [GeneratedRegex(@"^09[0-9]{9}$")]
    private static partial Regex MobileFormat();

    [GeneratedRegex("(?<=[a-z])(?=[A-Z])")]
    private static partial Regex WordStart();

    #endregion
}
