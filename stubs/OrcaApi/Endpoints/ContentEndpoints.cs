// Stand-in of the portal Web API, which the first commit does not hold: categories, contents,
// FAQs, languages, slide shows, portal links and landing parts. Items are answered with the
// related items the pages show (a category's parent and language, a content's or FAQ's category);
// those are read fresh on each answer, not stored. Guests see active items only.
using System.Globalization;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.StaticFiles;
using ObraZo.Orca.Helpers.Enum.General;
using OrcaApi.Store;

namespace OrcaApi.Endpoints;

/// <summary>
/// Registers routes over the shared OrcaStore for categories, contents, FAQs, languages, slide
/// shows, portal links and landing parts, and seeds one language when the routes are mapped. Most
/// list reads go through Visible: items without isActive true are dropped unless the caller's token
/// carries a role other than MemberRole, the rest are ordered by viewingPriority or else priority,
/// and WithRelations sets parent, language or category on each object it returns. Writes need a
/// sign-in through AccountEndpoints.SignedIn. Save removes relation keys and resolves attachments
/// through GalleryEndpoints before adding or replacing. For a new category or content it gives
/// indexId as the highest stored indexId plus one, so stored 3 and 7 give 8, and a stored item
/// keeps its indexId, viewCount and createDatePersian. A category that any category, content or FAQ
/// still points at is refused deletion with a 400, and reading a content by index id adds one to
/// its viewCount.
/// </summary>
public static class ContentEndpoints
{
    private static readonly string[] Resources = { "categories", "contents", "faqs", "languages", "slideshows", "portallink", "PortalLandings" };

    private static readonly string[] Related = { "parent", "language", "category" };

    private static readonly string[] Attachments = { "photoAttachment", "logoAttachment", "coverAttachment", "mediaAttachment" };

    private static readonly string[] AttachmentLists = { "photoAttachments", "fileAttachments" };

    public static void MapContent(this IEndpointRouteBuilder api)
    {
        // The portal's default language, under the id that the client's appsettings.json names
        // (GeneralSettings.DefaultLanguageId), as a deployment's settings would. A category saved
        // without a language is answered in it.
        api.ServiceProvider.GetRequiredService<OrcaStore>().Add("languages", new JsonObject
        {
            ["id"] = "c3f2e5d4-7d80-4b92-acb3-2d4e5f607182",
            ["name"] = "English",
            ["nativeName"] = "English",
            ["iSO6391Code"] = "en",
            ["cultureCode"] = 1033,
            ["languageCultureName"] = "en-US",
            ["isRTL"] = false,
        });

        // The API keeps a thumbnail beside each photo (name_thumb.ext); the stand-in answers the
        // photo itself.
        api.MapGet("attachments/{id}_thumb.{extension}", (string id, string extension, OrcaStore store) =>
            store.Find("attachmentfiles", id) is not { } file ? ResourceEndpoints.NotFound()
            : Results.File(Convert.FromBase64String(Text(file, "data")!),
                new FileExtensionContentTypeProvider().TryGetContentType("file." + extension, out var type) ? type : "application/octet-stream"));

        // Categories: the roots of a part type, a category's children, one by id or index id.
        api.MapGet("categories", (HttpRequest request, AccountStore accounts, OrcaStore store) =>
            ResourceEndpoints.Page(request, Visible(request, accounts, store, "categories")
                .Where(x => IsEmpty(Text(x, "parentID")) && (request.Query["parttype"].ToString() is var type && (type == "" || Text(x, "partType") == type)))));

        api.MapGet("categories/{id:guid}", (Guid id, OrcaStore store) => Answer(store, "categories", store.Find("categories", id.ToString())));

        api.MapGet("categories/IndexId/{indexId:long}", (long indexId, OrcaStore store) =>
            Answer(store, "categories", store.List("categories").FirstOrDefault(x => Text(x, "indexId") == indexId.ToString())));

        api.MapGet("categories/{id:guid}/sub-categories", (Guid id, HttpRequest request, AccountStore accounts, OrcaStore store) =>
            ResourceEndpoints.Page(request, Visible(request, accounts, store, "categories").Where(x => SameId(Text(x, "parentID"), id))));

        api.MapGet("categories/{id:guid}/sub-categories/{itemPartType}", (Guid id, string itemPartType, HttpRequest request, AccountStore accounts, OrcaStore store) =>
            !Enum.TryParse<CategoryItemPartTypeEnum>(itemPartType, true, out var type) ? Results.Text("Unknown item part type.", statusCode: 400)
            : Results.Ok(Visible(request, accounts, store, "categories").Where(x => SameId(Text(x, "parentID"), id) && Text(x, "itemPartType") == ((int)type).ToString()).ToList()));

        // Contents of one part type, optionally of one category and matching a search.
        api.MapGet("contents/{partType:int}", (int partType, HttpRequest request, AccountStore accounts, OrcaStore store) =>
        {
            var items = Visible(request, accounts, store, "contents").Where(x => Text(x, "partType") == partType.ToString() && InCategory(x, request.Query["CategoryId"]));
            var expression = request.Query["Expression"].ToString();
            if (expression != "")
            {
                var fields = request.Query["Filter"].ToString() switch
                {
                    "1" => new[] { "title" },
                    "2" => new[] { "summary" },
                    "3" => new[] { "body" },
                    "4" => new[] { "tags" },
                    _ => new[] { "title", "summary", "body", "tags" },
                };
                items = items.Where(x => fields.Any(f => Text(x, f)?.Contains(expression, StringComparison.OrdinalIgnoreCase) == true));
            }
            if (request.Query["retriveAttachment"] == "false")
                items = items.Select(WithoutAttachments);
            return ResourceEndpoints.Page(request, items);
        });

        api.MapGet("contents/{id:guid}", (Guid id, OrcaStore store) => Answer(store, "contents", store.Find("contents", id.ToString())));

        // A public detail page asks by index id, so this is where a view is counted.
        api.MapGet("contents/IndexId/{indexId:long}", (long indexId, OrcaStore store) =>
            store.List("contents").FirstOrDefault(x => Text(x, "indexId") == indexId.ToString()) is not { } found ? ResourceEndpoints.NotFound()
            : Answer(store, "contents", store.Update("contents", OrcaStore.IdOf(found)!, x => x["viewCount"] = (int.TryParse(Text(x, "viewCount"), out var n) ? n : 0) + 1)));

        api.MapGet("faqs", (HttpRequest request, AccountStore accounts, OrcaStore store) => ResourceEndpoints.Page(request, Visible(request, accounts, store, "faqs")));

        api.MapGet("faqs/{id:guid}", (Guid id, OrcaStore store) => Answer(store, "faqs", store.Find("faqs", id.ToString())));

        foreach (var resource in new[] { "slideshows", "portallink" })
            api.MapGet(resource, (HttpRequest request, AccountStore accounts, OrcaStore store) =>
                ResourceEndpoints.Page(request, ResourceEndpoints.Filter(request.Query, Visible(request, accounts, store, resource))));

        foreach (var resource in Resources)
        {
            api.MapPost(resource, (JsonNode? body, HttpRequest request, AccountStore accounts, OrcaStore store) =>
                AccountEndpoints.SignedIn(request, accounts, _ => Save(resource, body, null, request, store)));

            api.MapPut(resource, (JsonNode? body, HttpRequest request, AccountStore accounts, OrcaStore store) =>
                AccountEndpoints.SignedIn(request, accounts, _ =>
                    body is JsonObject model && store.Find(resource, OrcaStore.IdOf(model) ?? "") is { } stored
                        ? Save(resource, body, stored, request, store) : ResourceEndpoints.NotFound()));

            api.MapDelete(resource + "/{id}", (string id, HttpRequest request, AccountStore accounts, OrcaStore store) =>
                AccountEndpoints.SignedIn(request, accounts, _ =>
                    resource == "categories" && InUse(id, store) ? Results.Text("This category still has sub-categories or items; delete them first.", statusCode: 400)
                    : store.Remove(resource, id) ? Results.Ok(true) : ResourceEndpoints.NotFound()));
        }
    }

    private static IResult Save(string resource, JsonNode? body, JsonObject? stored, HttpRequest request, OrcaStore store)
    {
        if (body is not JsonObject model)
            return Results.Text("The request body must be a JSON object.", statusCode: 400);
        if (resource is "contents" or "faqs" && (!Guid.TryParse(Text(model, "categoryId"), out var categoryId) || categoryId == Guid.Empty))
            return Results.Text("Choose a category.", statusCode: 400);

        foreach (var key in model.Select(p => p.Key).Where(k => Related.Contains(k, StringComparer.OrdinalIgnoreCase)).ToList())
            model.Remove(key);
        foreach (var name in Attachments.Where(n => model.ContainsKey(n)))
            model[name] = GalleryEndpoints.SaveAttachment(model[name], request, store);
        foreach (var name in AttachmentLists.Where(n => model.ContainsKey(n)))
            model[name] = GalleryEndpoints.SaveAttachmentList(model[name], stored is null ? null : OrcaStore.Get(stored, name), request, store);

        if (resource is "categories" or "contents")
        {
            if (stored is null)
                model["indexId"] = store.List(resource).Select(x => long.TryParse(Text(x, "indexId"), out var n) ? n : 0).DefaultIfEmpty().Max() + 1;
            else
                model["indexId"] = OrcaStore.Get(stored, "indexId")?.DeepClone();
        }
        if (resource == "contents")
        {
            model["createDatePersian"] = stored is null ? PersianToday() : Text(stored, "createDatePersian");
            model["viewCount"] = stored is null ? 0 : OrcaStore.Get(stored, "viewCount")?.DeepClone();
        }

        return Answer(store, resource, stored is null ? store.Add(resource, model) : store.Replace(resource, model));
    }

    private static IResult Answer(OrcaStore store, string resource, JsonObject? item)
        => item is null ? ResourceEndpoints.NotFound() : Results.Ok(WithRelations(store, resource, item));

    /// <summary>
    /// Adds the related items the pages show: a category's parent and language, a content's or an
    /// FAQ's category (with its own relations).
    /// </summary>
    private static JsonObject WithRelations(OrcaStore store, string resource, JsonObject item)
    {
        if (resource == "categories")
        {
            item["parent"] = Text(item, "parentID") is { } parentId && store.Find("categories", parentId) is { } parent ? WithRelations(store, resource, parent) : null;
            item["language"] = store.Find("languages", Text(item, "languageId") ?? "") ?? store.List("languages").FirstOrDefault();
        }
        else if (resource is "contents" or "faqs")
        {
            item["category"] = Text(item, "categoryId") is { } categoryId && store.Find("categories", categoryId) is { } category ? WithRelations(store, "categories", category) : null;
        }
        return item;
    }

    /// <summary>
    /// Guests and members see active items only, ordered for showing; managers see every item.
    /// </summary>
    private static IEnumerable<JsonObject> Visible(HttpRequest request, AccountStore accounts, OrcaStore store, string resource)
    {
        var manager = StandInToken.Read(request, accounts)?.Roles.Any(r => r != "MemberRole") == true;
        return store.List(resource)
            .Where(x => manager || OrcaStore.Get(x, "isActive")?.ToJsonString() == "true")
            .OrderBy(x => int.TryParse(Text(x, "viewingPriority") ?? Text(x, "priority"), out var n) ? n : 0)
            .Select(x => WithRelations(store, resource, x));
    }

    private static bool InCategory(JsonObject item, string? categoryId)
        => !Guid.TryParse(categoryId, out var id) || id == Guid.Empty || SameId(Text(item, "categoryId"), id);

    private static bool InUse(string categoryId, OrcaStore store)
        => store.List("categories").Any(x => Text(x, "parentID") == categoryId)
           || store.List("contents").Concat(store.List("faqs")).Any(x => Text(x, "categoryId") == categoryId);

    private static JsonObject WithoutAttachments(JsonObject item)
    {
        foreach (var key in new[] { "coverAttachment", "mediaAttachment", "photoAttachments", "fileAttachments" })
            item[key] = null;
        return item;
    }

    private static string PersianToday()
    {
        var calendar = new PersianCalendar();
        var today = DateTime.Today;
        return $"{calendar.GetYear(today):0000}/{calendar.GetMonth(today):00}/{calendar.GetDayOfMonth(today):00}";
    }

    private static string? Text(JsonObject item, string name) => OrcaStore.Text(OrcaStore.Get(item, name));

    private static bool IsEmpty(string? id) => string.IsNullOrEmpty(id) || id == Guid.Empty.ToString();

    private static bool SameId(string? text, Guid id) => Guid.TryParse(text, out var other) && other == id;
}
