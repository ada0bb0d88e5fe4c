// Stand-in of the portal Web API, which the first commit does not hold: its accounts and tokens.
using System.Collections.Concurrent;
using System.Security.Claims;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using ObraZo.Orca.Helpers.Enum.Auth;
using ObraZo.Orca.Helpers.Enum.General;
using ObraZo.Orca.ViewModels.Auth.General;
using ObraZo.Orca.ViewModels.General.Attachment;

namespace OrcaApi.Store;

public class Account
{
    public Guid Id { get; set; } = Guid.NewGuid();
    public string UserName { get; set; } = "";
    public string Password { get; set; } = "";
    public string FirstName { get; set; } = "";
    public string LastName { get; set; } = "";
    public string Email { get; set; } = "";
    public bool EmailConfirmed { get; set; }
    public bool EmailConfirmationSent { get; set; }
    /// <summary>
    /// The mobile number.
    /// </summary>
    public string PhoneNumber { get; set; } = "";
    public bool MobileConfirmed { get; set; }
    public string ProfilePhoto { get; set; } = "";
    public List<string> Roles { get; set; } = new();

    public string CompanyName { get; set; } = "";
    public GenderEnum Gender { get; set; }
    public string DateOfBirthPersian { get; set; } = "";
    public Guid? CountryId { get; set; }
    public Guid? ProvinceId { get; set; }
    public Guid? CityId { get; set; }
    public EducationLevelEnum EducationLevel { get; set; }
    public string FieldOfStudy { get; set; } = "";
    public AttachmentData? PhotoAttachment { get; set; }
    public EmailNotificationSubscriptionEnum EmailNotificationSubscription { get; set; } = EmailNotificationSubscriptionEnum.Subscribed;
    public SMSNotificationSubscriptionEnum SMSNotificationSubscription { get; set; } = SMSNotificationSubscriptionEnum.Subscribed;
    public bool IsPrivate { get; set; }
    /// <summary>
    /// Set by staff through a profile work order.
    /// </summary>
    public bool IsConfirmed { get; set; }
    /// <summary>
    /// The office the user works in.
    /// </summary>
    public Guid CategoryId { get; set; }
    public string Description { get; set; } = "";

    public DateTime CreateDate { get; set; } = DateTime.Now;
    public DateTime LastUpdate { get; set; } = DateTime.Now;
    public DateTime? PasswordChangeDate { get; set; }
    public bool Disabled { get; set; }
    public DateTime? DisabledDate { get; set; }
    public bool Deactive { get; set; }
    public DateTime? DeactiveDate { get; set; }
    /// <summary>
    /// The opaque id the unsubscribe links of the user's e-mails carry.
    /// </summary>
    public string UnsubscribeId { get; set; } = Guid.NewGuid().ToString("N");
}

public class AccountStore
{
    /// <summary>
    /// The roles the client's pages and layouts check for. MemberRole is left to members: the
    /// client reads it as "portal member", not staff.
    /// </summary>
    public static readonly string[] AdminRoles =
    {
        "Administrator", "AboutUsRole", "ArticleRole", "AryaVandidad", "BlockedIPsRole", "BlockedWordsRole",
        "BoardDirectorRole", "BookmarkRole", "CategoryRole", "CompanyServicesRole",
        "DevelopmentManagerRole", "DocumentManagerArchiveRole", "DocumentManagerRole", "FAQRole",
        "FileManagerArchiveRole", "FileManagerRole", "FreeCommentRole", "GuestMessageRole",
        "HealthCheckRole", "HumanResourcesManagerRole", "KnowledgeBaseRole", "LocationRole",
        "ManegerRole", "NewsRole", "OfficeFieldRole", "OfficeManagerRole", "OfficeUnitRole", "OrcaRole",
        "OrganizationChartRole", "OwnerRole", "PhotoGalleryRole", "PortalLandingRole", "PortalLinkRole",
        "ProcessActorRole", "ProfileWorkOrderRole", "SlideShowRole", "StockHolderRole", "TalvoVia",
        "TermsRole", "UniversityRelationRole", "UserManagement", "VideoGelleryRole",
    };

    private readonly List<Account> accounts = new()
    {
        new Account { UserName = "admin", Password = "Admin@123", FirstName = "Portal", LastName = "Admin",
            Email = "admin@example.org", EmailConfirmed = true, PhoneNumber = "09120000001", MobileConfirmed = true, Roles = AdminRoles.ToList() },
        new Account { UserName = "member", Password = "Member@123", FirstName = "Portal", LastName = "Member",
            Email = "member@example.org", EmailConfirmed = true, PhoneNumber = "09120000002", MobileConfirmed = true, Roles = new() { "MemberRole" } },
    };

    private readonly Dictionary<string, (string Code, DateTime Expires)> codes = new(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// The profile photos users uploaded, by user id.
    /// </summary>
    public ConcurrentDictionary<Guid, (byte[] Bytes, string ContentType)> Photos { get; } = new();

    /// <summary>
    /// The mails and text messages the API would have sent, oldest first; each is also printed on
    /// the console, as no mail or SMS server is here.
    /// </summary>
    public ConcurrentQueue<string> Outbox { get; } = new();

    public Account? Find(string? userName)
    {
        lock (accounts) return accounts.FirstOrDefault(a => string.Equals(a.UserName, userName, StringComparison.OrdinalIgnoreCase));
    }

    public Account? Find(Guid id)
    {
        lock (accounts) return accounts.FirstOrDefault(a => a.Id == id);
    }

    /// <summary>
    /// The account that signs in with name: its user name, e-mail address or mobile number.
    /// </summary>
    public Account? FindByAny(string? name)
    {
        lock (accounts) return accounts.FirstOrDefault(a => new[] { a.UserName, a.Email, a.PhoneNumber }
            .Any(x => !string.IsNullOrEmpty(x) && string.Equals(x, name, StringComparison.OrdinalIgnoreCase)));
    }

    public List<Account> All()
    {
        lock (accounts) return accounts.ToList();
    }

    public void Add(Account account)
    {
        lock (accounts) accounts.Add(account);
    }

    /// <summary>
    /// Changes an account where no other request changes it at the same time.
    /// </summary>
    public void Change(Account account, Action<Account> change)
    {
        lock (accounts)
        {
            change(account);
            account.LastUpdate = DateTime.Now;
        }
    }

    /// <summary>
    /// The ids of the accounts holding role, e.g. those to notify of work for that role.
    /// </summary>
    public List<Guid> InRole(string role)
    {
        lock (accounts) return accounts.Where(a => a.Roles.Contains(role)).Select(a => a.Id).ToList();
    }

    /// <summary>
    /// A new five-digit code for key (a user name, mobile number or purpose:id), replacing any
    /// earlier one.
    /// </summary>
    public string IssueCode(string key, TimeSpan lifetime)
    {
        var code = Random.Shared.Next(10000, 100000).ToString();
        lock (codes) codes[key] = (code, DateTime.UtcNow.Add(lifetime));
        return code;
    }

    /// <summary>
    /// Whether code is key's live code; a matching code is used up.
    /// </summary>
    public bool CheckCode(string key, string? code)
    {
        lock (codes)
        {
            if (!codes.TryGetValue(key, out var entry) || entry.Expires < DateTime.UtcNow || entry.Code != code?.Trim())
                return false;
            codes.Remove(key);
            return true;
        }
    }

    public int RemainingSeconds(string key)
    {
        lock (codes)
            return codes.TryGetValue(key, out var entry) ? Math.Max(0, (int)Math.Ceiling((entry.Expires - DateTime.UtcNow).TotalSeconds)) : 0;
    }

    /// <summary>
    /// What accounts/info answers.
    /// </summary>
    public static AccountInfo Info(Account account)
        => new() { UserName = account.UserName, Email = account.Email, EmailConfirmed = account.EmailConfirmed, MobileNo = account.PhoneNumber };
}

/// <summary>
/// Token = base64url(header) + "." + base64url(claims) + ".stand-in", with no signature: the
/// stand-in trusts what it issued only as far as the account still exists and exp has not passed.
/// </summary>
public static class StandInToken
{
    public static readonly TimeSpan Lifetime = TimeSpan.FromHours(12);

    public static (string Token, DateTime Expiration) Issue(Account account)
    {
        var expiration = DateTime.UtcNow.Add(Lifetime);
        var claims = new JsonObject();
        foreach (var type in Claims(account).GroupBy(c => c.Type))
            claims[type.Key] = type.Key == ClaimTypes.Role
                ? new JsonArray(type.Select(c => (JsonNode?)c.Value).ToArray())
                : type.First().Value;
        claims["exp"] = new DateTimeOffset(expiration).ToUnixTimeSeconds();
        var header = new JsonObject { ["alg"] = "none", ["typ"] = "JWT" };
        return (Encode(header.ToJsonString()) + "." + Encode(claims.ToJsonString()) + ".stand-in", expiration);
    }

    public static IEnumerable<Claim> Claims(Account account)
        => new[]
        {
            new Claim(ClaimTypes.NameIdentifier, account.Id.ToString()),
            new Claim(ClaimTypes.Name, account.UserName),
            new Claim(ClaimTypes.GivenName, account.FirstName),
            new Claim(ClaimTypes.Surname, account.LastName),
            new Claim(ClaimTypes.Email, account.Email),
            new Claim("ProfilePhoto", account.ProfilePhoto),
        }.Concat(account.Roles.Select(r => new Claim(ClaimTypes.Role, r)));

    /// <summary>
    /// The account the request's bearer token names, or null when there is no usable token.
    /// </summary>
    public static Account? Read(HttpRequest request, AccountStore accounts)
    {
        var header = request.Headers.Authorization.ToString();
        if (!header.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase)) return null;
        var parts = header["Bearer ".Length..].Trim().Split('.');
        if (parts.Length != 3) return null;
        try
        {
            var claims = JsonNode.Parse(Decode(parts[1]))!.AsObject();
            if (DateTimeOffset.FromUnixTimeSeconds(claims["exp"]!.GetValue<long>()) < DateTimeOffset.UtcNow) return null;
            // A disabled or deactivated account is signed out with its next request.
            return Guid.TryParse(claims[ClaimTypes.NameIdentifier]?.GetValue<string>(), out var id) && accounts.Find(id) is { Disabled: false, Deactive: false } account
                ? account : null;
        }
        catch (Exception e) when (e is FormatException or JsonException or InvalidOperationException)
        {
            return null;
        }
    }

    private static string Encode(string json)
        => Convert.ToBase64String(Encoding.UTF8.GetBytes(json)).TrimEnd('=').Replace('+', '-').Replace('/', '_');

    private static string Decode(string part)
    {
        var base64 = part.Replace('-', '+').Replace('_', '/');
        return Encoding.UTF8.GetString(Convert.FromBase64String(base64.PadRight(base64.Length + (4 - base64.Length % 4) % 4, '=')));
    }
}
