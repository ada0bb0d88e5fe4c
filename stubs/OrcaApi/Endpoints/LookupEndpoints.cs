// Stand-in of the portal Web API, which the first commit does not hold: the location lists
// (countries, provinces, cities, sectors, areas). Each item is answered with its parent, as the
// list pages show the parent's name, and each level lists its children by the parent's id.
using System.Text.Json.Nodes;
using OrcaApi.Store;

namespace OrcaApi.Endpoints;

public static class LookupEndpoints
{
    /// <summary>
    /// One level of the chain: its resource, the id of its parent (the level before it) under
    /// ParentKey, answered as ParentName, and the children route the services call (ChildPath).
    /// </summary>
    private sealed record Level(string Resource, string Label, string ChildrenLabel,
        string? ParentKey = null, string? ParentName = null, string? ChildPath = null);

    private static readonly Level[] Levels =
    {
        new("countries", "country", "provinces", ChildPath: "province"),
        new("provinces", "province", "cities", "countryId", "country", "city"),
        new("cities", "city", "sectors", "provinceId", "province", "citySector"),
        new("citysector", "sector", "areas", "cityId", "city"),
        new("citySectorArea", "area", "", "citySectorId", "citySector"),
    };

    private static Level? Parent(Level level) => Array.IndexOf(Levels, level) is var i and > 0 ? Levels[i - 1] : null;

    private static Level? Child(Level level) => Array.IndexOf(Levels, level) is var i && i < Levels.Length - 1 ? Levels[i + 1] : null;

    public static void MapLookups(this IEndpointRouteBuilder api)
    {
        // The deployment's default country and its provinces, under the ids that the client's
        // appsettings.json names (GeneralSettings.DefaultCountryId and DefaulProvinceId).
        var store = api.ServiceProvider.GetRequiredService<OrcaStore>();
        const string countryId = "a1f0c3d2-5b6e-4f70-8a91-0b2c3d4e5f60";
        store.Add("countries", new JsonObject { ["id"] = countryId, ["name"] = "Iran", ["isActive"] = true });
        foreach (var (id, name) in new[] { ("b2e1d4c3-6c7f-4a81-9ba2-1c3d4e5f6071", "Tehran"), ("b2e1d4c3-6c7f-4a81-9ba2-1c3d4e5f6072", "Isfahan"), ("b2e1d4c3-6c7f-4a81-9ba2-1c3d4e5f6073", "Fars") })
            store.Add("provinces", new JsonObject { ["id"] = id, ["countryId"] = countryId, ["name"] = name });

        foreach (var level in Levels)
        {
            api.MapGet(level.Resource, (HttpRequest request, OrcaStore store)
                => ResourceEndpoints.Page(request, ResourceEndpoints.Filter(request.Query, store.List(level.Resource)).Select(x => WithParent(level, x, store))));

            api.MapGet(level.Resource + "/{id}", (string id, OrcaStore store)
                => store.Find(level.Resource, id) is { } item ? Results.Ok(WithParent(level, item, store)) : ResourceEndpoints.NotFound());

            if (level.ChildPath is not null)
                api.MapGet(level.Resource + "/{id}/" + level.ChildPath, (string id, OrcaStore store)
                    => store.Find(level.Resource, id) is null ? ResourceEndpoints.NotFound()
                       : Results.Ok(Children(level, id, store).Select(x => WithParent(Child(level)!, x, store)).ToList()));

            api.MapPost(level.Resource, (JsonNode? body, HttpRequest request, AccountStore accounts, OrcaStore store) =>
                AccountEndpoints.SignedIn(request, accounts, _ => Save(level, body, store, model => store.Add(level.Resource, model))));

            api.MapPut(level.Resource, (JsonNode? body, HttpRequest request, AccountStore accounts, OrcaStore store) =>
                AccountEndpoints.SignedIn(request, accounts, _ => Save(level, body, store, model => store.Replace(level.Resource, model))));

            api.MapDelete(level.Resource + "/{id}", (string id, HttpRequest request, AccountStore accounts, OrcaStore store) =>
                AccountEndpoints.SignedIn(request, accounts, _ =>
                    Children(level, id, store).Any() ? Results.Text($"This {level.Label} still has {level.ChildrenLabel}; delete them first.", statusCode: 400)
                    : store.Remove(level.Resource, id) ? Results.Ok(true) : ResourceEndpoints.NotFound()));
        }
    }

    /// <summary>
    /// Stores the model without the parent object it may carry (the parent is read fresh on each
    /// answer), refusing it when its parent does not exist.
    /// </summary>
    private static IResult Save(Level level, JsonNode? body, OrcaStore store, Func<JsonObject, JsonObject?> write)
    {
        if (body is not JsonObject model)
            return Results.Text("The request body must be a JSON object.", statusCode: 400);
        if (Parent(level) is { } parent)
        {
            foreach (var key in model.Select(p => p.Key).Where(k => k.Equals(level.ParentName, StringComparison.OrdinalIgnoreCase)).ToList())
                model.Remove(key);
            if (store.Find(parent.Resource, OrcaStore.Text(OrcaStore.Get(model, level.ParentKey!)) ?? "") is null)
                return Results.Text($"Choose the {parent.Label}.", statusCode: 400);
        }
        return write(model) is { } saved ? Results.Ok(WithParent(level, saved, store)) : ResourceEndpoints.NotFound();
    }

    private static IEnumerable<JsonObject> Children(Level level, string id, OrcaStore store)
        => Child(level) is not { } child ? Enumerable.Empty<JsonObject>()
           : store.List(child.Resource).Where(x => string.Equals(OrcaStore.Text(OrcaStore.Get(x, child.ParentKey!)), id, StringComparison.OrdinalIgnoreCase));

    private static JsonObject WithParent(Level level, JsonObject item, OrcaStore store)
    {
        if (Parent(level) is { } parent)
            item[level.ParentName!] = store.Find(parent.Resource, OrcaStore.Text(OrcaStore.Get(item, level.ParentKey!)) ?? "");
        return item;
    }
}
