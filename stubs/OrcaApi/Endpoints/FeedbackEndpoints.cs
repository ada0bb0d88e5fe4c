// Stand-in of the portal Web API, which the first commit does not hold: visitors' feedback
// (comments, likes, ratings, guest messages, bookmarks), the notifications these raise, the
// message templates and the security settings (blocked words and IP ranges), and the health check.
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.Helpers.Enum.General;
using ObraZo.Orca.ViewModels.Common.EmailMessage;
using ObraZo.Orca.ViewModels.Common.SMSTemplate;
using ObraZo.Orca.ViewModels.Configuration.BlockedWord;
using ObraZo.Orca.ViewModels.General.FreeComment;
using ObraZo.Orca.ViewModels.General.GuestMessage;
using ObraZo.Orca.ViewModels.Security.BlockIP;
using OrcaApi.Store;

namespace OrcaApi.Endpoints;

public static class FeedbackEndpoints
{
    private const string Comments = "freecomments";
    private const string Likes = "freeLikes";
    private const string Ratings = "freeRatings";
    private const string GuestMessages = "guestmessages";
    private const string Bookmarks = "bookmarks";
    private const string Notifications = "usernotifications";

    public static void MapFeedback(this IEndpointRouteBuilder api)
    {
        MapComments(api);
        MapLikesAndRatings(api);
        MapGuestMessages(api);
        MapBookmarks(api);

        MapAdminWrites<EmailLayoutViewModel>(api, "emaillayouts");
        MapAdminWrites<EmailTemplateViewModel>(api, "emailtemplates");
        MapAdminWrites<SMSTemplateViewModel>(api, "smstemplates");
        MapAdminWrites<BlockedWordViewModel>(api, "blockedWords");
        // A new block is in force until an edit says otherwise; the form has no switch for it.
        MapAdminWrites<BlockIPViewModel>(api, "blockIPs", model => model["isActive"] = true);

        // The health check reads the news categories through every layer down to the store.
        api.MapGet("health-check/TestL3/news-category", (OrcaStore store) =>
            Results.Ok(store.List("categories").Where(x => Is(x, "partType", (int)CategoryPartTypeEnum.News)).ToList()));
    }

    #region Comments

    private static void MapComments(IEndpointRouteBuilder api)
    {
        // Visitors see the confirmed comments of one item, each with its replies.
        api.MapGet(Comments, (HttpRequest request, OrcaStore store) =>
            ResourceEndpoints.Page(request, TopLevelComments(store)
                .Where(x => Is(x, "partType", request.Query["PartType"]) && Is(x, "sourceID", request.Query["SourceId"])
                            && Is(x, "confirmStatus", (int)FreeCommentConfirmStatus.Confirm))
                .Select(x => WithReplies(x, store))));

        // Moderation list: a part type or status of 0 means any.
        api.MapGet(Comments + "/confirmation", (HttpRequest request, AccountStore accounts, OrcaStore store) =>
            AccountEndpoints.SignedIn(request, accounts, _ => ResourceEndpoints.Page(request, TopLevelComments(store)
                .Where(x => AnyOr(x, "partType", request.Query["PartType"]) && AnyOr(x, "confirmStatus", request.Query["Status"]))
                .Reverse()
                .Select(x => WithReplies(x, store)))));

        api.MapGet(Comments + "/{id}", (string id, OrcaStore store) =>
            store.Find(Comments, id) is { } item ? Results.Ok(WithReplies(item, store)) : ResourceEndpoints.NotFound());

        api.MapPost(Comments, (JsonNode? body, HttpRequest request, AccountStore accounts, OrcaStore store) =>
        {
            if (body is not JsonObject model)
                return BadBody();
            if (Invalid<FreeCommentViewModel>(model) is { } invalid)
                return invalid;
            if (BlockedWords(store, model, "comment") is { } blocked)
                return blocked;
            model.Remove("replies");
            model["parentID"] = null;
            model["confirmStatus"] = (int)FreeCommentConfirmStatus.WaitToConfrim;
            // Kept so the writer, when signed in, hears how the comment fared.
            model["userId"] = StandInToken.Read(request, accounts)?.Id.ToString();
            Stamp(model, "create");
            var saved = store.Add(Comments, model);
            Notify(store, accounts.InRole("FreeCommentRole"), "A comment awaits confirmation",
                $"{OrcaStore.Text(OrcaStore.Get(saved, "personalName"))}: {OrcaStore.Text(OrcaStore.Get(saved, "comment"))}");
            return Results.Ok(saved);
        });

        // A reply is stored as a confirmed comment under its parent; the answer is the parent with
        // its replies, which the moderation form then shows.
        api.MapPost(Comments + "/reply", (JsonNode? body, HttpRequest request, AccountStore accounts, OrcaStore store) =>
            AccountEndpoints.SignedIn(request, accounts, account =>
            {
                if (body is not JsonObject model)
                    return BadBody();
                if (Invalid<FreeCommentViewModel>(model) is { } invalid)
                    return invalid;
                if (store.Find(Comments, OrcaStore.Text(OrcaStore.Get(model, "parentID")) ?? "") is not { } parent)
                    return ResourceEndpoints.NotFound();
                model.Remove("replies");
                model["confirmStatus"] = (int)FreeCommentConfirmStatus.Confirm;
                model["personalName"] ??= $"{account.FirstName} {account.LastName}";
                model["userId"] = account.Id.ToString();
                Stamp(model, "create");
                store.Add(Comments, model);
                NotifyWriter(store, parent, "Your comment was answered", OrcaStore.Text(OrcaStore.Get(model, "comment")));
                return Results.Ok(WithReplies(parent, store));
            }));

        api.MapPut(Comments, (JsonNode? body, HttpRequest request, AccountStore accounts, OrcaStore store) =>
            AccountEndpoints.SignedIn(request, accounts, _ =>
            {
                if (body is not JsonObject model)
                    return BadBody();
                if (Invalid<FreeCommentViewModel>(model) is { } invalid)
                    return invalid;
                var saved = store.Update(Comments, OrcaStore.IdOf(model) ?? "", x => x["comment"] = OrcaStore.Text(OrcaStore.Get(model, "comment")));
                if (saved is null)
                    return ResourceEndpoints.NotFound();
                var parentId = OrcaStore.Text(OrcaStore.Get(saved, "parentID"));
                return Results.Ok(WithReplies(parentId is null ? saved : store.Find(Comments, parentId) ?? saved, store));
            }));

        api.MapPost(Comments + "/confirm", (Confirmation confirmation, HttpRequest request, AccountStore accounts, OrcaStore store) =>
            AccountEndpoints.SignedIn(request, accounts, _ =>
            {
                var status = confirmation.IsConfirmed ? FreeCommentConfirmStatus.Confirm : FreeCommentConfirmStatus.UnConfirm;
                if (store.Update(Comments, confirmation.Id.ToString(), x => x["confirmStatus"] = (int)status) is not { } comment)
                    return ResourceEndpoints.NotFound();
                NotifyWriter(store, comment, confirmation.IsConfirmed ? "Your comment was confirmed" : "Your comment was not confirmed",
                    OrcaStore.Text(OrcaStore.Get(comment, "comment")));
                return Results.Ok(new ResponseStatusDto { Status = true });
            }));

        // A comment goes with its replies.
        api.MapDelete(Comments + "/{id}", (string id, HttpRequest request, AccountStore accounts, OrcaStore store) =>
            AccountEndpoints.SignedIn(request, accounts, _ =>
            {
                foreach (var reply in Replies(id, store))
                    store.Remove(Comments, OrcaStore.IdOf(reply)!);
                return store.Remove(Comments, id) ? Results.Ok(true) : ResourceEndpoints.NotFound();
            }));
    }

    private static IEnumerable<JsonObject> TopLevelComments(OrcaStore store)
        => store.List(Comments).Where(x => OrcaStore.Get(x, "parentID") is null);

    private static IEnumerable<JsonObject> Replies(string id, OrcaStore store)
        => store.List(Comments).Where(x => string.Equals(OrcaStore.Text(OrcaStore.Get(x, "parentID")), id, StringComparison.OrdinalIgnoreCase));

    private static JsonObject WithReplies(JsonObject comment, OrcaStore store)
    {
        comment["replies"] = new JsonArray(Replies(OrcaStore.IdOf(comment)!, store).Select(x => (JsonNode?)x).ToArray());
        return comment;
    }

    private static void NotifyWriter(OrcaStore store, JsonObject comment, string title, string? message)
    {
        if (Guid.TryParse(OrcaStore.Text(OrcaStore.Get(comment, "userId")), out var userId))
            Notify(store, new[] { userId }, title, message);
    }

    #endregion

    #region Likes and ratings

    private static void MapLikesAndRatings(IEndpointRouteBuilder api)
    {
        // Every like of the item is counted; Data is the caller's own like, if any.
        api.MapGet(Likes + "/subject/{sourceId}", (string sourceId, HttpRequest request, AccountStore accounts, OrcaStore store) =>
        {
            var likes = store.List(Likes).Where(x => Is(x, "sourceID", sourceId)).ToList();
            return Results.Ok(new JsonObject
            {
                ["totalRecord"] = likes.Count,
                ["data"] = likes.FirstOrDefault(x => Is(x, "owner", Owner(request, accounts))),
            });
        });

        api.MapPost(Likes, (JsonNode? body, HttpRequest request, AccountStore accounts, OrcaStore store) =>
        {
            if (body is not JsonObject model)
                return BadBody();
            var owner = Owner(request, accounts);
            if (store.List(Likes).FirstOrDefault(x => Is(x, "sourceID", OrcaStore.Text(OrcaStore.Get(model, "sourceID"))) && Is(x, "owner", owner)) is { } existing)
                return Results.Ok(existing);
            model["owner"] = owner;
            return Results.Ok(store.Add(Likes, model));
        });

        api.MapDelete(Likes + "/{id}", (string id, HttpRequest request, AccountStore accounts, OrcaStore store) =>
            store.Find(Likes, id) is { } like && Is(like, "owner", Owner(request, accounts)) && store.Remove(Likes, id)
                ? Results.Ok(true) : ResourceEndpoints.NotFound());

        // The item's rating count and average, and the caller's own rating, if any.
        api.MapGet(Ratings, (HttpRequest request, AccountStore accounts, OrcaStore store) =>
        {
            var ratings = store.List(Ratings)
                .Where(x => Is(x, "partType", request.Query["PartType"]) && Is(x, "sourceID", request.Query["SourceId"])).ToList();
            var rates = ratings.Select(x => OrcaStore.Get(x, "rate")?.GetValue<double>() ?? 0).ToList();
            return Results.Ok(new JsonObject
            {
                ["data"] = ratings.FirstOrDefault(x => Is(x, "owner", Owner(request, accounts))),
                ["rateCount"] = rates.Count,
                ["rateAvr"] = rates.Count == 0 ? 0 : Math.Round(rates.Average(), 1),
            });
        });

        api.MapPost(Ratings, (JsonNode? body, HttpRequest request, AccountStore accounts, OrcaStore store) =>
        {
            if (body is not JsonObject model)
                return BadBody();
            model["owner"] = Owner(request, accounts);
            return Results.Ok(store.Add(Ratings, model));
        });

        // Only the caller's own rating changes, and only its rate.
        api.MapPut(Ratings, (JsonNode? body, HttpRequest request, AccountStore accounts, OrcaStore store) =>
        {
            if (body is not JsonObject model)
                return BadBody();
            var id = OrcaStore.IdOf(model) ?? "";
            return store.Find(Ratings, id) is { } rating && Is(rating, "owner", Owner(request, accounts))
                   && store.Update(Ratings, id, x => x["rate"] = OrcaStore.Get(model, "rate")?.DeepClone()) is { } saved
                ? Results.Ok(saved) : ResourceEndpoints.NotFound();
        });
    }

    /// <summary>
    /// Likes and ratings need no sign-in: a signed-in user is known by id, anyone else by address.
    /// </summary>
    private static string Owner(HttpRequest request, AccountStore accounts)
        => StandInToken.Read(request, accounts)?.Id.ToString() ?? "ip:" + request.HttpContext.Connection.RemoteIpAddress;

    #endregion

    #region Guest messages

    private static void MapGuestMessages(IEndpointRouteBuilder api)
    {
        api.MapGet(GuestMessages, (HttpRequest request, AccountStore accounts, OrcaStore store) =>
            AccountEndpoints.SignedIn(request, accounts, _ =>
                ResourceEndpoints.Page(request, store.List(GuestMessages).Reverse().Select(x => WithCategory(x, store)))));

        // What the contact page lists: the messages the portal confirmed and chose to show.
        api.MapGet(GuestMessages + "/showable", (HttpRequest request, OrcaStore store) =>
            ResourceEndpoints.Page(request, store.List(GuestMessages)
                .Where(x => Is(x, "isShowable", true) && Is(x, "isConfirmed", true))
                .Reverse().Select(x => WithCategory(x, store))));

        api.MapGet(GuestMessages + "/{id}", (string id, HttpRequest request, AccountStore accounts, OrcaStore store) =>
            AccountEndpoints.SignedIn(request, accounts, _ =>
                store.Find(GuestMessages, id) is { } item ? Results.Ok(WithCategory(item, store)) : ResourceEndpoints.NotFound()));

        api.MapPost(GuestMessages, (JsonNode? body, AccountStore accounts, OrcaStore store) =>
        {
            if (body is not JsonObject model)
                return BadBody();
            if (Invalid<GuestMessageViewModel>(model) is { } invalid)
                return invalid;
            if (store.Find("categories", OrcaStore.Text(OrcaStore.Get(model, "categoryId")) ?? "") is null)
                return Results.Text("Choose the subject of your message.", statusCode: 400);
            // Only the visitor's part is taken; the response is the portal's to write.
            var message = new JsonObject();
            foreach (var key in new[] { "categoryId", "messageSubject", "messageBody", "personalName", "mobileNo", "emailAddress" })
                message[key] = OrcaStore.Get(model, key)?.DeepClone();
            if (BlockedWords(store, message, "messageSubject", "messageBody") is { } blocked)
                return blocked;
            message["isShowable"] = false;
            message["isConfirmed"] = false;
            Stamp(message, "create");
            store.Add(GuestMessages, message);
            Notify(store, accounts.InRole("GuestMessageRole"), "A guest message arrived",
                $"{OrcaStore.Text(message["personalName"])}: {OrcaStore.Text(message["messageSubject"])}");
            return Results.Ok(new ResponseStatusDto { Status = true, Message = "Your message was sent." });
        });

        // The response and the flags change; what the visitor wrote stays as it was sent.
        api.MapPut(GuestMessages, (JsonNode? body, HttpRequest request, AccountStore accounts, OrcaStore store) =>
            AccountEndpoints.SignedIn(request, accounts, _ =>
            {
                if (body is not JsonObject model)
                    return BadBody();
                var saved = store.Update(GuestMessages, OrcaStore.IdOf(model) ?? "", x =>
                {
                    foreach (var key in new[] { "responseSubject", "responseMessageBody", "isShowable", "isConfirmed" })
                        x[key] = OrcaStore.Get(model, key)?.DeepClone();
                    if (!string.IsNullOrWhiteSpace(OrcaStore.Text(x["responseMessageBody"])))
                        Stamp(x, "response");
                });
                return saved is null ? ResourceEndpoints.NotFound() : Results.Ok(WithCategory(saved, store));
            }));

        api.MapDelete(GuestMessages + "/{id}", (string id, HttpRequest request, AccountStore accounts, OrcaStore store) =>
            AccountEndpoints.SignedIn(request, accounts, _ => store.Remove(GuestMessages, id) ? Results.Ok(true) : ResourceEndpoints.NotFound()));
    }

    private static JsonObject WithCategory(JsonObject message, OrcaStore store)
    {
        message["category"] = store.Find("categories", OrcaStore.Text(OrcaStore.Get(message, "categoryId")) ?? "") ?? new JsonObject();
        return message;
    }

    #endregion

    #region Bookmarks

    private static void MapBookmarks(IEndpointRouteBuilder api)
    {
        // The user's bookmarks with the title and index number of what they point at.
        api.MapGet(Bookmarks, (HttpRequest request, AccountStore accounts, OrcaStore store) =>
            AccountEndpoints.SignedIn(request, accounts, account => Results.Ok(store.List(Bookmarks)
                .Where(x => Is(x, "userId", account.Id.ToString()))
                .Select(x =>
                {
                    var source = store.Find("contents", OrcaStore.Text(OrcaStore.Get(x, "sourceId")) ?? "");
                    x["title"] = OrcaStore.Get(source ?? new JsonObject(), "title")?.DeepClone();
                    x["sourceIndexId"] = OrcaStore.Get(source ?? new JsonObject(), "indexId")?.DeepClone() ?? 0;
                    return x;
                }).ToList())));

        // 204 when the user has not bookmarked the item.
        api.MapGet(Bookmarks + "/check/{sourceId}", (string sourceId, HttpRequest request, AccountStore accounts, OrcaStore store) =>
            AccountEndpoints.SignedIn(request, accounts, account =>
                UserBookmark(store, account, sourceId) is { } bookmark ? Results.Ok(bookmark) : Results.NoContent()));

        api.MapPost(Bookmarks, (JsonNode? body, HttpRequest request, AccountStore accounts, OrcaStore store) =>
            AccountEndpoints.SignedIn(request, accounts, account =>
            {
                if (body is not JsonObject model)
                    return BadBody();
                if (UserBookmark(store, account, OrcaStore.Text(OrcaStore.Get(model, "sourceId"))) is { } existing)
                    return Results.Ok(existing);
                model["userId"] = account.Id.ToString();
                Stamp(model, "create");
                return Results.Ok(store.Add(Bookmarks, model));
            }));

        api.MapDelete(Bookmarks + "/{id}", (string id, HttpRequest request, AccountStore accounts, OrcaStore store) =>
            AccountEndpoints.SignedIn(request, accounts, account =>
                store.Find(Bookmarks, id) is { } bookmark && Is(bookmark, "userId", account.Id.ToString()) && store.Remove(Bookmarks, id)
                    ? Results.Ok(true) : ResourceEndpoints.NotFound()));
    }

    private static JsonObject? UserBookmark(OrcaStore store, Account account, string? sourceId)
        => store.List(Bookmarks).FirstOrDefault(x => Is(x, "userId", account.Id.ToString()) && Is(x, "sourceId", sourceId));

    #endregion

    #region Helpers

    /// <summary>
    /// Writes of an admin resource: signed in, and checked against the view model's own rules as
    /// the API checks a model before it stores it.
    /// </summary>
    private static void MapAdminWrites<T>(IEndpointRouteBuilder api, string resource, Action<JsonObject>? onInsert = null)
    {
        api.MapPost(resource, (JsonNode? body, HttpRequest request, AccountStore accounts, OrcaStore store) =>
            AccountEndpoints.SignedIn(request, accounts, _ =>
            {
                if (body is not JsonObject model)
                    return BadBody();
                if (Invalid<T>(model) is { } invalid)
                    return invalid;
                onInsert?.Invoke(model);
                return Results.Ok(store.Add(resource, model));
            }));

        api.MapPut(resource, (JsonNode? body, HttpRequest request, AccountStore accounts, OrcaStore store) =>
            AccountEndpoints.SignedIn(request, accounts, _ =>
                body is not JsonObject model ? BadBody()
                : Invalid<T>(model) ?? (store.Replace(resource, model) is { } saved ? Results.Ok(saved) : ResourceEndpoints.NotFound())));

        api.MapDelete(resource + "/{id}", (string id, HttpRequest request, AccountStore accounts, OrcaStore store) =>
            AccountEndpoints.SignedIn(request, accounts, _ => store.Remove(resource, id) ? Results.Ok(true) : ResourceEndpoints.NotFound()));
    }

    /// <summary>
    /// 400 with the broken rules of the view model, e.g. "Comment: This field is required.".
    /// </summary>
    private static IResult? Invalid<T>(JsonObject model)
    {
        var item = model.Deserialize<T>(JsonSerializerOptions.Web)!;
        var errors = new List<ValidationResult>();
        return Validator.TryValidateObject(item, new ValidationContext(item), errors, true) ? null
            : Results.Text(string.Join(" ", errors.Select(e => $"{string.Join(", ", e.MemberNames)}: {e.ErrorMessage}")), statusCode: 400);
    }

    /// <summary>
    /// Applies the stored blocked words to what a visitor wrote, whole words in any case: a word
    /// marked blocked refuses the text with a 400, a word with an alternative is replaced by it.
    /// </summary>
    private static IResult? BlockedWords(OrcaStore store, JsonObject model, params string[] fields)
    {
        foreach (var blockedWord in store.List("blockedWords"))
        {
            var word = OrcaStore.Text(OrcaStore.Get(blockedWord, "word"));
            if (string.IsNullOrWhiteSpace(word))
                continue;
            var pattern = new Regex($@"\b{Regex.Escape(word.Trim())}\b", RegexOptions.IgnoreCase);
            var alternative = OrcaStore.Text(OrcaStore.Get(blockedWord, "alternativeWord"));
            foreach (var field in fields)
            {
                if (OrcaStore.Text(OrcaStore.Get(model, field)) is not { } text || !pattern.IsMatch(text))
                    continue;
                if (Is(blockedWord, "isBlockedWord", true))
                    return Results.Text($"\"{word.Trim()}\" may not be used here; please reword your text.", statusCode: 400);
                if (!string.IsNullOrEmpty(alternative))
                    model[field] = pattern.Replace(text, alternative.Replace("$", "$$"));
            }
        }
        return null;
    }

    private static IResult BadBody() => Results.Text("The request body must be a JSON object.", statusCode: 400);

    /// <summary>
    /// The date (Persian calendar) and time the portal shows for an event, e.g. createDatePersian
    /// and createTime.
    /// </summary>
    private static void Stamp(JsonObject item, string prefix)
    {
        var now = DateTime.Now;
        var calendar = new PersianCalendar();
        item[prefix + "Date"] = now;
        item[prefix + "DatePersian"] = $"{calendar.GetYear(now):0000}/{calendar.GetMonth(now):00}/{calendar.GetDayOfMonth(now):00}";
        item[prefix + "Time"] = now.ToString("HH:mm");
    }

    private static void Notify(OrcaStore store, IEnumerable<Guid> userIds, string title, string? message)
    {
        foreach (var userId in userIds)
            store.Add(Notifications, new JsonObject
            {
                ["userId"] = userId.ToString(),
                ["title"] = title,
                ["message"] = message,
                ["createDate"] = DateTime.Now,
                ["isViewed"] = false,
            });
    }

    /// <summary>
    /// Whether the item's property reads as value (numbers and flags as their JSON text).
    /// </summary>
    private static bool Is(JsonObject item, string name, object? value)
        => string.Equals(OrcaStore.Text(OrcaStore.Get(item, name)), value switch
        {
            bool flag => flag ? "true" : "false",
            _ => value?.ToString(),
        }, StringComparison.OrdinalIgnoreCase);

    private static bool AnyOr(JsonObject item, string name, string? value)
        => string.IsNullOrEmpty(value) || value == "0" || Is(item, name, value);

    #endregion
}
