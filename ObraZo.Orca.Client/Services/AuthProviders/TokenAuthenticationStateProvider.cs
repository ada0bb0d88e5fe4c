using ObraZo.Orca.Client.Infrastructure.Auth;
using ObraZo.Orca.Client.Services.Auth;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.UI.Components.Infrastructure;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.JSInterop;
using System.Net.Http.Headers;
using System.Security.Claims;
using System.Text;
using System.Text.Json;

namespace ObraZo.Orca.Client.Services.AuthProviders
{
    /// <summary>
    /// Keeps the sign-in token in the browser's local storage (emptied on sign-out), sends it as the bearer header on the
    /// shared HttpClient and gives the claims in its payload to AuthorizeView and the layouts.
    /// </summary>
    public class TokenAuthenticationStateProvider : AuthenticationStateProvider, ILoginService
    {
        #region Fields

        private const string TokenKey = "authToken";

        /// <summary>
        /// A token this close to its expiry is renewed by TryRenewToken.
        /// </summary>
        private static readonly TimeSpan RenewBefore = TimeSpan.FromMinutes(5);

        private readonly IJSRuntime jsRuntime;
        private readonly HttpClient httpClient;
        private readonly AccountService accountService;

        #endregion

        #region Constructors

        public TokenAuthenticationStateProvider(IJSRuntime jsRuntime, HttpClient httpClient, AccountService accountService)
        {
            this.jsRuntime = jsRuntime;
            this.httpClient = httpClient;
            this.accountService = accountService;
        }

        #endregion

        #region AuthenticationStateProvider

        public override async Task<AuthenticationState> GetAuthenticationStateAsync()
        {
            var token = await jsRuntime.GetFromLocalStorage(TokenKey);
            if (string.IsNullOrEmpty(token))
            {
                return Anonymous();
            }

            var claims = ParseClaims(token);
            if (GetExpiration(claims) <= DateTime.UtcNow)
            {
                await ClearToken();
                return Anonymous();
            }

            return BuildState(token, claims);
        }

        #endregion

        #region ILoginService

        public async Task Login(UserToken userToken)
        {
            await jsRuntime.SetInLocalStorage(TokenKey, userToken.Token);
            NotifyAuthenticationStateChanged(Task.FromResult(BuildState(userToken.Token, ParseClaims(userToken.Token))));
        }

        /// <summary>
        /// Tells the API first, while the token still goes with the request, so it can close the
        /// user's login record.
        /// </summary>
        public async Task Logout()
        {
            await accountService.LogoutAsync();
            await ClearToken();
            NotifyAuthenticationStateChanged(Task.FromResult(Anonymous()));
        }

        /// <summary>
        /// Renews a stored token that is about to expire; keeps the current one if renewal fails.
        /// </summary>
        public async Task TryRenewToken()
        {
            var token = await jsRuntime.GetFromLocalStorage(TokenKey);
            if (string.IsNullOrEmpty(token) || GetExpiration(ParseClaims(token)) - DateTime.UtcNow > RenewBefore)
            {
                return;
            }

            var newToken = await accountService.RenewTokenAsync();
            if (newToken != null)
            {
                await Login(newToken);
            }
        }

        /// <summary>
        /// Renews now, so claims changed on the server (name, photo, roles) reach the client; the
        /// user is signed out here if the API no longer accepts the token.
        /// </summary>
        public async Task ForceRenewToken()
        {
            var newToken = await accountService.RenewTokenAsync();
            if (newToken != null)
            {
                await Login(newToken);
                return;
            }

            await ClearToken();
            NotifyAuthenticationStateChanged(Task.FromResult(Anonymous()));
        }

        #endregion

        #region Token

        private static AuthenticationState Anonymous() => new(new ClaimsPrincipal(new ClaimsIdentity()));

        private AuthenticationState BuildState(string token, IList<Claim> claims)
        {
            httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
            return new AuthenticationState(new ClaimsPrincipal(new ClaimsIdentity(claims, "Bearer", ClaimTypes.Name, ClaimTypes.Role)));
        }

        private async Task ClearToken()
        {
            await jsRuntime.SetInLocalStorage(TokenKey, "");
            httpClient.DefaultRequestHeaders.Authorization = null;
        }

        /// <summary>
        /// The token's middle part is base64url JSON: one claim per property, an array giving one
        /// claim per element (roles).
        /// </summary>
        private static IList<Claim> ParseClaims(string token)
        {
            var parts = token.Split('.');
            if (parts.Length < 2)
            {
                return new List<Claim>();
            }

            var payload = parts[1].Replace('-', '+').Replace('_', '/');
            payload = payload.PadRight(payload.Length + (4 - payload.Length % 4) % 4, '=');

            var claims = new List<Claim>();
            using var document = JsonDocument.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(payload)));
            foreach (var property in document.RootElement.EnumerateObject())
            {
                if (property.Value.ValueKind == JsonValueKind.Array)
                {
                    claims.AddRange(property.Value.EnumerateArray().Select(x => new Claim(property.Name, ClaimValue(x))));
                }
                else
                {
                    claims.Add(new Claim(property.Name, ClaimValue(property.Value)));
                }
            }

            return claims;
        }

        private static string ClaimValue(JsonElement element)
            => element.ValueKind == JsonValueKind.String ? element.GetString() : element.GetRawText();

        private static DateTime GetExpiration(IEnumerable<Claim> claims)
        {
            var exp = claims.FirstOrDefault(x => x.Type == "exp")?.Value;
            return long.TryParse(exp, out var seconds)
                ? DateTimeOffset.FromUnixTimeSeconds(seconds).UtcDateTime
                : DateTime.MaxValue;
        }

        #endregion
    }
}
