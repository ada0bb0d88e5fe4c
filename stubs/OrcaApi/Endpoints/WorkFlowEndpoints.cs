// Stand-in of the portal Web API, which the first commit does not hold: the workflow. Processes,
// their actors and tasks are kept as sent; each answer carries what the pages show with it (a
// process's category, a task's process and responsible actors). Work orders chain through
// PreviousWorkOrderId: a work order is open until a later one names it, and that later one's
// starter is the one who checked it.
using System.Text.Json;
using System.Text.Json.Nodes;
using ObraZo.Orca.Helpers.Enum.Custom;
using ObraZo.Orca.Helpers.Enum.WorkFlow;
using ObraZo.Orca.Helpers.Utility.Auth;
using ObraZo.Orca.ViewModels.Auth.General;
using ObraZo.Orca.ViewModels.WorkFlow.Process;
using ObraZo.Orca.ViewModels.WorkFlow.ProcessActor;
using ObraZo.Orca.ViewModels.WorkFlow.WorkOrder;
using OrcaApi.Store;

namespace OrcaApi.Endpoints;

public static class WorkFlowEndpoints
{
    private const string Processes = "processes", Tasks = "processtasks", Actors = "processactors", WorkOrders = "workorders";

    /// <summary>
    /// The items each part type's process is about, as (id, title, owner): the interns whose
    /// internship has started, and the members whose profiles are not confirmed yet.
    /// </summary>
    private static IEnumerable<(Guid Id, string Title, Guid OwnerId)> Sources(ProcessPartTypeEnum partType, AccountStore accounts, OrcaStore store)
        => partType switch
        {
            ProcessPartTypeEnum.Intern => store.List("interns")
                .Where(x => OrcaStore.Text(OrcaStore.Get(x, "status")) == ((int)InternStatusEnum.InInternProcess).ToString())
                .Select(x => (
                    Guid.TryParse(OrcaStore.IdOf(x), out var id) ? id : Guid.Empty,
                    $"{OrcaStore.Text(OrcaStore.Get(x, "firstName"))} {OrcaStore.Text(OrcaStore.Get(x, "lastName"))}".Trim(),
                    Guid.TryParse(OrcaStore.Text(OrcaStore.Get(x, "userId")), out var ownerId) ? ownerId : Guid.Empty)),
            ProcessPartTypeEnum.Interactive => accounts.All()
                .Where(x => x.Roles.Contains(RoleHelper.MemberRole) && !x.IsConfirmed)
                .Select(x => (x.Id, Name(x), x.Id)),
            _ => Enumerable.Empty<(Guid, string, Guid)>(),
        };

    public static void MapWorkFlow(this IEndpointRouteBuilder api)
    {
        api.MapGet(Processes, (HttpRequest request, OrcaStore store) =>
            ResourceEndpoints.Page(request, Read<ProcessViewModel>(store, Processes).Select(x => Expand(x, store))));

        api.MapGet(Processes + "/partType", (string partType, OrcaStore store) =>
            Enum.TryParse<ProcessPartTypeEnum>(partType, true, out var type) && ProcessOf(type, store) is { } process
                ? Results.Ok(Expand(process, store)) : ResourceEndpoints.NotFound());

        api.MapGet(Processes + "/{id:guid}", (Guid id, OrcaStore store) =>
            Find<ProcessViewModel>(store, Processes, id) is { } process ? Results.Ok(Expand(process, store)) : ResourceEndpoints.NotFound());

        api.MapGet(Processes + "/{id:guid}/process-tasks", (Guid id, int? step, OrcaStore store) =>
            Results.Ok(TasksOf(id, store).Where(x => step is null || x.Step == step).Select(x => Expand(x, store)).ToList()));

        MapWrites<ProcessViewModel>(api, Processes, (x, store) => CheckProcess(x, store),
            (id, store) => TasksOf(id, store).Any() ? "This process still has tasks; delete them first." : null,
            (x, store) => Expand(x, store));

        api.MapGet(Tasks, (HttpRequest request, OrcaStore store) =>
            ResourceEndpoints.Page(request, Read<ProcessTaskViewModel>(store, Tasks).Select(x => Expand(x, store))));

        api.MapGet(Tasks + "/{id:guid}", (Guid id, OrcaStore store) =>
            Find<ProcessTaskViewModel>(store, Tasks, id) is { } task ? Results.Ok(Expand(task, store)) : ResourceEndpoints.NotFound());

        api.MapGet(Tasks + "/{id:guid}/next", (Guid id, OrcaStore store) => StepsFrom(id, x => x.NextSteps, store));

        api.MapGet(Tasks + "/{id:guid}/reject", (Guid id, OrcaStore store) => StepsFrom(id, x => x.RejectSteps, store));

        api.MapGet(Tasks + "/{processId:guid}/step/{step:int}", (Guid processId, int step, OrcaStore store) =>
            TasksOf(processId, store).FirstOrDefault(x => x.Step == step) is { } task ? Results.Ok(Expand(task, store)) : ResourceEndpoints.NotFound());

        MapWrites<ProcessTaskViewModel>(api, Tasks, (x, store) => CheckTask(x, store), (_, _) => null, (x, store) => Expand(x, store));

        api.MapGet(Actors, (HttpRequest request, OrcaStore store) =>
            ResourceEndpoints.Page(request, Read<ProcessActorViewModel>(store, Actors)));

        api.MapGet(Actors + "/{id:guid}", (Guid id, OrcaStore store) =>
            Find<ProcessActorViewModel>(store, Actors, id) is { } actor ? Results.Ok(actor) : ResourceEndpoints.NotFound());

        api.MapGet(Actors + "/{id:guid}/users", (Guid id, AccountStore accounts, OrcaStore store) =>
            Find<ProcessActorViewModel>(store, Actors, id) is { } actor ? Results.Ok(UsersOf(actor, accounts, store)) : ResourceEndpoints.NotFound());

        MapWrites<ProcessActorViewModel>(api, Actors,
            (x, _) => string.IsNullOrWhiteSpace(x.Title) ? "Enter the actor's title." : null,
            (id, store) => Read<ProcessTaskViewModel>(store, Tasks).Any(x => x.ProcessActors?.ContainsKey(id) == true)
                ? "A process task still names this actor as responsible; remove it there first." : null,
            (x, _) => x);

        api.MapGet(WorkOrders + "/{id:guid}", (Guid id, AccountStore accounts, OrcaStore store) =>
            Find<WorkOrderViewModel>(store, WorkOrders, id) is { } order
                ? Results.Ok(Expand(order, Read<WorkOrderViewModel>(store, WorkOrders), accounts, store)) : ResourceEndpoints.NotFound());

        api.MapGet(WorkOrders + "/parttype/{partType:int}", (int partType, AccountStore accounts, OrcaStore store) =>
        {
            var type = (ProcessPartTypeEnum)partType;
            StartWaitingSources(type, accounts, store);
            var orders = Read<WorkOrderViewModel>(store, WorkOrders);
            return Results.Ok(orders
                .Where(x => x.PartType == type && IsOpen(x, orders))
                .OrderBy(x => x.CreateDate)
                .Select(x => Expand(x, orders, accounts, store))
                .ToList());
        });

        api.MapGet(WorkOrders + "/{sourceId:guid}/history", (Guid sourceId, AccountStore accounts, OrcaStore store) =>
        {
            var orders = Read<WorkOrderViewModel>(store, WorkOrders);
            return Results.Ok(orders.Where(x => x.SourceId == sourceId).OrderBy(x => x.CreateDate)
                .Select(x => Expand(x, orders, accounts, store)).ToList());
        });

        api.MapPost(WorkOrders, (WorkOrderViewModel order, HttpRequest request, AccountStore accounts, OrcaStore store) =>
            AccountEndpoints.SignedIn(request, accounts, account =>
            {
                if (Find<ProcessTaskViewModel>(store, Tasks, order.ProcessTaskId) is null)
                    return Results.Text("The step of this work order was not found.", statusCode: 400);
                var orders = Read<WorkOrderViewModel>(store, WorkOrders);
                if (order.PreviousWorkOrderId is { } previousId && orders.All(x => x.Id != previousId))
                    return Results.Text("The work order this one follows was not found.", statusCode: 400);
                if (order.PreviousWorkOrderId is { } followedId && orders.Any(x => x.PreviousWorkOrderId == followedId))
                    return Results.Text("This work order has already been acted on.", statusCode: 400);

                var saved = Add(store, account, order, request);
                return Results.Ok(Expand(saved, Read<WorkOrderViewModel>(store, WorkOrders), accounts, store));
            }));
    }

    /// <summary>
    /// Starts a work order for an item: done at the first step of the process of partType by its
    /// owner, and sent to that step's first next step. Nothing starts when no such process or step
    /// is defined.
    /// </summary>
    private static WorkOrderViewModel? Start(OrcaStore store, AccountStore accounts, ProcessPartTypeEnum partType, Guid sourceId, string title, Guid ownerId)
    {
        if (ProcessOf(partType, store) is not { } process)
            return null;
        var tasks = TasksOf(process.Id, store).OrderBy(x => x.Step).ToList();
        if (tasks.FirstOrDefault() is not { } first)
            return null;
        var next = Steps(first.NextSteps).Select(step => tasks.FirstOrDefault(x => x.Step == step)).FirstOrDefault(x => x is not null);
        var order = new WorkOrderViewModel
        {
            Title = title,
            PartType = partType,
            SourceId = sourceId,
            ProcessTaskId = first.Id,
            Status = WorkOrderStatusEnum.Drafting,
            EndPointProcessTaskID = next?.Id,
        };
        return Add(store, accounts.Find(ownerId), order, null);
    }

    #region Work orders

    private static WorkOrderViewModel Add(OrcaStore store, Account? starter, WorkOrderViewModel order, HttpRequest? request)
    {
        order.Id = Guid.NewGuid();
        order.StartPointUserId = starter?.Id ?? Guid.Empty;
        order.StarterName = starter is null ? "" : Name(starter);
        order.CreateDate = DateTime.Now;
        order.ProcessTask = null;
        var model = JsonSerializer.SerializeToNode(order, JsonSerializerOptions.Web)!.AsObject();
        if (request is not null)
            model["fileAttachments"] = GalleryEndpoints.SaveAttachmentList(OrcaStore.Get(model, "fileAttachments"), null, request, store);
        return To<WorkOrderViewModel>(store.Add(WorkOrders, model));
    }

    /// <summary>
    /// Open: no later work order names it, it is not closed, and it waits at a step.
    /// </summary>
    private static bool IsOpen(WorkOrderViewModel order, IReadOnlyList<WorkOrderViewModel> orders)
        => order.Status != WorkOrderStatusEnum.Done
           && order.EndPointProcessTaskID is { } step && step != Guid.Empty
           && !orders.Any(x => x.PreviousWorkOrderId == order.Id);

    /// <summary>
    /// An item gets its first work order the first time the work orders of its part type are read
    /// after it was stored, since the stores of interns and members start no process themselves.
    /// </summary>
    private static void StartWaitingSources(ProcessPartTypeEnum partType, AccountStore accounts, OrcaStore store)
    {
        var started = Read<WorkOrderViewModel>(store, WorkOrders).Select(x => x.SourceId).ToHashSet();
        foreach (var (id, title, ownerId) in Sources(partType, accounts, store).Where(x => x.Id != Guid.Empty && !started.Contains(x.Id)).ToList())
            Start(store, accounts, partType, id, title, ownerId);
    }

    private static WorkOrderViewModel Expand(WorkOrderViewModel order, IReadOnlyList<WorkOrderViewModel> orders, AccountStore accounts, OrcaStore store)
    {
        order.ProcessTask = Find<ProcessTaskViewModel>(store, Tasks, order.ProcessTaskId);
        order.EndUserName = order.EndPointUserId is { } userId && accounts.Find(userId) is { } user ? Name(user) : "";
        if (orders.FirstOrDefault(x => x.PreviousWorkOrderId == order.Id) is { } next)
        {
            order.CheckerName = next.StarterName;
            order.CheckedDate = next.CreateDate;
        }
        return order;
    }

    #endregion

    #region Processes, tasks and actors

    private static ProcessViewModel? ProcessOf(ProcessPartTypeEnum partType, OrcaStore store)
        => Read<ProcessViewModel>(store, Processes).FirstOrDefault(x => x.PartType == partType);

    private static IEnumerable<ProcessTaskViewModel> TasksOf(Guid processId, OrcaStore store)
        => Read<ProcessTaskViewModel>(store, Tasks).Where(x => x.ProcessId == processId);

    private static string? CheckProcess(ProcessViewModel process, OrcaStore store)
    {
        if (string.IsNullOrWhiteSpace(process.Title))
            return "Enter the process's title.";
        if (process.PartType == ProcessPartTypeEnum.None)
            return "Choose what the process handles.";
        if (store.Find("categories", process.CategoryId.ToString()) is null)
            return "Choose the owner role.";
        if (ProcessOf(process.PartType, store) is { } other && other.Id != process.Id)
            return "A process already handles this part type.";
        return null;
    }

    private static string? CheckTask(ProcessTaskViewModel task, OrcaStore store)
    {
        if (string.IsNullOrWhiteSpace(task.Title))
            return "Enter the task's title.";
        if (Find<ProcessViewModel>(store, Processes, task.ProcessId) is null)
            return "Choose the process.";
        if (task.Step < 1)
            return "The step must be 1 or more.";
        if (TasksOf(task.ProcessId, store).Any(x => x.Step == task.Step && x.Id != task.Id))
            return $"Step {task.Step} of this process exists already.";
        return null;
    }

    private static IResult StepsFrom(Guid id, Func<ProcessTaskViewModel, string> steps, OrcaStore store)
    {
        if (Find<ProcessTaskViewModel>(store, Tasks, id) is not { } task)
            return ResourceEndpoints.NotFound();
        var tasks = TasksOf(task.ProcessId, store).ToList();
        var found = Steps(steps(task)).SelectMany(step => tasks.Where(x => x.Step == step)).Select(x => Expand(x, store)).ToList();
        // No content rather than an empty list: the work order form reads null as "no step to go to".
        return found.Count > 0 ? Results.Ok(found) : Results.NoContent();
    }

    private static IEnumerable<int> Steps(string steps)
        => (steps ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
            .Select(x => int.TryParse(x, out var step) ? step : 0).Where(x => x > 0);

    private static ProcessViewModel Expand(ProcessViewModel process, OrcaStore store)
    {
        process.Category = store.Find("categories", process.CategoryId.ToString()) is { } category
            ? To<ObraZo.Orca.ViewModels.General.Category.CategoryViewModel>(category) : null;
        return process;
    }

    private static ProcessTaskViewModel Expand(ProcessTaskViewModel task, OrcaStore store)
    {
        task.Process = Find<ProcessViewModel>(store, Processes, task.ProcessId) is { } process ? Expand(process, store) : null;
        task.ProcessTaskResponsibleActors = (task.ProcessActors ?? new())
            .Select(x => Find<ProcessActorViewModel>(store, Actors, x.Key))
            .Where(x => x is not null)
            .Select(x => new ProcessTaskResponsibleActorViewModel { ProcessTaskId = task.Id, ProcessActorId = x!.Id, ProcessActor = x })
            .ToList();
        return task;
    }

    /// <summary>
    /// The users an actor stands for: those named one by one and those holding any of its roles.
    /// </summary>
    private static List<MembershipInfoViewModel> UsersOf(ProcessActorViewModel actor, AccountStore accounts, OrcaStore store)
    {
        var ids = (actor.Users?.Keys ?? Enumerable.Empty<Guid>()).ToList();
        foreach (var roleId in actor.Roles?.Keys ?? Enumerable.Empty<Guid>())
            if (OrcaStore.Text(store.Find("orcaroles", roleId.ToString()) is { } role ? OrcaStore.Get(role, "name") : null) is { } roleName)
                ids.AddRange(accounts.InRole(roleName));
        return ids.Distinct().Select(accounts.Find).Where(x => x is not null).Select(x => new MembershipInfoViewModel
        {
            UserId = x!.Id,
            UserName = x.UserName,
            FirstName = x.FirstName,
            LastName = x.LastName,
            Email = x.Email,
            EmailConfirmed = x.EmailConfirmed,
            MobileNo = x.PhoneNumber,
        }).ToList();
    }

    #endregion

    #region Helpers

    /// <summary>
    /// POST, PUT and DELETE of a resource for signed-in users: check refuses a model with its
    /// message, canDelete refuses a delete, answer is what a saved item is answered with.
    /// </summary>
    private static void MapWrites<T>(IEndpointRouteBuilder api, string resource, Func<T, OrcaStore, string?> check,
        Func<Guid, OrcaStore, string?> canDelete, Func<T, OrcaStore, object> answer)
    {
        api.MapPost(resource, (T model, HttpRequest request, AccountStore accounts, OrcaStore store) =>
            AccountEndpoints.SignedIn(request, accounts, _ =>
                check(model, store) is { } message ? Results.Text(message, statusCode: 400)
                : Results.Ok(answer(To<T>(store.Add(resource, ToJson(model))), store))));

        api.MapPut(resource, (T model, HttpRequest request, AccountStore accounts, OrcaStore store) =>
            AccountEndpoints.SignedIn(request, accounts, _ =>
                check(model, store) is { } message ? Results.Text(message, statusCode: 400)
                : store.Replace(resource, ToJson(model)) is { } saved ? Results.Ok(answer(To<T>(saved), store)) : ResourceEndpoints.NotFound()));

        api.MapDelete(resource + "/{id:guid}", (Guid id, HttpRequest request, AccountStore accounts, OrcaStore store) =>
            AccountEndpoints.SignedIn(request, accounts, _ =>
                canDelete(id, store) is { } message ? Results.Text(message, statusCode: 400)
                : store.Remove(resource, id.ToString()) ? Results.Ok(true) : ResourceEndpoints.NotFound()));
    }

    private static List<T> Read<T>(OrcaStore store, string resource) => store.List(resource).Select(To<T>).ToList();

    private static T? Find<T>(OrcaStore store, string resource, Guid id) where T : class
        => store.Find(resource, id.ToString()) is { } item ? To<T>(item) : null;

    private static T To<T>(JsonObject item) => item.Deserialize<T>(JsonSerializerOptions.Web)!;

    /// <summary>
    /// What was sent, without what the answers fill in (read fresh each time).
    /// </summary>
    private static JsonObject ToJson<T>(T model)
    {
        var item = JsonSerializer.SerializeToNode(model, JsonSerializerOptions.Web)!.AsObject();
        foreach (var filled in new[] { "category", "process", "processTaskResponsibleActors", "rejectStepList" })
            item.Remove(filled);
        return item;
    }

    private static string Name(Account account) => $"{account.FirstName} {account.LastName}".Trim();

    #endregion
}
