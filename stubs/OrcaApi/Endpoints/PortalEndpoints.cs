// Stand-in of the portal Web API, which the first commit does not hold: routes of the landing
// parts and user notifications that do more than plain list/get/post/put/delete.
using System.Text.Json.Nodes;
using ObraZo.Orca.Helpers.DTO;
using OrcaApi.Store;

namespace OrcaApi.Endpoints;

public static class PortalEndpoints
{
    public static void MapPortal(this IEndpointRouteBuilder api)
    {
        api.MapGet("PortalLandings/active", (OrcaStore store) =>
            Results.Ok(store.List("PortalLandings").Where(IsActive).ToList()));

        api.MapGet("PortalLandings/PartType/{partType:int}", (int partType, OrcaStore store) =>
            store.List("PortalLandings").FirstOrDefault(x => OrcaStore.Text(OrcaStore.Get(x, "portallandingType")) == partType.ToString()) is { } item
                ? Results.Ok(item) : ResourceEndpoints.NotFound());

        // No user id travels: the notifications are those of the token's user, newest first.
        api.MapGet("usernotifications/getbyuserId", (HttpRequest request, AccountStore accounts, OrcaStore store) =>
            AccountEndpoints.SignedIn(request, accounts, account => ResourceEndpoints.Page(request,
                store.List("usernotifications").Where(x => OrcaStore.Text(OrcaStore.Get(x, "userId")) == account.Id.ToString()).Reverse())));

        api.MapPost("usernotifications/{id}/view", (string id, HttpRequest request, AccountStore accounts, OrcaStore store) =>
            AccountEndpoints.SignedIn(request, accounts, account =>
                store.Update("usernotifications", id, x =>
                {
                    x["isViewed"] = true;
                    x["viewDate"] = DateTime.Now;
                }) is null
                    ? ResourceEndpoints.NotFound()
                    : Results.Ok(new ResponseStatusDto { Status = true })));
    }

    private static bool IsActive(JsonObject item) => OrcaStore.Get(item, "isActive")?.ToJsonString() == "true";
}
