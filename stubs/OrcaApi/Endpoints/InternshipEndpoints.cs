// Stand-in of the portal Web API, which the first commit does not hold: the internship part.
// Universities ask to register and follow their request by its follow-up code; a confirmed
// request becomes a university with a member account. Universities ask for quotas in an office's
// fields of study and register interns against confirmed ones; staff answer the requests, start,
// place, reject and evaluate interns. Answers carry the related items the pages show (a quota's
// university and field, an intern's quota, office, field and unit), read fresh on each answer;
// a quota's places left are counted from the interns registered against it.
using System.Globalization;
using System.Text.Json.Nodes;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.Helpers.Enum.Custom;
using ObraZo.Orca.Helpers.Enum.General;
using ObraZo.Orca.Translation;
using ObraZo.Orca.ViewModels.Custom.FollowUp;
using OrcaApi.Store;

namespace OrcaApi.Endpoints;

public static class InternshipEndpoints
{
    private const string Requests = "universityrequests", Universities = "universities", Quotas = "quotas",
        Changes = "changequotarequests", Interns = "interns", Categories = "categories";

    public const string HeadOffice = "Head office";

    public static void MapInternship(this IEndpointRouteBuilder api)
    {
        SeedHeadOffice(api.ServiceProvider.GetRequiredService<OrcaStore>(), api.ServiceProvider.GetRequiredService<AccountStore>());

        MapUniversityRequests(api);
        MapQuotas(api);
        MapChangeQuotaRequests(api);
        MapInterns(api);
        MapOffices(api);

        api.MapGet(Universities + "/university_info", (HttpRequest request, AccountStore accounts, OrcaStore store) =>
            AccountEndpoints.SignedIn(request, accounts, account =>
                UniversityOf(account, store) is { } university ? Results.Ok(university) : Results.Text("No university is registered for your account.", statusCode: 404)));

        api.MapGet(Universities + "/{id:guid}/university-profile-info", (Guid id, HttpRequest request, AccountStore accounts, OrcaStore store) =>
            AccountEndpoints.SignedIn(request, accounts, _ =>
            {
                if (store.Find(Universities, id.ToString()) is not { } university)
                    return ResourceEndpoints.NotFound();
                if (store.Find(Requests, Text(university, "universityRequestId") ?? "") is { } universityRequest)
                    foreach (var key in new[] { "contactFirstName", "contactLastName", "organizationPosition", "personnelCode", "nationalCode", "mobileNo" })
                        university[key] = Text(universityRequest, key);
                university["userName"] = Guid.TryParse(Text(university, "userId"), out var userId) ? accounts.Find(userId)?.UserName : null;
                return Results.Ok(university);
            }));
    }

    #region University requests

    private static void MapUniversityRequests(IEndpointRouteBuilder api)
    {
        // Sent by a guest: the request gets its follow-up code and waits for staff.
        api.MapPost(Requests, (JsonNode? body, OrcaStore store) =>
        {
            if (body is not JsonObject model)
                return Results.Text("The request body must be a JSON object.", statusCode: 400);
            var codes = store.List(Requests).Select(x => Text(x, "followUpCode")).ToHashSet();
            string code;
            do code = Random.Shared.Next(100000, 1000000).ToString(); while (codes.Contains(code));
            model["followUpCode"] = int.Parse(code);
            model["status"] = (int)UniversityStatusEnum.Pending;
            model["rejectReason"] = null;
            model["createDatePersian"] = PersianDate(DateTime.Today);
            return Results.Ok(store.Add(Requests, model));
        });

        // Answers nothing (204) when no request has this code and mobile number.
        api.MapPost(Requests + "/followup-code", (FollowUpViewModel model, OrcaStore store) =>
            string.IsNullOrWhiteSpace(model.CaptchaResponse) ? Results.Text("Please confirm you are not a robot.", statusCode: 400)
            : store.List(Requests).FirstOrDefault(x => Text(x, "followUpCode") == model.FollowUpCode.ToString() && Text(x, "mobileNo") == model.MobileNo?.Trim()) is { } found
                ? Results.Ok(found) : Results.NoContent());

        // The university's contact signs in with the organization email and the national code.
        api.MapPost(Requests + "/confirm/{id:guid}", (Guid id, HttpRequest request, AccountStore accounts, OrcaStore store) =>
            AccountEndpoints.SignedIn(request, accounts, _ =>
            {
                if (store.Find(Requests, id.ToString()) is not { } universityRequest)
                    return ResourceEndpoints.NotFound();
                if (Number(universityRequest, "status") != (int)UniversityStatusEnum.Pending)
                    return Results.Text("This request has already been answered.", statusCode: 400);
                var userName = Text(universityRequest, "organizationEmail")?.Trim();
                if (string.IsNullOrEmpty(userName) || accounts.FindByAny(userName) is not null)
                    return Results.Text($"An account named {userName} already exists.", statusCode: 400);

                var account = new Account
                {
                    UserName = userName, Password = Text(universityRequest, "nationalCode") ?? "", Email = userName,
                    FirstName = Text(universityRequest, "contactFirstName") ?? "", LastName = Text(universityRequest, "contactLastName") ?? "",
                    PhoneNumber = Text(universityRequest, "mobileNo") ?? "", Roles = new() { "MemberRole" },
                };
                accounts.Add(account);
                store.Add(Universities, new JsonObject
                {
                    ["name"] = Text(universityRequest, "name"),
                    ["type"] = Number(universityRequest, "type"),
                    ["telephone"] = Text(universityRequest, "telephone"),
                    ["organizationEmail"] = userName,
                    ["address"] = Text(universityRequest, "address"),
                    ["universityRequestId"] = id.ToString(),
                    ["userId"] = account.Id.ToString(),
                });
                store.Update(Requests, id.ToString(), x => x["status"] = (int)UniversityStatusEnum.Confirmed);
                return Results.Ok(new ResponseStatusDto { Status = true });
            }));

        api.MapPost(Requests + "/reject/{id:guid}", (Guid id, SingleDataDto<string> reason, HttpRequest request, AccountStore accounts, OrcaStore store) =>
            AccountEndpoints.SignedIn(request, accounts, _ =>
            {
                if (store.Find(Requests, id.ToString()) is not { } universityRequest)
                    return ResourceEndpoints.NotFound();
                if (Number(universityRequest, "status") != (int)UniversityStatusEnum.Pending)
                    return Results.Text("This request has already been answered.", statusCode: 400);
                if (string.IsNullOrWhiteSpace(reason.Data))
                    return Results.Text(string.Format(SystemMessages.SelectedDropDownRequired, DataDictionary.RejectReason), statusCode: 400);
                store.Update(Requests, id.ToString(), x =>
                {
                    x["status"] = (int)UniversityStatusEnum.Rejected;
                    x["rejectReason"] = reason.Data.Trim();
                });
                return Results.Ok(true);
            }));
    }

    #endregion

    #region Quotas

    private static void MapQuotas(IEndpointRouteBuilder api)
    {
        api.MapGet(Quotas, (HttpRequest request, OrcaStore store) =>
            ResourceEndpoints.Page(request, store.List(Quotas).Select(x => Expand(x, store))));

        api.MapGet(Quotas + "/{id:guid}", (Guid id, OrcaStore store) =>
            store.Find(Quotas, id.ToString()) is { } quota ? Results.Ok(Expand(quota, store)) : ResourceEndpoints.NotFound());

        // The signed-in university's quotas of one status (NotDefine: any), with whether a change
        // of count was asked for.
        api.MapGet(Quotas + "/{status}/my-quotas", (string status, HttpRequest request, AccountStore accounts, OrcaStore store) =>
            AccountEndpoints.SignedIn(request, accounts, account =>
            {
                if (!Enum.TryParse<QuotaStatusEnum>(status, true, out var wanted))
                    return Results.Text("Unknown quota status.", statusCode: 400);
                var changed = store.List(Changes).Select(x => Text(x, "quotaId")).ToHashSet();
                return ResourceEndpoints.Page(request, QuotasOf(account, store)
                    .Where(x => wanted == QuotaStatusEnum.NotDefine || Number(x, "status") == (int)wanted)
                    .Select(x =>
                    {
                        x = Expand(x, store);
                        x["changeRequested"] = changed.Contains(OrcaStore.IdOf(x));
                        return x;
                    }));
            }));

        api.MapGet(Quotas + "/university", (Guid fieldOfStudyId, Guid officeId, string status, HttpRequest request, AccountStore accounts, OrcaStore store) =>
            AccountEndpoints.SignedIn(request, accounts, account =>
                !Enum.TryParse<QuotaStatusEnum>(status, true, out var wanted) ? Results.Text("Unknown quota status.", statusCode: 400)
                : Results.Ok(QuotasOf(account, store)
                    .Where(x => SameId(x, "fieldOfStudyId", fieldOfStudyId) && SameId(x, "officeId", officeId)
                                && (wanted == QuotaStatusEnum.NotDefine || Number(x, "status") == (int)wanted))
                    .Select(x => Expand(x, store)).ToList())));

        api.MapGet(Quotas + "/has-capacity-quota", (HttpRequest request, AccountStore accounts, OrcaStore store) =>
            AccountEndpoints.SignedIn(request, accounts, account =>
                Results.Ok(QuotasOf(account, store).Select(x => Expand(x, store))
                    .Where(x => Number(x, "status") == (int)QuotaStatusEnum.Approve && Number(x, "remainingQuotaCapacity") > 0).ToList())));

        api.MapGet(Quotas + "/{id:guid}/quota-remaining-intern", (Guid id, OrcaStore store) =>
            store.Find(Quotas, id.ToString()) is { } quota ? Results.Ok(Remaining(quota, store)) : ResourceEndpoints.NotFound());

        api.MapPost(Quotas, (JsonNode? body, HttpRequest request, AccountStore accounts, OrcaStore store) =>
            AccountEndpoints.SignedIn(request, accounts, account =>
            {
                if (body is not JsonObject model)
                    return Results.Text("The request body must be a JSON object.", statusCode: 400);
                if (UniversityOf(account, store) is not { } university)
                    return Results.Text("No university is registered for your account.", statusCode: 400);
                if (Check(model) is { } problem)
                    return Results.Text(problem, statusCode: 400);
                Strip(model, "university", "fieldOfStudy", "office");
                model["universityId"] = OrcaStore.IdOf(university);
                model["status"] = (int)QuotaStatusEnum.DontChecked;
                model["confirmedQuotaCount"] = 0;
                model["reservedQuotaCount"] = 0;
                var calendar = new PersianCalendar();
                var year = calendar.GetYear(DateTime.Today);
                model["startDatePersian"] = PersianDate(DateTime.Today);
                model["endDatePersian"] = PersianDate(calendar.ToDateTime(year, 12, calendar.GetDaysInMonth(year, 12), 0, 0, 0, 0));
                return Results.Ok(Expand(store.Add(Quotas, model), store));
            }));

        // Only the title, office, field and count asked for change; the answer stays the staff's.
        api.MapPut(Quotas, (JsonNode? body, HttpRequest request, AccountStore accounts, OrcaStore store) =>
            AccountEndpoints.SignedIn(request, accounts, _ =>
            {
                if (body is not JsonObject model || store.Find(Quotas, OrcaStore.IdOf(model) ?? "") is null)
                    return ResourceEndpoints.NotFound();
                if (Check(model) is { } problem)
                    return Results.Text(problem, statusCode: 400);
                return Results.Ok(Expand(store.Update(Quotas, OrcaStore.IdOf(model)!, x =>
                {
                    foreach (var key in new[] { "title", "officeId", "fieldOfStudyId", "requestedQuotaCount" })
                        x[key] = OrcaStore.Get(model, key)?.DeepClone();
                })!, store));
            }));

        api.MapDelete(Quotas + "/{id:guid}", (Guid id, HttpRequest request, AccountStore accounts, OrcaStore store) =>
            AccountEndpoints.SignedIn(request, accounts, _ =>
                store.List(Interns).Any(x => SameId(x, "quotaId", id))
                    ? Results.Text("Interns are registered against this quota; it cannot be deleted.", statusCode: 400)
                    : store.Remove(Quotas, id.ToString()) ? Results.Ok(true) : ResourceEndpoints.NotFound()));

        api.MapPost(Quotas + "/{id:guid}/reject", (Guid id, HttpRequest request, AccountStore accounts, OrcaStore store) =>
            AccountEndpoints.SignedIn(request, accounts, _ => Answer(store, id, quota =>
            {
                quota["status"] = (int)QuotaStatusEnum.Reject;
                quota["confirmedQuotaCount"] = 0;
                quota["reservedQuotaCount"] = 0;
            })));

        api.MapPost(Quotas + "/{id:guid}/confirm", (Guid id, int confirmedCount, int reservedCount, HttpRequest request, AccountStore accounts, OrcaStore store) =>
            AccountEndpoints.SignedIn(request, accounts, _ =>
                confirmedCount <= 0 || reservedCount < 0
                    ? Results.Text(string.Format(SystemMessages.Message1014, DataDictionary.ConfirmedQuotaCount, DataDictionary.Zero), statusCode: 400)
                    : Answer(store, id, quota =>
                    {
                        quota["status"] = (int)QuotaStatusEnum.Approve;
                        quota["confirmedQuotaCount"] = confirmedCount;
                        quota["reservedQuotaCount"] = reservedCount;
                    })));
    }

    /// <summary>
    /// Staff answer a quota request once, while it is not checked.
    /// </summary>
    private static IResult Answer(OrcaStore store, Guid id, Action<JsonObject> answer)
    {
        if (store.Find(Quotas, id.ToString()) is not { } quota)
            return ResourceEndpoints.NotFound();
        if (Number(quota, "status") != (int)QuotaStatusEnum.DontChecked)
            return Results.Text("This quota request has already been answered.", statusCode: 400);
        store.Update(Quotas, id.ToString(), answer);
        return Results.Ok(new ResponseStatusDto { Status = true });
    }

    private static string? Check(JsonObject quota)
        => IsEmpty(Text(quota, "officeId")) ? string.Format(SystemMessages.SelectedDropDownRequired, DataDictionary.Office)
            : IsEmpty(Text(quota, "fieldOfStudyId")) ? string.Format(SystemMessages.SelectedDropDownRequired, DataDictionary.StudyField)
            : Number(quota, "requestedQuotaCount") is < 1 or > 99 ? SystemMessages.QuotaCountRange
            : null;

    /// <summary>
    /// Confirmed places less the interns registered against the quota and not turned away.
    /// </summary>
    private static int Remaining(JsonObject quota, OrcaStore store)
        => Number(quota, "confirmedQuotaCount") - store.List(Interns).Count(x => Text(x, "quotaId") == OrcaStore.IdOf(quota) && HoldsPlace(x));

    private static bool HoldsPlace(JsonObject intern)
        => Number(intern, "status") is not ((int)InternStatusEnum.Reject or (int)InternStatusEnum.Closed);

    private static JsonObject Expand(JsonObject quota, OrcaStore store)
    {
        quota["university"] = store.Find(Universities, Text(quota, "universityId") ?? "");
        quota["fieldOfStudy"] = store.Find(Categories, Text(quota, "fieldOfStudyId") ?? "");
        quota["office"] = Title(store, Text(quota, "officeId"));
        quota["remainingQuotaCapacity"] = Remaining(quota, store);
        return quota;
    }

    private static IEnumerable<JsonObject> QuotasOf(Account account, OrcaStore store)
        => UniversityOf(account, store) is { } university
            ? store.List(Quotas).Where(x => Text(x, "universityId") == OrcaStore.IdOf(university))
            : Enumerable.Empty<JsonObject>();

    #endregion

    #region Quota change requests

    private static void MapChangeQuotaRequests(IEndpointRouteBuilder api)
    {
        api.MapGet(Changes, (HttpRequest request, AccountStore accounts, OrcaStore store) =>
            AccountEndpoints.SignedIn(request, accounts, _ =>
                ResourceEndpoints.Page(request, store.List(Changes).Reverse().Select(x => ExpandChange(x, store)))));

        api.MapGet(Changes + "/{id:guid}", (Guid id, OrcaStore store) =>
            store.Find(Changes, id.ToString()) is { } change ? Results.Ok(ExpandChange(change, store)) : ResourceEndpoints.NotFound());

        // The route is spelled "Qouta" by its client. The latest request about the quota.
        api.MapGet(Changes + "/Qouta/{quotaId:guid}", (Guid quotaId, OrcaStore store) =>
            store.List(Changes).LastOrDefault(x => SameId(x, "quotaId", quotaId)) is { } change
                ? Results.Ok(ExpandChange(change, store)) : ResourceEndpoints.NotFound());

        api.MapPost(Changes, (JsonNode? body, HttpRequest request, AccountStore accounts, OrcaStore store) =>
            AccountEndpoints.SignedIn(request, accounts, account =>
            {
                if (body is not JsonObject model)
                    return Results.Text("The request body must be a JSON object.", statusCode: 400);
                if (store.Find(Quotas, Text(model, "quotaId") ?? "") is not { } quota || QuotasOf(account, store).All(x => OrcaStore.IdOf(x) != OrcaStore.IdOf(quota)))
                    return Results.Text("The quota was not found.", statusCode: 400);
                if (store.List(Changes).Any(x => Text(x, "quotaId") == OrcaStore.IdOf(quota) && IsEmpty(Text(x, "responseDatePersian"))))
                    return Results.Text("A change of this quota is already waiting for an answer.", statusCode: 400);
                if (Number(model, "quotaRequestedCount") is < 1 or > 99)
                    return Results.Text(SystemMessages.QuotaCountRange, statusCode: 400);
                Strip(model, "quota");
                model["quotaConfirmedCount"] = 0;
                model["responseNote"] = null;
                model["responseDatePersian"] = null;
                model["createDatePersian"] = PersianDate(DateTime.Today);
                return Results.Ok(ExpandChange(store.Add(Changes, model), store));
            }));

        // A confirmed count becomes the quota's confirmed count.
        api.MapPost(Changes + "/confirm", (ConfirmationCountDTO answer, HttpRequest request, AccountStore accounts, OrcaStore store) =>
            AccountEndpoints.SignedIn(request, accounts, _ =>
                answer.Count <= 0
                    ? Results.Text(string.Format(SystemMessages.Message1014, DataDictionary.ConfirmedQuotaCount, DataDictionary.Zero), statusCode: 400)
                    : AnswerChange(store, answer, change =>
                        store.Update(Quotas, Text(change, "quotaId") ?? "", quota => quota["confirmedQuotaCount"] = answer.Count))));

        api.MapPost(Changes + "/reject", (ConfirmationCountDTO answer, HttpRequest request, AccountStore accounts, OrcaStore store) =>
            AccountEndpoints.SignedIn(request, accounts, _ => AnswerChange(store, new ConfirmationCountDTO { Id = answer.Id, Note = answer.Note }, _ => { })));
    }

    private static IResult AnswerChange(OrcaStore store, ConfirmationCountDTO answer, Action<JsonObject> then)
    {
        if (store.Find(Changes, answer.Id.ToString()) is not { } change)
            return ResourceEndpoints.NotFound();
        if (!IsEmpty(Text(change, "responseDatePersian")))
            return Results.Text("This request has already been answered.", statusCode: 400);
        store.Update(Changes, answer.Id.ToString(), x =>
        {
            x["quotaConfirmedCount"] = answer.Count;
            x["responseNote"] = answer.Note;
            x["responseDatePersian"] = PersianDate(DateTime.Today);
        });
        then(change);
        return Results.Ok(true);
    }

    private static JsonObject ExpandChange(JsonObject change, OrcaStore store)
    {
        change["quota"] = store.Find(Quotas, Text(change, "quotaId") ?? "") is { } quota ? Expand(quota, store) : null;
        return change;
    }

    #endregion

    #region Interns

    private static void MapInterns(IEndpointRouteBuilder api)
    {
        api.MapGet(Interns, (HttpRequest request, AccountStore accounts, OrcaStore store) =>
            AccountEndpoints.SignedIn(request, accounts, _ =>
                ResourceEndpoints.Page(request, Search(request, store.List(Interns)).Select(x => ExpandIntern(x, store)))));

        // The interns of the signed-in user's university.
        api.MapGet(Interns + "/my-interns", (HttpRequest request, AccountStore accounts, OrcaStore store) =>
            AccountEndpoints.SignedIn(request, accounts, account =>
            {
                var quotas = QuotasOf(account, store).Select(OrcaStore.IdOf).ToHashSet();
                return ResourceEndpoints.Page(request, Search(request, store.List(Interns).Where(x => quotas.Contains(Text(x, "quotaId"))))
                    .Select(x => ExpandIntern(x, store)));
            }));

        api.MapGet(Interns + "/{id:guid}", (Guid id, OrcaStore store) => InternAnswer(store, id));

        api.MapGet(Interns + "/{id:guid}/lastdata", (Guid id, OrcaStore store) => InternAnswer(store, id));

        api.MapPost(Interns, (JsonNode? body, HttpRequest request, AccountStore accounts, OrcaStore store) =>
            AccountEndpoints.SignedIn(request, accounts, account =>
            {
                if (body is not JsonObject model)
                    return Results.Text("The request body must be a JSON object.", statusCode: 400);
                if (CheckPlace(model, account, store, null) is { } problem)
                    return Results.Text(problem, statusCode: 400);
                PrepareIntern(model);
                model["userId"] = account.Id.ToString();
                return Results.Ok(ExpandIntern(store.Add(Interns, model), store));
            }));

        // A turned-away intern sent again is checked again, and needs a place again.
        api.MapPut(Interns, (JsonNode? body, HttpRequest request, AccountStore accounts, OrcaStore store) =>
            AccountEndpoints.SignedIn(request, accounts, account =>
            {
                if (body is not JsonObject model || store.Find(Interns, OrcaStore.IdOf(model) ?? "") is not { } stored)
                    return ResourceEndpoints.NotFound();
                if (CheckPlace(model, account, store, stored) is { } problem)
                    return Results.Text(problem, statusCode: 400);
                PrepareIntern(model);
                model["userId"] = Text(stored, "userId");
                return Results.Ok(ExpandIntern(store.Replace(Interns, model)!, store));
            }));

        api.MapDelete(Interns + "/{id:guid}", (Guid id, HttpRequest request, AccountStore accounts, OrcaStore store) =>
            AccountEndpoints.SignedIn(request, accounts, _ =>
                store.Remove(Interns, id.ToString()) ? Results.Ok(true) : ResourceEndpoints.NotFound()));

        api.MapPost(Interns + "/start-internship", (InternConfirmationDto start, HttpRequest request, AccountStore accounts, OrcaStore store) =>
            AccountEndpoints.SignedIn(request, accounts, _ =>
                start.UnitRequestedId == Guid.Empty
                    ? Results.Text(string.Format(SystemMessages.SelectedDropDownRequired, DataDictionary.Unit), statusCode: 400)
                    : ChangeIntern(store, start.InternId, InternStatusEnum.DontChecked, x =>
                    {
                        x["status"] = (int)start.InternStatus;
                        x["unitRequestedId"] = start.UnitRequestedId.ToString();
                        x["managerName"] = start.ManagerName;
                        x["activityDesc"] = start.ActivityDesc;
                    }, true)));

        // The unit in the route is the one the intern was turned away from.
        api.MapPost(Interns + "/{id:guid}/{unitRequestedId:guid}", (Guid id, Guid unitRequestedId, HttpRequest request, AccountStore accounts, OrcaStore store) =>
            AccountEndpoints.SignedIn(request, accounts, _ =>
                ChangeIntern(store, id, InternStatusEnum.DontChecked, x => x["status"] = (int)InternStatusEnum.Reject, new ResponseStatusDto { Status = true })));

        // The last step of the internship's work orders: completed, or closed when blocked.
        api.MapPost(Interns + "/confirm", (Confirmation confirmation, HttpRequest request, AccountStore accounts, OrcaStore store) =>
            AccountEndpoints.SignedIn(request, accounts, _ =>
                ChangeIntern(store, confirmation.Id, null, x => x["status"] = (int)(confirmation.IsConfirmed ? InternStatusEnum.CompletionOfInternship : InternStatusEnum.Closed),
                    new ResponseStatusDto { Status = true })));

        api.MapPost(Interns + "/chooseunit", (ChooseUnitDto choice, HttpRequest request, AccountStore accounts, OrcaStore store) =>
            AccountEndpoints.SignedIn(request, accounts, _ =>
                choice.UnitRequestedId == Guid.Empty
                    ? Results.Text(string.Format(SystemMessages.SelectedDropDownRequired, DataDictionary.Unit), statusCode: 400)
                    : ChangeIntern(store, choice.InternId, null, x => x["unitRequestedId"] = choice.UnitRequestedId.ToString(), new ResponseStatusDto { Status = true })));

        api.MapPost(Interns + "/insert-evaluate", (EvaluateDto evaluation, HttpRequest request, AccountStore accounts, OrcaStore store) =>
            AccountEndpoints.SignedIn(request, accounts, _ =>
                string.IsNullOrWhiteSpace(evaluation.EvaluatorName) || string.IsNullOrWhiteSpace(evaluation.EvaluateDesc)
                    ? Results.Text(SystemMessages.Required, statusCode: 400)
                    : ChangeIntern(store, evaluation.InternId, null, x =>
                    {
                        x["evaluatorName"] = evaluation.EvaluatorName.Trim();
                        x["evaluateDesc"] = evaluation.EvaluateDesc.Trim();
                    }, true)));
    }

    /// <summary>
    /// Why the intern cannot hold a place on its quota: none chosen, not the user's, not confirmed
    /// or no place left; null when it can. An intern already holding a place there keeps it.
    /// </summary>
    private static string? CheckPlace(JsonObject intern, Account account, OrcaStore store, JsonObject? stored)
    {
        if (IsEmpty(Text(intern, "quotaId")))
            return string.Format(SystemMessages.SelectedDropDownRequired, DataDictionary.Quota);
        var quota = QuotasOf(account, store).FirstOrDefault(x => OrcaStore.IdOf(x) == Text(intern, "quotaId"));
        if (quota is null || Number(quota, "status") != (int)QuotaStatusEnum.Approve)
            return "The quota was not found among your confirmed quotas.";
        if (IsEmpty(Text(intern, "unitRequestedId")))
            return string.Format(SystemMessages.SelectedDropDownRequired, DataDictionary.RequestedIndustrialUnitForInternship);
        var holdsPlace = stored is not null && HoldsPlace(stored) && Text(stored, "quotaId") == OrcaStore.IdOf(quota);
        return !holdsPlace && Remaining(quota, store) <= 0 ? string.Format(SystemMessages.Message5114, DataDictionary.Intern) : null;
    }

    private static void PrepareIntern(JsonObject intern)
    {
        Strip(intern, "quota", "unitRequested", "officeName", "fieldOfStudyName");
        intern["status"] = (int)InternStatusEnum.DontChecked;
        foreach (var key in new[] { "managerName", "activityDesc", "evaluatorName", "evaluateDesc" })
            intern[key] = null;
    }

    /// <summary>
    /// Changes an intern that is in status (any when null), answering with answer.
    /// </summary>
    private static IResult ChangeIntern(OrcaStore store, Guid id, InternStatusEnum? status, Action<JsonObject> change, object answer)
    {
        if (store.Find(Interns, id.ToString()) is not { } intern)
            return ResourceEndpoints.NotFound();
        if (status is { } wanted && Number(intern, "status") != (int)wanted)
            return Results.Text("This intern has already been checked.", statusCode: 400);
        store.Update(Interns, id.ToString(), change);
        return Results.Ok(answer);
    }

    private static IResult InternAnswer(OrcaStore store, Guid id)
        => store.Find(Interns, id.ToString()) is { } intern ? Results.Ok(ExpandIntern(intern, store)) : ResourceEndpoints.NotFound();

    private static IEnumerable<JsonObject> Search(HttpRequest request, IEnumerable<JsonObject> interns)
    {
        foreach (var key in new[] { "nationalCode", "studentNumber" })
            if (request.Query[key].ToString().Trim() is { Length: > 0 } value)
                interns = interns.Where(x => Text(x, key)?.Contains(value, StringComparison.OrdinalIgnoreCase) == true);
        return interns.Reverse();
    }

    private static JsonObject ExpandIntern(JsonObject intern, OrcaStore store)
    {
        intern["quota"] = store.Find(Quotas, Text(intern, "quotaId") ?? "") is { } quota ? Expand(quota, store) : null;
        intern["officeName"] = Title(store, Text(intern, "officeId"));
        intern["fieldOfStudyName"] = Title(store, Text(intern, "fieldOfStudyId"));
        intern["unitRequested"] = store.Find(Categories, Text(intern, "unitRequestedId") ?? "");
        return intern;
    }

    #endregion

    #region Offices

    /// <summary>
    /// Offices are root categories; their fields of study and units are their sub-categories.
    /// </summary>
    private static void MapOffices(IEndpointRouteBuilder api)
    {
        api.MapGet(Categories + "/my-office", (HttpRequest request, AccountStore accounts, OrcaStore store) =>
            AccountEndpoints.SignedIn(request, accounts, account =>
                store.Find(Categories, account.CategoryId.ToString()) is { } office ? Results.Ok(office) : Results.Text("You are not in any office.", statusCode: 404)));

        api.MapGet(Categories + "/office-field", (HttpRequest request, AccountStore accounts, OrcaStore store) =>
            AccountEndpoints.SignedIn(request, accounts, account => ResourceEndpoints.Page(request, PartsOf(account, store, CategoryItemPartTypeEnum.FieldOfStudy))));

        api.MapGet(Categories + "/office-unit", (HttpRequest request, AccountStore accounts, OrcaStore store) =>
            AccountEndpoints.SignedIn(request, accounts, account => ResourceEndpoints.Page(request, PartsOf(account, store, CategoryItemPartTypeEnum.Unit))));

        // The offices of a part type where the signed-in university holds a confirmed quota.
        api.MapGet(Categories + "/quota-confirm", (int parttype, HttpRequest request, AccountStore accounts, OrcaStore store) =>
            AccountEndpoints.SignedIn(request, accounts, account =>
            {
                var offices = ConfirmedQuotas(account, store).Select(x => Text(x, "officeId")).ToHashSet();
                return Results.Ok(store.List(Categories).Where(x => Number(x, "partType") == parttype && offices.Contains(OrcaStore.IdOf(x))).ToList());
            }));

        api.MapGet(Categories + "/{id:guid}/quota-confirm-sub-categories", (Guid id, HttpRequest request, AccountStore accounts, OrcaStore store) =>
            AccountEndpoints.SignedIn(request, accounts, account =>
            {
                var fields = ConfirmedQuotas(account, store).Where(x => SameId(x, "officeId", id)).Select(x => Text(x, "fieldOfStudyId")).ToHashSet();
                return Results.Ok(store.List(Categories).Where(x => SameId(x, "parentID", id) && fields.Contains(OrcaStore.IdOf(x))).ToList());
            }));
    }

    private static IEnumerable<JsonObject> PartsOf(Account account, OrcaStore store, CategoryItemPartTypeEnum itemPartType)
        => store.List(Categories).Where(x => SameId(x, "parentID", account.CategoryId) && Number(x, "itemPartType") == (int)itemPartType);

    private static IEnumerable<JsonObject> ConfirmedQuotas(Account account, OrcaStore store)
        => QuotasOf(account, store).Where(x => Number(x, "status") == (int)QuotaStatusEnum.Approve);

    /// <summary>
    /// The company's first office, where the seeded admin works, so that its fields, units and
    /// quotas can be set up from the pages.
    /// </summary>
    private static void SeedHeadOffice(OrcaStore store, AccountStore accounts)
    {
        var office = store.Add(Categories, new JsonObject
        {
            ["title"] = HeadOffice,
            ["partType"] = (int)CategoryPartTypeEnum.Office,
            ["isActive"] = true,
            ["indexId"] = 1,
        });
        if (accounts.Find("admin") is { } admin)
            accounts.Change(admin, x => x.CategoryId = Guid.Parse(OrcaStore.IdOf(office)!));
    }

    #endregion

    #region Helpers

    private static JsonObject? UniversityOf(Account account, OrcaStore store)
        => store.List(Universities).FirstOrDefault(x => SameId(x, "userId", account.Id));

    private static string? Title(OrcaStore store, string? categoryId)
        => store.Find(Categories, categoryId ?? "") is { } category ? Text(category, "title") : null;

    private static void Strip(JsonObject item, params string[] related)
    {
        foreach (var key in item.Select(p => p.Key).Where(k => related.Contains(k, StringComparer.OrdinalIgnoreCase)).ToList())
            item.Remove(key);
    }

    private static string PersianDate(DateTime date)
    {
        var calendar = new PersianCalendar();
        return $"{calendar.GetYear(date):0000}/{calendar.GetMonth(date):00}/{calendar.GetDayOfMonth(date):00}";
    }

    private static string? Text(JsonObject item, string name) => OrcaStore.Text(OrcaStore.Get(item, name));

    private static int Number(JsonObject item, string name) => int.TryParse(Text(item, name), out var n) ? n : 0;

    private static bool IsEmpty(string? id) => string.IsNullOrEmpty(id) || id == Guid.Empty.ToString();

    private static bool SameId(JsonObject item, string name, Guid id) => Guid.TryParse(Text(item, name), out var other) && other == id;

    #endregion
}
