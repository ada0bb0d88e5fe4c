// Stand-in of the portal Web API, which the first commit does not hold: its accounts and tokens.
using System.Security.Claims;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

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
    public string PhoneNumber { get; set; } = "";
    public string ProfilePhoto { get; set; } = "";
    public List<string> Roles { get; set; } = new();
}

public class AccountStore
{
    /// <summary>
    /// The roles the client's pages and layouts check for. MemberRole is left to members: the
    /// client reads it as "portal member", not staff.
    /// </summary>
    public static readonly string[] AdminRoles =
    {
        "Administrator", "AboutUsRole", "ArticleRole", "BlockedIPsRole", "BlockedWordsRole",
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
            Email = "admin@example.org", EmailConfirmed = true, Roles = AdminRoles.ToList() },
        new Account { UserName = "member", Password = "Member@123", FirstName = "Portal", LastName = "Member",
            Email = "member@example.org", EmailConfirmed = true, Roles = new() { "MemberRole" } },
    };

    public Account? Find(string? userName)
    {
        lock (accounts) return accounts.FirstOrDefault(a => string.Equals(a.UserName, userName, StringComparison.OrdinalIgnoreCase));
    }

    public Account? Find(Guid id)
    {
        lock (accounts) return accounts.FirstOrDefault(a => a.Id == id);
    }

    /// <summary>
    /// What accounts/info answers: the account without its password.
    /// </summary>
    public static JsonObject Info(Account account)
    {
        var info = JsonSerializer.SerializeToNode(account, JsonSerializerOptions.Web)!.AsObject();
        info.Remove("password");
        return info;
    }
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
            return Guid.TryParse(claims[ClaimTypes.NameIdentifier]?.GetValue<string>(), out var id) ? accounts.Find(id) : null;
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
