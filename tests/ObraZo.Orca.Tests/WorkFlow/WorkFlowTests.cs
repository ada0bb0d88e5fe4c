/*
 * Drives the workflow admin pages through bUnit. Each test seeds categories, processes, tasks and
 * actors through the client services or straight into the OrcaStore, renders the App at a route,
 * and clicks and types through the markup. It then checks both the page text and what the services
 * read back. The constructor empties the workflow resources before each test, because the store
 * comes from the shared fixture. The seeding helpers sign in on their own, so data can be added
 * before OpenAsync renders. The last two tests render single components with hand-built view
 * models.
 */
using System.Text.Json.Nodes;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.DependencyInjection;
using ObraZo.Orca.Client;
using ObraZo.Orca.Client.Component.WorkFlow.WorkOrder;
using ObraZo.Orca.Client.Services.General;
using ObraZo.Orca.Client.Services.WorkFlow.Process;
using ObraZo.Orca.Client.Services.WorkFlow.ProcessActor;
using ObraZo.Orca.Client.Services.WorkFlow.WorkOrder;
using ObraZo.Orca.Helpers.Enum.Custom;
using ObraZo.Orca.Helpers.Enum.General;
using ObraZo.Orca.Helpers.Enum.WorkFlow;
using ObraZo.Orca.Tests.Infrastructure;
using ObraZo.Orca.ViewModels.General.Category;
using ObraZo.Orca.ViewModels.WorkFlow.Process;
using ObraZo.Orca.ViewModels.WorkFlow.ProcessActor;
using ObraZo.Orca.ViewModels.WorkFlow.WorkOrder;
using OrcaApi.Store;
using Xunit;

namespace ObraZo.Orca.Tests.WorkFlow;

/// <summary>
/// The workflow pages signed in as the admin. A part type has one process, so each test starts
/// from an empty workflow in the stand-in the tests of this class share.
/// </summary>
public class WorkFlowTests : ClientTestBase
{
    /// <summary>
    /// Comes from the API host in the fixture, so data added in one test stays visible to later
    /// tests unless it is removed.
    /// </summary>
    private readonly OrcaStore store;
    /// <summary>
    /// Used to look up seeded accounts by user name, for their ids.
    /// </summary>
    private readonly AccountStore accounts;

    public WorkFlowTests(OrcaApiFixture api) : base(api)
    {
        store = api.Api.Services.GetRequiredService<OrcaStore>();
        accounts = api.Api.Services.GetRequiredService<AccountStore>();
        // Only these five resources are emptied. Categories, universities and quotas remain across
        // tests, and tests find them by the Guid they were given.
        foreach (var resource in new[] { "processes", "processtasks", "processactors", "workorders", "interns" })
            foreach (var item in store.List(resource))
                store.Remove(resource, OrcaStore.IdOf(item)!);
    }

    /// <summary>
    /// Resolves from the test's client container, unlike store and accounts, which come from the
    /// API host's services.
    /// </summary>
    private T Service<T>() => Services.GetRequiredService<T>();

    /// <summary>
    /// Signs in and sets the URL before Render, so the router starts at that route with the admin
    /// session. WaitForAssertion retries until the ready selector exists, because the page loads
    /// its data asynchronously.
    /// </summary>
    private async Task<IRenderedComponent<App>> OpenAsync(string url, string ready)
    {
        await SignInAsync("admin", "Admin@123");
        Services.GetRequiredService<NavigationManager>().NavigateTo(url);
        var cut = Render<App>();
        cut.WaitForAssertion(() => cut.Find(ready));
        return cut;
    }

    /// <summary>
    /// Writes into the store directly, skipping the client services. The id string that IdOf reads
    /// from the stored item is parsed to a Guid, and Guid.Parse throws if it is not one.
    /// </summary>
    private Guid Add(string resource, JsonObject item) => Guid.Parse(OrcaStore.IdOf(store.Add(resource, item))!);

    private async Task<Guid> AddCategoryAsync(string title)
    {
        await SignInAsync("admin", "Admin@123");
        // Returns the Id of the inserted category, which tests use to pick it in a select.
        return (await Service<CategoryService>().InsertAsync(new CategoryViewModel { Title = title, PartType = CategoryPartTypeEnum.WorkFlowActivation })).Id;
    }

    private async Task<ProcessViewModel> AddProcessAsync(ProcessPartTypeEnum partType)
    {
        await SignInAsync("admin", "Admin@123");
        // Each call makes a fresh "Owners" category. The title comes from the enum name, so Intern
        // gives "Intern process", which the tests look for in table rows.
        return await Service<ProcessService>().InsertAsync(new ProcessViewModel { Title = $"{partType} process", PartType = partType, CategoryId = await AddCategoryAsync("Owners") });
    }

    /// <summary>
    /// Maps the admin's account id to a display name. The null-forgiving Find means a missing admin
    /// account fails with a NullReferenceException.
    /// </summary>
    private async Task<ProcessActorViewModel> AddActorAsync(string title = "Reviewers")
        => await Service<ProcessActorService>().InsertAsync(new ProcessActorViewModel { Title = title, Users = new() { [accounts.Find("admin")!.Id] = "Portal Admin" } });

    /// <summary>
    /// next and reject hold step numbers as text, such as "3,4". An empty next makes the task the
    /// last step. The actors become an id-to-title dictionary, so passing the same actor twice
    /// makes ToDictionary throw.
    /// </summary>
    private async Task<ProcessTaskViewModel> AddTaskAsync(Guid processId, int step, string title, string next, string reject = "", params ProcessActorViewModel[] actors)
        => await Service<ProcessTaskService>().InsertAsync(new ProcessTaskViewModel
        {
            ProcessId = processId, Step = step, Title = title, StatusTitle = $"{title} done", NextSteps = next, RejectSteps = reject,
            IsLastStep = next == "", ProcessActors = actors.ToDictionary(x => x.Id, x => x.Title),
        });

    /// <summary>
    /// A process: the start, a review by the admin that may send back to the start, and a last
    /// step; the review's task is answered.
    /// </summary>
    private async Task<ProcessTaskViewModel> AddProcessWithStepsAsync(ProcessPartTypeEnum partType)
    {
        var process = await AddProcessAsync(partType);
        var actor = await AddActorAsync();
        await AddTaskAsync(process.Id, 1, "Start", "2");
        // Step 2 goes on to 3 or back to 1, and only the admin's actor is responsible for it.
        var review = await AddTaskAsync(process.Id, 2, "Review", "3", "1", actor);
        await AddTaskAsync(process.Id, 3, "Confirm", "", "", actor);
        return review;
    }

    /// <summary>
    /// The attribute value is unquoted in the selector, so it works only for single-word titles
    /// such as New or Delete. Find throws when nothing matches.
    /// </summary>
    private static void Click(IRenderedComponent<App> cut, string title) => cut.Find($"button[title={title}]").Click();

    private static void ClickInRow(IRenderedComponent<App> cut, string text, string title)
        => cut.FindAll("tbody tr").First(row => row.TextContent.Contains(text)).QuerySelector($"button[title={title}]")!.Click();

    private static void Pick(IRenderedComponent<App> cut, string selectId, Guid id)
    {
        // Waits for the option first, since the options of dependent selects load after an earlier
        // pick.
        cut.WaitForAssertion(() => Assert.NotNull(cut.Find($"select#{selectId}").QuerySelector($"option[value='{id}']")));
        cut.Find($"select#{selectId}").Change(id.ToString());
    }

    /// <summary>The number inputs take typed keys only.</summary>
    private static void Type(IRenderedComponent<App> cut, string selector, string digits)
    {
        // Sends one KeyDown per character, so "12" sends "1" and then "2".
        foreach (var digit in digits)
            cut.Find(selector).KeyDown(new KeyboardEventArgs { Key = digit.ToString() });
    }

    private static void Tick(IRenderedComponent<App> cut, string label)
        => cut.FindAll("label").First(x => x.TextContent.Trim() == label).ParentElement!.QuerySelector("input[type=checkbox]")!.Change(true);

    [Fact]
    public async Task ProcessPage_AddsAProcess()
    {
        var category = await AddCategoryAsync("Human resources");
        var cut = await OpenAsync("/admin/workflow/process", "button[title=New]");

        Click(cut, "New");
        Pick(cut, "Category", category);
        // The part type select is the last one on the form. Its value is the enum's integer.
        cut.FindAll("select").Last().Change(((int)ProcessPartTypeEnum.Intern).ToString());
        cut.Find("#title").Input("Internship");
        cut.Find("form").Submit();

        cut.WaitForAssertion(() => Assert.Contains(cut.FindAll("tbody tr"), row => row.TextContent.Contains("Internship") && row.TextContent.Contains("Human resources")));
    }

    [Fact]
    public async Task ProcessForm_EmptyTitle_IsRefusedWithItsMessage()
    {
        var cut = await OpenAsync("/admin/workflow/process", "button[title=New]");

        Click(cut, "New");
        // Retried because the form renders only after New is handled.
        cut.WaitForAssertion(() => cut.Find("form").Submit());

        cut.WaitForAssertion(() => Assert.Contains("This field is required.", cut.Markup));
        // The refused form must not have saved a process.
        Assert.Empty(await Service<ProcessService>().GetAsync());
    }

    [Fact]
    public async Task ProcessPage_AProcessWithTasks_IsNotDeleted()
    {
        var process = await AddProcessAsync(ProcessPartTypeEnum.Intern);
        await AddTaskAsync(process.Id, 1, "Start", "2");
        var cut = await OpenAsync("/admin/workflow/process", "tbody tr");

        ClickInRow(cut, process.Title, "Delete");
        // The confirm button belongs to a dialog that appears after Delete, hence the retry.
        cut.WaitForAssertion(() => Click(cut, "Confirm"));

        cut.WaitForAssertion(() => Assert.Contains("This process still has tasks; delete them first.", cut.Markup));
        Assert.NotNull(await Service<ProcessService>().GetByIdAsync(process.Id));
    }

    [Fact]
    public async Task ActorPage_AddsAnActorWithItsUser()
    {
        var cut = await OpenAsync("/admin/workflow/process/actor", "button[title=New]");

        Click(cut, "New");
        // This form's title input has the id "Title", unlike the "#title" used on the process and
        // task forms.
        cut.WaitForAssertion(() => cut.Find("#Title").Input("Reviewers"));
        cut.WaitForAssertion(() => Tick(cut, "Portal Admin"));
        cut.Find("form").Submit();

        cut.WaitForAssertion(() => Assert.Contains("Reviewers", cut.Find("tbody").TextContent));
        var actor = Assert.Single(await Service<ProcessActorService>().GetAsync());
        // The actor is saved with exactly one user, the admin.
        Assert.Equal("admin", Assert.Single(await Service<ProcessActorService>().GetUsersByProcessActorIdAsync(actor.Id)).UserName);
    }

    [Fact]
    public async Task TaskPage_AddsATaskWithItsResponsibleActor()
    {
        var process = await AddProcessAsync(ProcessPartTypeEnum.Intern);
        var actor = await AddActorAsync();
        var cut = await OpenAsync("/admin/workflow/process/task", "button[title=New]");

        Click(cut, "New");
        Pick(cut, "Process", process.Id);
        cut.Find("#title").Input("Review");
        Type(cut, "#step", "2");
        cut.WaitForAssertion(() => Tick(cut, actor.Title));
        cut.Find("form").Submit();

        cut.WaitForAssertion(() => Assert.Contains(cut.FindAll("tbody tr"), row => row.TextContent.Contains("Review") && row.TextContent.Contains(process.Title)));
        // A page of ten is enough: the constructor cleared processtasks, so the new task must be
        // the only one.
        var task = Assert.Single((await Service<ProcessTaskService>().GetPaginatedAsync(new() { PageNo = 1, PageSize = 10 })).Data);
        Assert.Equal(actor.Id, Assert.Single(task.ProcessTaskResponsibleActors).ProcessActor.Id);
    }

    [Fact]
    public async Task TaskForm_AStepTakenInItsProcess_IsRefusedWithTheApiMessage()
    {
        var process = await AddProcessAsync(ProcessPartTypeEnum.Intern);
        await AddTaskAsync(process.Id, 1, "Start", "2");
        var cut = await OpenAsync("/admin/workflow/process/task", "button[title=New]");

        Click(cut, "New");
        Pick(cut, "Process", process.Id);
        cut.Find("#title").Input("Again");
        // Step 1 is already taken by the seeded Start task, so saving is refused.
        Type(cut, "#step", "1");
        cut.Find("form").Submit();

        cut.WaitForAssertion(() => Assert.Contains("Step 1 of this process exists already.", cut.Markup));
    }

    [Fact]
    public async Task ProfileCartable_OpensAMembersWorkOrder_AndSendsItOn()
    {
        // The Interactive part type lists member profiles, and the member's row is found by its
        // display name.
        var review = await AddProcessWithStepsAsync(ProcessPartTypeEnum.Interactive);
        var member = accounts.Find("member")!;
        var cut = await OpenAsync("/admin/workorder/profile", "tbody tr");

        ClickInRow(cut, "Portal Member", "View");
        cut.WaitForAssertion(() => Assert.Contains("Review", cut.Find("form").TextContent));
        cut.FindAll("button").First(x => x.TextContent.Trim() == "Submit").Click();

        cut.WaitForAssertion(() => Assert.Contains("The work order was sent on.", cut.Markup));
        var history = await Service<WorkOrderService>().GetHistoryAsync(member.Id);
        // Sending on adds a history entry for Review after Start, in that order, and the first
        // entry's checker is the admin.
        Assert.Equal(new[] { "Start", "Review" }, history.Select(x => x.ProcessTask.Title));
        Assert.Equal("Portal Admin", history[0].CheckerName);
        var open = Assert.Single(await Service<WorkOrderService>().GetAllByPartTypeAsync(ProcessPartTypeEnum.Interactive));
        // The single open work order now rests on the review task.
        Assert.Equal(review.Id, open.ProcessTaskId);
    }

    [Fact]
    public async Task ProfileCartable_SendingBack_NeedsAReason_AndReturnsToTheStart()
    {
        await AddProcessWithStepsAsync(ProcessPartTypeEnum.Interactive);
        var cut = await OpenAsync("/admin/workorder/profile", "tbody tr");
        ClickInRow(cut, "Portal Member", "View");
        // The radio's value is the enum name, and changing it selects the reject path.
        cut.WaitForAssertion(() => cut.Find($"input[type=radio][value={WorkOrderStatusEnum.Reject}]").Change(WorkOrderStatusEnum.Reject.ToString()));

        cut.FindAll("button").First(x => x.TextContent.Trim() == "Submit").Click();
        cut.WaitForAssertion(() => Assert.Contains(cut.FindAll(".form-control-validation"), x => x.TextContent.Contains("This field is required.")));
        // Submitting without a reason fails validation, so the work order is still Drafting.
        Assert.Single(await Service<WorkOrderService>().GetAllByPartTypeAsync(ProcessPartTypeEnum.Interactive), x => x.Status == WorkOrderStatusEnum.Drafting);

        // The reason select is the last select once reject is chosen. Its value is the enum's
        // integer.
        cut.FindAll("select").Last().Change(((int)WorkOrderRejectReasonEnum.IncompleteInformation).ToString());
        cut.FindAll("button").First(x => x.TextContent.Trim() == "Submit").Click();
        cut.WaitForAssertion(() => Assert.Contains("The work order was sent on.", cut.Markup));
        var open = Assert.Single(await Service<WorkOrderService>().GetAllByPartTypeAsync(ProcessPartTypeEnum.Interactive));
        Assert.Equal(WorkOrderStatusEnum.Reject, open.Status);
        // The review task rejects to "1", so the end point is the Start task. The null-forgiving
        // Value throws if no end point was set.
        Assert.Equal("Start", (await Service<ProcessTaskService>().GetByIdAsync(open.EndPointProcessTaskID!.Value)).Title);
    }

    [Fact]
    public async Task ProfileCartable_ChangingTheNextStep_AsksForItsRole_AndDropsTheOldUser()
    {
        var process = await AddProcessAsync(ProcessPartTypeEnum.Interactive);
        // The awaits in the tuple run left to right, so the actors are created in that order.
        var (reviewers, clerks, deans, heads) = (await AddActorAsync(), await AddActorAsync("Clerks"), await AddActorAsync("Deans"), await AddActorAsync("Heads"));
        await AddTaskAsync(process.Id, 1, "Start", "2");
        // Review offers two next steps, 3 or 4, so the next step must be chosen on the form.
        await AddTaskAsync(process.Id, 2, "Review", "3,4", "", reviewers);
        var archive = await AddTaskAsync(process.Id, 3, "Archive", "", "", clerks);
        // Board has two responsible actors, so picking it asks for an actor and then a user.
        var board = await AddTaskAsync(process.Id, 4, "Board", "", "", deans, heads);
        var admin = accounts.Find("admin")!.Id;
        var cut = await OpenAsync("/admin/workorder/profile", "tbody tr");
        ClickInRow(cut, "Portal Member", "View");

        Pick(cut, "ProcessTask", board.Id);
        Pick(cut, "ProcessActor", deans.Id);
        Pick(cut, "ResponsibleUser", admin);
        // Switching from Board to Archive after choosing an actor and a user checks that the
        // earlier choices are replaced.
        Pick(cut, "ProcessTask", archive.Id);
        cut.FindAll("button").First(x => x.TextContent.Trim() == "Submit").Click();

        cut.WaitForAssertion(() => Assert.Contains("The work order was sent on.", cut.Markup));
        var open = Assert.Single(await Service<WorkOrderService>().GetAllByPartTypeAsync(ProcessPartTypeEnum.Interactive));
        // Archive's only actor, Clerks, becomes the end point actor and the user is cleared. The
        // null is cast to Guid? so the tuple types match.
        Assert.Equal((archive.Id, clerks.Id, (Guid?)null), (open.EndPointProcessTaskID, open.EndPointProcessActorId, open.EndPointUserId));
    }

    [Fact]
    public async Task InternCartable_ListsAStartedInternship_AndShowsItsHistory()
    {
        await AddProcessWithStepsAsync(ProcessPartTypeEnum.Intern);
        var university = Add("universities", new JsonObject { ["name"] = "Sharif University" });
        // The quota points at the university by its id as a string, and the intern below is linked
        // by quotaId the same way.
        var quota = Add("quotas", new JsonObject { ["title"] = "Summer", ["universityId"] = university.ToString() });
        Add("interns", new JsonObject { ["firstName"] = "Sara", ["lastName"] = "Intern", ["status"] = (int)InternStatusEnum.InInternProcess, ["quotaId"] = quota.ToString() });
        // This intern has a different status and no quota, and must not be listed in the cartable.
        Add("interns", new JsonObject { ["firstName"] = "Not", ["lastName"] = "Started", ["status"] = (int)InternStatusEnum.DontChecked });
        var cut = await OpenAsync("/admin/workorder/intern", "tbody tr");

        Assert.DoesNotContain("Not Started", cut.Find("tbody").TextContent);
        ClickInRow(cut, "Sara Intern", "View");

        cut.WaitForAssertion(() => Assert.Contains("Review", cut.Find("form").TextContent));
        // The first tbody holds the history, which shows the Start step already passed.
        Assert.Contains("Start", cut.FindAll("tbody").First().TextContent);
    }

    [Fact]
    public void WorkOrderFilter_NarrowsByTitle()
    {
        var items = new List<WorkOrderViewModel> { new() { Title = "Sara Intern" }, new() { Title = "Omid Intern" } };
        // Set only through the FilteredData callback, so it stays null until the filter button is
        // clicked.
        List<WorkOrderViewModel> filtered = null;
        var cut = Render<WorkOrderFilter1>(p => p.Add(x => x.DataItems, items).Add(x => x.FilteredData, result => filtered = result));

        // The lowercase "sara" still matches "Sara Intern", so the title filter ignores case.
        cut.Find("#WorkOrderTitle").Input("sara");
        cut.Find("button").Click();

        Assert.Equal("Sara Intern", Assert.Single(filtered).Title);
    }

    [Fact]
    public void MemberHistory_ShowsTheStepsStatus_ButNotWhoChecked()
    {
        // A history item with both a checker name and a status title, so the test can show which
        // of the two the list renders.
        var items = new List<WorkOrderViewModel> { new() { CheckerName = "Staff Person", ProcessTask = new() { StatusTitle = "Under review" } } };

        var cut = Render<WorkOrderHistoryList4>(p => p.Add(x => x.HistoryWorkOrderItems, items));

        Assert.Contains("Under review", cut.Markup);
        Assert.DoesNotContain("Staff Person", cut.Markup);
    }
}
