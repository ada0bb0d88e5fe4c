// Stand-in of the portal Web API, which the first commit does not hold: its in-memory store.
using System.Collections.Concurrent;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace OrcaApi.Store;

/// <summary>
/// Every resource is a list of JSON objects keyed by their "id" property, so a new resource needs
/// no model type. Resource names are case-insensitive, as the client spells some with capitals.
/// </summary>
public class OrcaStore
{
    private readonly ConcurrentDictionary<string, List<JsonObject>> resources = new(StringComparer.OrdinalIgnoreCase);

    private List<JsonObject> Items(string resource) => resources.GetOrAdd(resource, _ => new List<JsonObject>());

    public IReadOnlyList<JsonObject> List(string resource)
    {
        var items = Items(resource);
        lock (items) return items.Select(Copy).ToList();
    }

    public JsonObject? Find(string resource, string id)
    {
        var items = Items(resource);
        lock (items) return items.FirstOrDefault(x => SameId(x, id)) is { } item ? Copy(item) : null;
    }

    /// <summary>
    /// Stores a copy and gives it a new id when it carries none (missing, empty or the empty Guid).
    /// </summary>
    public JsonObject Add(string resource, JsonObject model)
    {
        var item = Copy(model);
        var id = IdOf(item);
        if (string.IsNullOrEmpty(id) || id == Guid.Empty.ToString())
            item["id"] = Guid.NewGuid().ToString();
        var items = Items(resource);
        lock (items) items.Add(item);
        return Copy(item);
    }

    /// <summary>
    /// Replaces the stored item with the same id; null when there is none.
    /// </summary>
    public JsonObject? Replace(string resource, JsonObject model)
    {
        var id = IdOf(model);
        var items = Items(resource);
        lock (items)
        {
            var index = items.FindIndex(x => SameId(x, id));
            if (id is null || index < 0) return null;
            items[index] = Copy(model);
            return Copy(model);
        }
    }

    /// <summary>
    /// Changes the stored item in place; null when there is none.
    /// </summary>
    public JsonObject? Update(string resource, string id, Action<JsonObject> change)
    {
        var items = Items(resource);
        lock (items)
        {
            var item = items.FirstOrDefault(x => SameId(x, id));
            if (item is null) return null;
            change(item);
            return Copy(item);
        }
    }

    public bool Remove(string resource, string id)
    {
        var items = Items(resource);
        lock (items) return items.RemoveAll(x => SameId(x, id)) > 0;
    }

    public static string? IdOf(JsonObject item) => Text(Get(item, "id"));

    /// <summary>
    /// Reads a property whatever the casing it was stored with.
    /// </summary>
    public static JsonNode? Get(JsonObject item, string name)
        => item.FirstOrDefault(p => string.Equals(p.Key, name, StringComparison.OrdinalIgnoreCase)).Value;

    /// <summary>
    /// A value as query strings and route values spell it: strings bare, anything else as JSON.
    /// </summary>
    public static string? Text(JsonNode? node)
        => node is null ? null
            : node.GetValueKind() == JsonValueKind.String ? node.GetValue<string>()
            : node.ToJsonString();

    private static bool SameId(JsonObject item, string? id)
        => id is not null && string.Equals(IdOf(item), id, StringComparison.OrdinalIgnoreCase);

    private static JsonObject Copy(JsonObject item) => (JsonObject)item.DeepClone();
}
