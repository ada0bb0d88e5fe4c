// Stand-in of the portal Web API, which the first commit does not hold: list, get, post, put and
// delete for any resource, kept as JSON objects in OrcaStore.
using System.Text.Json.Nodes;
using OrcaApi.Store;

namespace OrcaApi.Endpoints;

public static class ResourceEndpoints
{
    /// <summary>
    /// Mapped last: routes with literal segments (accounts/login, PortalLandings/active, ...)
    /// outrank these parameter routes.
    /// </summary>
    public static void MapResources(this IEndpointRouteBuilder api)
    {
        api.MapGet("{resource}", (string resource, HttpRequest request, OrcaStore store)
            => Page(request, Filter(request.Query, store.List(resource))));

        api.MapGet("{resource}/{id}", (string resource, string id, OrcaStore store)
            => store.Find(resource, id) is { } item ? Results.Ok(item) : NotFound());

        api.MapPost("{resource}", (string resource, JsonNode? body, OrcaStore store)
            => body is JsonObject model ? Results.Ok(store.Add(resource, model)) : Results.Text("The request body must be a JSON object.", statusCode: 400));

        api.MapPut("{resource}", (string resource, JsonNode? body, OrcaStore store)
            => body is not JsonObject model ? Results.Text("The request body must be a JSON object.", statusCode: 400)
               : store.Replace(resource, model) is { } item ? Results.Ok(item) : NotFound());

        api.MapDelete("{resource}/{id}", (string resource, string id, OrcaStore store)
            => store.Remove(resource, id) ? Results.Ok(true) : NotFound());
    }

    public static IResult NotFound() => Results.Text("The item was not found.", statusCode: 404);

    /// <summary>
    /// Keeps the items whose property named by each query key (other than pageNo/pageSize)
    /// equals its value, e.g. ?categoryId=... .
    /// </summary>
    public static IEnumerable<JsonObject> Filter(IQueryCollection query, IEnumerable<JsonObject> items)
    {
        foreach (var (key, value) in query)
        {
            if (key.Equals("pageNo", StringComparison.OrdinalIgnoreCase) || key.Equals("pageSize", StringComparison.OrdinalIgnoreCase))
                continue;
            items = items.Where(x => string.Equals(OrcaStore.Text(OrcaStore.Get(x, key)), value.ToString(), StringComparison.OrdinalIgnoreCase));
        }
        return items;
    }

    /// <summary>
    /// Without pageNo the whole list; with it, that page (1-based) and its count of pages in the
    /// "totalPages" header.
    /// </summary>
    public static IResult Page<T>(HttpRequest request, IEnumerable<T> items)
    {
        var list = items.ToList();
        if (!int.TryParse(request.Query["pageNo"], out var pageNo))
            return Results.Ok(list);
        if (!int.TryParse(request.Query["pageSize"], out var pageSize) || pageSize < 1)
            pageSize = Math.Max(list.Count, 1);
        pageNo = Math.Max(pageNo, 1);
        // In long: callers ask for a page size of int.MaxValue to get everything in one page.
        request.HttpContext.Response.Headers["totalPages"] = ((list.Count + (long)pageSize - 1) / pageSize).ToString();
        return Results.Ok(list.Skip((int)Math.Min(int.MaxValue, (long)(pageNo - 1) * pageSize)).Take(pageSize).ToList());
    }
}
