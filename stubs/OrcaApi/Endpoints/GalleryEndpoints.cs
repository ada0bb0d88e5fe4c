// Stand-in of the portal Web API, which the first commit does not hold: the photo and video
// galleries, the file manager and the document manager, and the uploaded files they carry. A file
// picked in the client arrives as base64 in its attachment's Data; it is kept in memory and the
// attachment is answered with the address it is served back from.
using System.Globalization;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.StaticFiles;
using ObraZo.Orca.Helpers.Enum.General;
using OrcaApi.Store;

namespace OrcaApi.Endpoints;

public static class GalleryEndpoints
{
    private const string Files = "attachmentfiles";

    /// <summary>
    /// A resource, the attachment properties its items carry (single and lists), and whether
    /// its items are filed under a category.
    /// </summary>
    private sealed record Resource(string Name, string[] Attachments, string[] AttachmentLists, bool HasCategory);

    private static readonly Resource[] Resources =
    {
        new("photogalleries", new[] { "coverAttachment" }, new[] { "photoAttachments" }, true),
        new("videoGalleries", new[] { "coverAttachment", "fileAttachment" }, Array.Empty<string>(), true),
        new("filemanagers", new[] { "fileAttachment" }, Array.Empty<string>(), true),
        new("documentmanagers", new[] { "fileAttachment" }, Array.Empty<string>(), false),
    };

    public static void MapGallery(this IEndpointRouteBuilder api)
    {
        api.MapGet("attachments/{name}", (string name, OrcaStore store) =>
        {
            var file = store.Find(Files, Path.GetFileNameWithoutExtension(name));
            if (file is null)
                return ResourceEndpoints.NotFound();
            if (!new FileExtensionContentTypeProvider().TryGetContentType(name, out var contentType))
                contentType = "application/octet-stream";
            return Results.File(Convert.FromBase64String(OrcaStore.Text(OrcaStore.Get(file, "data"))!), contentType);
        });

        foreach (var resource in Resources)
        {
            api.MapGet(resource.Name + "/{id:guid}", (string id, OrcaStore store) =>
                store.Find(resource.Name, id) is { } item ? Results.Ok(Answer(resource, Viewed(resource, item, store), store)) : ResourceEndpoints.NotFound());

            api.MapPost(resource.Name, (JsonNode? body, HttpRequest request, AccountStore accounts, OrcaStore store) =>
                AccountEndpoints.SignedIn(request, accounts, _ => Save(resource, body, null, request, store)));

            api.MapPut(resource.Name, (JsonNode? body, HttpRequest request, AccountStore accounts, OrcaStore store) =>
                AccountEndpoints.SignedIn(request, accounts, _ =>
                    body is JsonObject model && store.Find(resource.Name, OrcaStore.IdOf(model) ?? "") is { } stored
                        ? Save(resource, body, stored, request, store)
                        : ResourceEndpoints.NotFound()));

            api.MapDelete(resource.Name + "/{id}", (string id, HttpRequest request, AccountStore accounts, OrcaStore store) =>
                AccountEndpoints.SignedIn(request, accounts, _ => store.Remove(resource.Name, id) ? Results.Ok(true) : ResourceEndpoints.NotFound()));

            api.MapGet(resource.Name + "/indexid/{indexId:long}", (long indexId, OrcaStore store) =>
                store.List(resource.Name).FirstOrDefault(x => Number(x, "indexId") == indexId) is { } item
                    ? Results.Ok(Answer(resource, Viewed(resource, item, store), store)) : ResourceEndpoints.NotFound());
        }

        api.MapGet("photogalleries", (HttpRequest request, OrcaStore store) => List(Resources[0], request, store, ResourceEndpoints.Filter(request.Query, store.List("photogalleries"))));

        api.MapGet("videoGalleries", (HttpRequest request, OrcaStore store) => List(Resources[1], request, store, ResourceEndpoints.Filter(request.Query, store.List("videoGalleries"))));

        // An empty CategoryId (or the "all" entry's empty Guid) and an empty Title filter nothing;
        // the title is searched as a part.
        api.MapGet("filemanagers", (string? categoryId, string? title, HttpRequest request, OrcaStore store) =>
            List(Resources[2], request, store, store.List("filemanagers")
                .Where(x => string.IsNullOrEmpty(categoryId) || categoryId == Guid.Empty.ToString() || SameText(x, "categoryId", categoryId))
                .Where(x => Contains(x, "title", title))));

        api.MapGet("documentmanagers", (int? partType, string? expression, HttpRequest request, OrcaStore store) =>
            List(Resources[3], request, store, store.List("documentmanagers")
                .Where(x => partType is null || Number(x, "partType") == partType)
                .Where(x => Contains(x, "title", expression) || Contains(x, "description", expression))));
    }

    /// <summary>
    /// Keeps each attachment the client sent as changed: a new file is stored and replaced by its
    /// address, a deleted one is dropped. Public so other areas' endpoints can store their files
    /// the same way.
    /// </summary>
    public static JsonNode? SaveAttachment(JsonNode? sent, HttpRequest request, OrcaStore store)
    {
        if (sent is not JsonObject attachment)
            return null;
        var status = (int)(Number(attachment, "status") ?? 0);
        var data = OrcaStore.Text(OrcaStore.Get(attachment, "data"));
        if (status == (int)AttachmentStatusEnum.Deleted || string.IsNullOrEmpty(data))
            return null;
        var saved = (JsonObject)attachment.DeepClone();
        if (status is (int)AttachmentStatusEnum.New or (int)AttachmentStatusEnum.Replaced)
        {
            var extension = OrcaStore.Text(OrcaStore.Get(attachment, "extension"))?.TrimStart('.').ToLowerInvariant() ?? "";
            var id = Guid.NewGuid().ToString();
            try
            {
                store.Add(Files, new JsonObject { ["id"] = id, ["data"] = Convert.ToBase64String(Convert.FromBase64String(data)) });
            }
            catch (FormatException)
            {
                throw new BadHttpRequestException("An attached file could not be read.");
            }
            saved["id"] = id;
            saved["data"] = $"{request.Scheme}://{request.Host}/api/attachments/{id}.{extension}";
            saved["extension"] = extension;
        }
        saved["status"] = (int)AttachmentStatusEnum.Unchanged;
        return saved;
    }

    /// <summary>
    /// A list of attachments as the forms send it: null leaves the stored list as it is;
    /// otherwise the deleted ones leave it and the new ones join it.
    /// </summary>
    public static JsonArray? SaveAttachmentList(JsonNode? sent, JsonNode? stored, HttpRequest request, OrcaStore store)
    {
        if (sent is not JsonArray items)
            return stored?.DeepClone() as JsonArray;
        var result = stored?.DeepClone() as JsonArray ?? new JsonArray();
        foreach (var item in items.OfType<JsonObject>())
        {
            var id = OrcaStore.IdOf(item);
            var status = (int)(Number(item, "status") ?? 0);
            if (status is (int)AttachmentStatusEnum.Deleted or (int)AttachmentStatusEnum.Replaced)
                foreach (var old in result.OfType<JsonObject>().Where(x => OrcaStore.IdOf(x) == id).ToList())
                    result.Remove(old);
            if (status != (int)AttachmentStatusEnum.Deleted && !result.OfType<JsonObject>().Any(x => OrcaStore.IdOf(x) == id) && SaveAttachment(item, request, store) is { } saved)
                result.Add(saved);
        }
        return result;
    }

    private static IResult Save(Resource resource, JsonNode? body, JsonObject? stored, HttpRequest request, OrcaStore store)
    {
        if (body is not JsonObject model)
            return Results.Text("The request body must be a JSON object.", statusCode: 400);
        if (string.IsNullOrWhiteSpace(OrcaStore.Text(OrcaStore.Get(model, "title"))))
            return Results.Text("The title is required.", statusCode: 400);
        if (resource.HasCategory && store.Find("categories", OrcaStore.Text(OrcaStore.Get(model, "categoryId")) ?? "") is null)
            return Results.Text("Please choose a category.", statusCode: 400);

        var item = (JsonObject)model.DeepClone();
        item.Remove("category");
        foreach (var name in resource.Attachments)
            item[name] = SaveAttachment(OrcaStore.Get(model, name), request, store);
        foreach (var name in resource.AttachmentLists)
            item[name] = SaveAttachmentList(OrcaStore.Get(model, name), stored is null ? null : OrcaStore.Get(stored, name), request, store);

        // What the server keeps for itself stays as it was stored.
        if (stored is null)
        {
            item["indexId"] = store.List(resource.Name).Select(x => Number(x, "indexId") ?? 0).DefaultIfEmpty(0).Max() + 1;
            item["createDatePersian"] = PersianDate(DateTime.Now);
            item["viewCount"] = 0;
            return Results.Ok(Answer(resource, store.Add(resource.Name, item), store));
        }
        foreach (var name in new[] { "indexId", "createDatePersian", "viewCount" })
            item[name] = OrcaStore.Get(stored, name)?.DeepClone();
        return store.Replace(resource.Name, item) is { } replaced ? Results.Ok(Answer(resource, replaced, store)) : ResourceEndpoints.NotFound();
    }

    private static IResult List(Resource resource, HttpRequest request, OrcaStore store, IEnumerable<JsonObject> items)
        => ResourceEndpoints.Page(request, items.Select(x => Answer(resource, x, store)));

    /// <summary>
    /// The item with its category as it is now, as the lists and forms show the category's title.
    /// </summary>
    private static JsonObject Answer(Resource resource, JsonObject item, OrcaStore store)
    {
        if (resource.HasCategory)
            item["category"] = store.Find("categories", OrcaStore.Text(OrcaStore.Get(item, "categoryId")) ?? "");
        return item;
    }

    /// <summary>
    /// A video counts one view each time it is opened.
    /// </summary>
    private static JsonObject Viewed(Resource resource, JsonObject item, OrcaStore store)
        => resource.Name == "videoGalleries"
            ? store.Update(resource.Name, OrcaStore.IdOf(item)!, x => x["viewCount"] = (Number(x, "viewCount") ?? 0) + 1) ?? item
            : item;

    private static long? Number(JsonObject item, string name)
        => long.TryParse(OrcaStore.Text(OrcaStore.Get(item, name)), out var value) ? value : null;

    private static bool SameText(JsonObject item, string name, string value)
        => string.Equals(OrcaStore.Text(OrcaStore.Get(item, name)), value, StringComparison.OrdinalIgnoreCase);

    private static bool Contains(JsonObject item, string name, string? part)
        => string.IsNullOrEmpty(part) || (OrcaStore.Text(OrcaStore.Get(item, name)) ?? "").Contains(part, StringComparison.OrdinalIgnoreCase);

    private static string PersianDate(DateTime date)
    {
        var calendar = new PersianCalendar();
        return $"{calendar.GetYear(date):0000}/{calendar.GetMonth(date):00}/{calendar.GetDayOfMonth(date):00}";
    }
}
