// Stand-in of the portal Web API, which the first commit does not hold: sign-in under "accounts"
// and the signed-in user's login records under "UserLoginInfo".
using System.Text.Json.Nodes;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.Helpers.Utility.Auth;
using ObraZo.Orca.ViewModels.Auth.General;
using OrcaApi.Store;

namespace OrcaApi.Endpoints;

public static class AccountEndpoints
{
    public const string LoginInfos = "UserLoginInfo";

    public static void MapAccounts(this IEndpointRouteBuilder api)
    {
        api.MapPost("accounts/login", (UserAccount model, HttpRequest request, AccountStore accounts, OrcaStore store) =>
        {
            var account = accounts.Find(model.UserName);
            if (account is null || account.Password != model.Password)
                return Results.Text("The user name or password is incorrect.", statusCode: 400);

            store.Add(LoginInfos, new JsonObject
            {
                ["userId"] = account.Id.ToString(),
                ["userName"] = account.UserName,
                ["loginDate"] = DateTime.Now,
                ["ipAddress"] = request.HttpContext.Connection.RemoteIpAddress?.ToString(),
                ["userAgent"] = request.Headers.UserAgent.ToString(),
            });
            return Results.Ok(Token(account));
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

        api.MapGet("accounts/info", (HttpRequest request, AccountStore accounts) =>
            SignedIn(request, accounts, account => Results.Ok(AccountStore.Info(account))));

        api.MapGet("accounts/role-type", (HttpRequest request, AccountStore accounts) =>
            SignedIn(request, accounts, account => Results.Ok(RoleHelper.GetRoleTypeByClaims(StandInToken.Claims(account)))));

        api.MapGet(LoginInfos, (HttpRequest request, AccountStore accounts, OrcaStore store) =>
            SignedIn(request, accounts, account => Results.Ok(store.List(LoginInfos)
                .Where(x => OrcaStore.Text(OrcaStore.Get(x, "userId")) == account.Id.ToString())
                .Reverse()
                .ToList())));
    }

    /// <summary>
    /// Runs answer for the account the bearer token names; 401 without one.
    /// </summary>
    public static IResult SignedIn(HttpRequest request, AccountStore accounts, Func<Account, IResult> answer)
        => StandInToken.Read(request, accounts) is { } account ? answer(account) : Results.Text("Please sign in.", statusCode: 401);

    private static UserToken Token(Account account)
    {
        var (token, expiration) = StandInToken.Issue(account);
        return new UserToken { Token = token, Expiration = expiration };
    }
}
