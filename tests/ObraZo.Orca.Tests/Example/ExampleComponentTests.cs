/*
 * Renders components of the Orca UI library with bUnit and checks the markup, callbacks and
 * JavaScript calls each one produces. Most tests render a component, fire DOM events or call its
 * public methods, then re-render with new parameters to reach its empty, disabled or alternate
 * states. The constructor puts interop in loose mode and installs a SerialJSRuntime; Called polls
 * that runtime's invocations for calls made on timers, while JSInterop.Invocations is read
 * directly for calls made during render. Library and AssertLoadsShippedCss start from this source
 * file's path to reach the library project, so a requested stylesheet can be checked against the
 * files its wwwroot actually holds.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.CompilerServices;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Web;
using ObraZo.Orca.UI.Common.EnumDefintion;
using ObraZo.Orca.UI.Common.Resource;
using ObraZo.Orca.UI.Common.Skin;
using ObraZo.Orca.UI.Components.Button;
using ObraZo.Orca.UI.Components.Chart;
using ObraZo.Orca.UI.Components.Dashboard;
using ObraZo.Orca.UI.Components.EditForm;
using ObraZo.Orca.UI.Components.Input;
using ObraZo.Orca.UI.Components.Label;
using ObraZo.Orca.UI.Components.Link;
using ObraZo.Orca.UI.Components.Menu;
using ObraZo.Orca.UI.Components.Rating;
using ObraZo.Orca.UI.Components.Repeater;
using ObraZo.Orca.UI.Components.SlideShow;
using ObraZo.Orca.UI.Components.Step;
using ObraZo.Orca.UI.Components.Tag;
using ObraZo.Orca.UI.Components.Timeline;
using ObraZo.Orca.UI.Components.Tooltip;
using ObraZo.Orca.UI.Components.TreeView;
using ObraZo.Orca.UI.Components.Viewer;
using ObraZo.Orca.UI.Components.Waiting;
using ObraZo.Orca.Tests.Infrastructure;
using Xunit;

namespace ObraZo.Orca.Tests.Example;

/// <summary>
/// The library components the client does not use, which ObraZo.Orca.UI.Components.Example shows:
/// what each one is for.
/// </summary>
public class ExampleComponentTests : BunitContext
{
    /// <summary>
    /// Runtime returned by SerialJSRuntime.Use for this context; Called and the EditForm tests poll
    /// its Invocations() for calls that arrive after a delay.
    /// </summary>
    private readonly SerialJSRuntime jsRuntime;

    public ExampleComponentTests()
    {
        // In loose mode, bUnit answers JS calls that have no setup with default results instead of
        // throwing, so components that call loadCss, loadScript or sessionStorage can render
        // without each call being planned.
        JSInterop.Mode = JSRuntimeMode.Loose;
        jsRuntime = SerialJSRuntime.Use(this);
    }

    /// <summary>
    /// The Required attribute on Name is what makes the EditForm tests' first submit invalid and
    /// their second submit valid.
    /// </summary>
    public class Person { public int Id { get; set; } [Required] public string Name { get; set; } }

    /// <summary>
    /// CallerFilePath is filled in at compile time with this file's path, so the result does not
    /// depend on the working directory; from tests/ObraZo.Orca.Tests/Example, three levels up reach
    /// the folder that holds the ObraZo.Orca.UI.Components project.
    /// </summary>
    private static string Library([CallerFilePath] string self = "") => Path.Combine(Path.GetDirectoryName(self)!, "../../../ObraZo.Orca.UI.Components/");

    // The stylesheet the component asked loadCss for is one the library's wwwroot holds.
    private void AssertLoadsShippedCss(string file)
    {
        // Single throws if no loadCss call ends with the file name, or if more than one does, so
        // the component must request the sheet exactly once.
        var url = (string)JSInterop.Invocations.Single(i => i.Identifier == "loadCss" && ((string)i.Arguments[0]).EndsWith(file)).Arguments[0];
        var wwwroot = Library() + "wwwroot/";
        // Removing the static-asset prefix leaves a path relative to wwwroot; the URL is passed as
        // the failure message so a missing file shows what was asked for.
        Assert.True(File.Exists(wwwroot + url.Replace("./_content/ObraZo.Orca.UI.Components/", "")), url);
    }

    // For JS calls made after a delay and not followed by a render, so there is no render to wait for.
    private bool Called(Func<JSRuntimeInvocation, bool> match) => SpinWait.SpinUntil(() => jsRuntime.Invocations().Any(match), 3000);

    /// <summary>
    /// Each linear timeline item gets a numbered node: NodeText fills it with text,
    /// NodeIconCssClass puts an icon in it, and Theme picks its background class.
    /// </summary>
    [Fact]
    public void TimelineLinear_DrawsANodeTitleAndBodyPerItem()
    {
        var items = new List<AvTimelineLinearItem>
        {
            new() { NodeText = "1", Label = "Ordered", Data = "Came in", Theme = ThemeTypeEnum.Primary },
            new() { NodeIconCssClass = "bi-truck", Label = "Sent", Theme = ThemeTypeEnum.Success },
        };
        // The ItemTemplate hands each data item to an AvTimelineLinearContent, which draws the
        // title and body for that item.
        var cut = Render<AvTimelineLinear<AvTimelineLinearItem>>(p => p.Add(x => x.DataItems, items)
            .Add<AvTimelineLinearContent, AvTimelineLinearItem>(x => x.ItemTemplate, item => c => c.Add(x => x.DataItem, item)));

        var nodes = cut.FindAll("ol.av-tllinear > li .av-tllinear-node");
        // Theme Primary maps to bg-primary and Success to bg-success, added after the base node
        // class.
        Assert.Equal(new[] { "av-tllinear-node bg-primary", "av-tllinear-node bg-success" }, nodes.Select(n => n.ClassName));
        Assert.Equal("1", nodes[0].TextContent);
        Assert.NotNull(nodes[1].QuerySelector("i.bi-truck"));
        Assert.Equal(new[] { "Ordered", "Sent" }, cut.FindAll(".av-tllinear-title").Select(t => t.TextContent));
        // Only the first item has Data, so Find returns that item's body.
        Assert.Equal("Came in", cut.Find(".av-tllinear-body").TextContent);
        AssertLoadsShippedCss("obrazo.tllinear.min.css");
    }

    [Fact]
    public void TimelineOneside_PutsItsItemsOnTheChosenSide()
    {
        // Direction Right adds the av-tlosided-right class, and each item's Success theme becomes
        // the lower-case success class that the badge query below depends on.
        var cut = Render<AvTimelineOneside<string>>(p => p.Add(x => x.DataItems, new List<string> { "Founded", "Released" })
            .Add(x => x.Direction, DirectionEnum.Right)
            .Add<AvTimelineOnesidedContent, string>(x => x.ItemTemplate, label => c => c.Add(x => x.Label, label).Add(x => x.Date, "2021").Add(x => x.Theme, ThemeTypeEnum.Success)));

        Assert.Equal("av-tlosided av-tlosided-right", cut.Find("div").ClassName);
        Assert.Equal(new[] { "Founded", "Released" }, cut.FindAll(".av-tlosided-item.success .badge").Select(b => b.TextContent));
        Assert.Equal("2021", cut.Find(".av-tlosided-subtitle").TextContent);
        AssertLoadsShippedCss("obrazo.tlosided.min.css");

        // The custom content variant takes any child markup and places it in the body, still
        // wrapped in the class for its theme.
        var custom = Render<AvTimelineOnesidedCustomContent>(p => p.Add(x => x.Theme, ThemeTypeEnum.Warning).AddChildContent("<b>custom</b>"));
        Assert.Equal("custom", custom.Find(".av-tlosided-item.warning .av-tlosided-body b").TextContent);
    }

    [Fact]
    public void TimelineFlowAndDoublesided_ListTheItems_OrShowEmptyForNoData()
    {
        var items = new List<string> { "Plan", "Build", "Ship" };
        // A lambda that returns a string is accepted as the RenderFragment template, so each item
        // is written out as its own text.
        var flow = Render<AvTimelineFlow<string>>(p => p.Add(x => x.DataItems, items).Add(x => x.ItemTemplate, s => s));
        Assert.Equal(items, flow.FindAll(".av-tlflow > ul > li").Select(li => li.TextContent));
        AssertLoadsShippedCss("obrazo.tlflow.min.css");
        // Null data swaps the list for the empty placeholder; Find throws if .av-empty is missing,
        // so the call is itself the assertion.
        flow.Render(p => p.Add(x => x.DataItems, (List<string>)null));
        flow.Find(".av-empty");

        var sided = Render<AvTimelineDoublesided<string>>(p => p.Add(x => x.DataItems, items).Add(x => x.ItemTemplate, s => s));
        Assert.Equal(items, sided.FindAll(".av-tldsided > ul > li > .av-tldsided-item").Select(d => d.TextContent));
        AssertLoadsShippedCss("obrazo.tldsided.min.css");
        // With IsCustomContent set, each of the three items is wrapped in its own
        // .av-tldsided-content element.
        sided.Render(p => p.Add(x => x.IsCustomContent, true));
        Assert.Equal(3, sided.FindAll(".av-tldsided-content").Count);
    }

    /// <summary>
    /// With UseMaxValueAsMaxRange, the largest value sets the top of the scale, so every column
    /// height depends on the current maximum.
    /// </summary>
    [Fact]
    public void ColumnChart_ColumnHeightsFollowTheValues_AndRedrawTakesNewData()
    {
        var data = new List<ColumnChartData<int>> { new() { Label = "Q1", Value = 50 }, new() { Label = "Q2", Value = 100 } };
        var cut = Render<AvColumnChart<int>>(p => p.Add(x => x.DataItems, data).Add(x => x.UseMaxValueAsMaxRange, true).Add(x => x.ValueFormat, "0"));
        // Takes the second declaration of the column's style attribute, which must be its height;
        // changing the order of declarations in the style breaks this helper.
        string Height(int column) => cut.FindAll("#av-colchart-container > div[class]")[column].GetAttribute("style")!.Split(';')[1];

        Assert.Equal(new[] { "50", "100" }, cut.FindAll("#av-colchart-container span").Select(s => s.TextContent));
        // The maximum is 100, so 100 draws 200px and 50 draws half of that, 100px.
        Assert.Equal(("height:100px", "height:200px"), (Height(0), Height(1)));

        data.Add(new() { Label = "Q3", Value = 200 });
        // ReDrawChart recomputes from the list it already holds, after Q3 has been added to that
        // same list; Render then shows the result.
        cut.Instance.ReDrawChart();
        cut.Render();
        Assert.Equal(new[] { "Q1", "Q2", "Q3" }, cut.FindAll("#av-colchart-xaxis .center").Select(d => d.TextContent.Trim()));
        // The new maximum is 200, so 200 keeps 200px while 50 falls to a quarter of it, 50px.
        Assert.Equal(("height:50px", "height:200px"), (Height(0), Height(2)));

        // The component loads no stylesheet, so the example links the one the library ships.
        var href = System.Text.RegularExpressions.Regex.Match(File.ReadAllText(Library() + "../ObraZo.Orca.UI.Components.Example/wwwroot/index.html"), "_content/ObraZo.Orca.UI.Components/(css/chart/[^\"]+)").Groups[1].Value;
        // Group 1 of the match is the sheet's path under wwwroot; the test only passes if that
        // file defines the container class the chart uses.
        Assert.Contains(".av-colchart-container", File.ReadAllText(Library() + "wwwroot/" + href));
    }

    [Fact]
    public void BarCharts_DrawABarPerValue_ScaledToTheAxis()
    {
        // Data and Labels are comma-separated strings, and each value gets one rect.bar.
        var vertical = Render<AvVerticalBarChart>(p => p.Add(x => x.Data, "10,20").Add(x => x.Labels, "A,B"));
        // Doubling the value from 10 to 20 doubles the bar height from 60 to 120.
        Assert.Equal(new[] { "60", "120" }, vertical.FindAll("rect.bar").Select(r => r.GetAttribute("height")));
        AssertLoadsShippedCss("obrazo.vbar.min.css");

        var horizontal = Render<AvHorizontalBarChart>(p => p.Add(x => x.Data, "10,20").Add(x => x.Labels, "A,B"));
        // The horizontal chart scales width in the same ratio, 52.5 to 105, and writes each label
        // on the y axis.
        Assert.Equal(new[] { "52.5", "105" }, horizontal.FindAll("rect.bar").Select(r => r.GetAttribute("width")));
        Assert.Equal(new[] { "A", "B" }, horizontal.FindAll("text.y-axis-labels").Select(t => t.TextContent));
        AssertLoadsShippedCss("obrazo.hbar.min.css");
    }

    [Fact]
    public void PieChart_DrawsASlicePerShare_WithItsLegend()
    {
        var cut = Render<AvPieChart>(p => p.Add(x => x.Data, "50,30,20").Add(x => x.Labels, "Red,Green,Blue"));
        // One svg element per value, matched by a class that starts with segment-.
        Assert.Equal(3, cut.FindAll("svg [class^=segment-]").Count);
        // Each legend entry shows its share of the total; 50, 30 and 20 add up to 100, so each
        // value is also its percentage.
        Assert.Equal(new[] { "Red (50%)", "Green (30%)", "Blue (20%)" }, cut.FindAll(".key-list li").Select(li => li.TextContent));
        AssertLoadsShippedCss("obrazo.pie.min.css");

        // An empty Data string renders no figure at all.
        cut.Render(p => p.Add(x => x.Data, ""));
        Assert.Empty(cut.FindAll("figure"));
    }

    [Fact]
    public void ContextMenu_ListsItsItems_AndAButtonItemRaisesOnClick()
    {
        var clicks = 0;
        var cut = Render<AvContextMenu>(p => p.Add(x => x.Header, "Actions")
            .AddChildContent<AvContextMenuButton>(c => c.Add(x => x.Text, "Edit").Add(x => x.OnClick, () => clicks++))
            .AddChildContent<AvContextMenuLink>(c => c.Add(x => x.Text, "Docs").Add(x => x.NavigateUrl, "/docs"))
            .AddChildContent<AvContextMenuDivider>()
            .AddChildContent<AvContextMenuText>(c => c.Add(x => x.Text, "v1")));

        // The toggle carries Bootstrap's dropdown attribute, so the list opens without any handler
        // of its own.
        Assert.Equal("dropdown", cut.Find("button.btn").GetAttribute("data-bs-toggle"));
        Assert.Equal("Actions", cut.Find("ul.dropdown-menu .dropdown-header").TextContent);
        Assert.Equal("/docs", cut.Find("ul a.dropdown-item").GetAttribute("href"));
        Assert.Single(cut.FindAll("ul > li > hr.dropdown-divider"));
        Assert.Equal("v1", cut.Find("ul .dropdown-item-text").TextContent);
        // Only the button item has an OnClick handler; the link item just navigates through its
        // href.
        cut.Find("ul button.dropdown-item").Click();
        Assert.Equal(1, clicks);
    }

    [Fact]
    public void TreeView_ReportsClickedAndCheckedNodes_AndFoldsChildren()
    {
        var nodes = new List<AvTreeNode> { new() { Text = "Docs", Children = new() { new() { Text = "CV" }, new() { Text = "Tax" } } } };
        AvTreeNode clicked = null;
        List<AvTreeNode> ticked = null;
        var cut = Render<AvTreeView>(p => p.Add(x => x.Nodes, nodes).Add(x => x.SelectionMode, SelectionModeEnum.Multiple)
            .Add(x => x.OnNodeClick, n => clicked = n).Add(x => x.SelectedItemsChanged, l => ticked = l));

        // The tree starts expanded, so index 0 is Docs and index 1 is its first child, CV.
        cut.FindAll(".av-tree-node")[1].Click();
        Assert.Same(nodes[0].Children[0], clicked);
        // In Multiple mode each node gets a checkbox titled with its text; ticking Tax reports
        // only the ticked nodes, not the node that was clicked.
        cut.Find("input[title=Tax]").Change(true);
        Assert.Equal(new[] { "Tax" }, ticked.Select(n => n.Text));
        // The dash icon folds Docs, leaving its two children out of the markup.
        cut.Find("i.bi-dash").Click();
        Assert.Single(cut.FindAll(".av-tree-node"));
    }

    [Fact]
    public void TreeView_InSingleMode_ReportsTheChosenNode()
    {
        var nodes = new List<AvTreeNode> { new() { Text = "A" }, new() { Text = "B" } };
        AvTreeNode chosen = null;
        // Without a SelectionMode, the tree uses radio inputs and reports a single node through
        // SelectedItemChanged.
        var cut = Render<AvTreeView>(p => p.Add(x => x.Nodes, nodes).Add(x => x.SelectedItemChanged, n => chosen = n));

        // Every radio has the same name, so the browser allows only one of them to be on.
        Assert.Single(cut.FindAll("input[type=radio]").Select(r => r.GetAttribute("name")).Distinct());
        cut.Find("input[title=B]").Change("on");
        Assert.Same(nodes[1], chosen);
    }

    [Fact]
    public async Task MultiStep_StartsOnTheFirstStep_MovesToEnabledStepsAndFillsTheProgress()
    {
        var clicked = new List<string>();
        // Only the first step is enabled; it is the one shown active at first, and its
        // PercentageValue of 40 is what the progress bar shows once it is complete.
        var cut = Render<AvMultiStep>(p => p.Add(x => x.ShowProgressbar, true).Add(x => x.OnStepClicked, id => clicked.Add(id))
            .AddChildContent<AvStep>(s => s.Add(x => x.Id, "cart").Add(x => x.Title, "Cart").Add(x => x.PercentageValue, (byte)40).Add(x => x.Enable, true))
            .AddChildContent<AvStep>(s => s.Add(x => x.Id, "pay").Add(x => x.Title, "Pay").Add(x => x.PercentageValue, (byte)60)));
        Assert.Equal("Cart", cut.Find(".av-step.active").TextContent);

        // Clicking a step that is not enabled raises nothing and does not move the active step.
        cut.FindAll(".av-step a")[1].Click();
        Assert.Empty(clicked);
        // SetEnableStep changes component state, so it runs through InvokeAsync on the renderer's
        // dispatcher.
        await cut.InvokeAsync(() => cut.Instance.SetEnableStep("pay"));
        cut.FindAll(".av-step a")[1].Click();
        Assert.Equal(new[] { "pay" }, clicked);
        Assert.Equal("Pay", cut.Find(".av-step.active").TextContent);
        Assert.Single(cut.FindAll(".av-step.active"));

        // SetCompleteStep is called directly, so Render is needed afterwards to see the change.
        cut.Instance.SetCompleteStep("cart");
        cut.Render();
        // The bar width is the completed step's 40, written as width: 40%.
        Assert.Equal("width: 40%", cut.Find(".progress-bar").GetAttribute("style"));
        Assert.Contains("complete", cut.FindAll(".av-step")[0].ClassName);
    }

    [Fact]
    public void Rating_HoverPreviews_AndAClickSetsTheRate()
    {
        var rate = 0;
        // Rate 1 starts with one filled star; RateChanged is the only way the test sees a vote.
        var cut = Render<AvRating>(p => p.Add(x => x.Rate, 1).Add(x => x.RateChanged, r => rate = r));
        int Filled() => cut.FindAll("span.bi-star-fill").Count;
        Assert.Equal(1, Filled());

        // Hovering the fourth star previews four filled stars without changing the rate.
        cut.FindAll("span")[3].MouseOver();
        Assert.Equal(4, Filled());
        // Clicking the third star sets the rate to 3.
        cut.FindAll("span")[2].Click();
        cut.FindAll("span")[4].MouseOver(); // after a vote, hovering changes nothing
        Assert.Equal((3, 3), (rate, Filled()));

        cut.Render(p => p.Add(x => x.Disable, true));
        // bUnit throws MissingEventHandlerException when an element has no handler for the event,
        // so this shows that Disable removes the click handler.
        Assert.Throws<MissingEventHandlerException>(() => cut.FindAll("span")[0].Click());
    }

    [Fact]
    public void Repeater_RepeatsTheTemplate_OrShowsEmptyOrTheSpinner()
    {
        var cut = Render<AvRepeater<string>>(p => p.Add(x => x.DataItems, new List<string> { "Apple", "Fig" }).Add(x => x.ItemTemplate, s => $"<b>{s}</b>"));
        Assert.Equal(new[] { "Apple", "Fig" }, cut.FindAll("b").Select(b => b.TextContent));
        // An empty list shows the empty placeholder, while null (below) shows the loading spinner
        // instead, which keeps 'no data' apart from 'not loaded yet'.
        cut.Render(p => p.Add(x => x.DataItems, new List<string>()));
        cut.Find(".av-empty");
        cut.Render(p => p.Add(x => x.DataItems, (List<string>)null));
        cut.Find(".loader2-container");
    }

    [Fact]
    public void Tooltip_ShowsItsTextBesideTheContent()
    {
        var cut = Render<AvTooltip>(p => p.Add(x => x.Text, "tip").AddChildContent("<b>target</b>"));
        // The tooltip text span comes before the child content inside the wrapper div.
        cut.MarkupMatches("<div class=\"av-tooltip-wrapper\"><span>tip</span><b>target</b></div>");
    }

    [Fact]
    public async Task Countdown_StartsPartWay_AndTicksDown()
    {
        var left = new List<int>();
        var cut = Render<AvCountdown>(p => p.Add(x => x.StartSeconds, 90).Add(x => x.OnRemainSecondsChanged, s => left.Add(s)));
        // Before Start is called, the bar shows StartSeconds of 90 as 01:30.
        Assert.Equal("01:30", cut.Find(".progress-bar").TextContent);

        // Start(120, 90) treats 120 as the full length and 90 as the time left.
        await cut.InvokeAsync(() => cut.Instance.Start(120, 90));
        // The tick is timed, so the assertion is retried for up to three seconds.
        cut.WaitForAssertion(() => Assert.Equal("01:29", cut.Find(".progress-bar").TextContent), TimeSpan.FromSeconds(3));
        Assert.Equal(89, left[0]);
        // 89 of 120 seconds left is about 74.2%, shown as a 74% width.
        Assert.Contains("width: 74%", cut.Find(".progress-bar").GetAttribute("style"));
    }

    [Fact]
    public void StatisticsBox_SpinsUntilAValueArrives_ThenShowsItGrouped()
    {
        var cut = Render<AvStatisticsBox>(p => p.Add(x => x.Title, "Orders").Add(x => x.NavigateUrl, "/orders"));
        // While Value is unset, the box shows a spinner; Find throws if the spinner is absent.
        cut.Find(".spinner-border");
        cut.Render(p => p.Add(x => x.Value, 1234L));
        // 1234 is shown with a thousands separator, and the spinner is gone.
        Assert.Equal("1,234", cut.Find("h2").TextContent);
        Assert.Empty(cut.FindAll(".spinner-border"));
        Assert.Equal("/orders", cut.Find(".av-dashboard-footer a").GetAttribute("href"));
    }

    [Fact]
    public void StatusWidget_PointsUpOrDownByValue()
    {
        // True shows a green up caret and false a red down caret; Find throws if the expected icon
        // is missing.
        Render<AvStatusWidget>(p => p.Add(x => x.Value, true).Add(x => x.Title, "Sales")).Find("i.bi-caret-up-fill.text-success");
        Render<AvStatusWidget>(p => p.Add(x => x.Value, false)).Find("i.bi-caret-down-fill.text-danger");
    }

    [Fact]
    public void MultiSlider_WrapsTheSlides_AndStartsSlickOnThem()
    {
        // Id becomes the container's id, and SlideToShowXL 3 reaches InitSlick in the argument
        // list below.
        var cut = Render<AvMultiSlider>(p => p.Add(x => x.Id, "s1").Add(x => x.SlideToShowXL, (byte)3).Add(x => x.IsRTLLayout, false)
            .AddChildContent("<div>1</div><div>2</div>"));
        Assert.Equal(2, cut.FindAll("#s1 > div").Count);
        // InitSlick is called after a delay with no render after it, so the test polls for it.
        Assert.True(Called(i => i.Identifier == "InitSlick"));
        // The arguments are compared in order against the component's values, so changing the
        // order of InitSlick's parameters breaks this assertion.
        Assert.Equal(new object[] { "#s1", (byte)1, false, true, 3000, false, false, (byte)3, (byte)3, (byte)2, (byte)1, (byte)1, false },
            JSInterop.Invocations.Single(i => i.Identifier == "InitSlick").Arguments);
        Assert.Contains(JSInterop.Invocations, i => i.Identifier == "loadScript" && ((string)i.Arguments[0]).EndsWith("/js/slick/slick.min.js"));
        AssertLoadsShippedCss("slick.min.css");
    }

    [Fact]
    public void CardsSlideshow_ShowsItsIntro_AndStartsSlickUnlessDisabled()
    {
        var cut = Render<AvCardsRotarySlideshow>(p => p.Add(x => x.Id, "c1").Add(x => x.Title, "Books").Add(x => x.NavigateUrl, "/books")
            .Add(x => x.ButtonTitle, "All").AddChildContent("<div>Dune</div>"));
        Assert.Equal("Books", cut.Find("h2").TextContent);
        Assert.Equal("All", cut.Find("a[href='/books']").TextContent);
        // Without IsEnableSlick set, the slideshow starts the slider; the seventh argument must be
        // true.
        Assert.True(Called(i => i.Identifier == "InitSlick" && (bool)i.Arguments[6])); // centre mode

        // With IsEnableSlick false, the cards sit in a plain Bootstrap row and no slider is
        // started, so the only InitSlick call is the first slideshow's.
        var plain = Render<AvCardsRotarySlideshow>(p => p.Add(x => x.Id, "c2").Add(x => x.IsEnableSlick, false).AddChildContent("<div>Dune</div>"));
        Assert.Contains("row", plain.Find("#c2").ClassList);
        Assert.Single(JSInterop.Invocations, i => i.Identifier == "InitSlick");
    }

    [Fact]
    public void TagEditor_AddsTypedTags_RefusesShortOrRepeatedOnes_AndRemovesThem()
    {
        string tags = null;
        // TagsData is a comma-joined string, and TagsDataChanged reports the whole new string
        // after each change.
        var cut = Render<AvTagEditor>(p => p.Add(x => x.TagsData, "net").Add(x => x.TagsDataChanged, t => tags = t));
        // Input only updates the typed text; a tag is added by the button or by Ctrl with Enter.
        cut.Find("input").Input("blazor");
        cut.Find("button[title='CTRL+Enter']").Click();
        Assert.Equal("net,blazor", tags);

        cut.Find("input").Input("net");
        cut.Find("input").KeyDown(new KeyboardEventArgs { Code = "Enter", CtrlKey = true });
        // Adding a tag that is already there is refused, and the duplicate message appears in the
        // div after the input group.
        Assert.Equal(DataDictionary.Duplicate, cut.Find(".input-group + div").TextContent);
        cut.Find("input").Input("x");
        // NumpadEnter works the same as Enter; a single character is under the minimum length of
        // 2, so the message is the MinLength text filled with the tags caption and 2.
        cut.Find("input").KeyDown(new KeyboardEventArgs { Code = "NumpadEnter", CtrlKey = true });
        Assert.Equal(DataDictionary.MinLength.Replace("{0}", DataDictionary.Tags).Replace("{1}", "2"), cut.Find(".input-group + div").TextContent);

        // Removing the first tag, net, leaves only blazor.
        cut.FindAll("button[title=remove]")[0].Click();
        Assert.Equal("blazor", tags);
    }

    [Fact]
    public void TagView_LinksEachTagByTheTemplate_OrShowsADashWhenEmpty()
    {
        // DataItem is split on DelimitedChar, and [TAG] in the template is replaced with each tag.
        var cut = Render<AvTagView>(p => p.Add(x => x.DataItem, "a;b").Add(x => x.DelimitedChar, ';').Add(x => x.NavigateUrlTemplate, "/tags?q=[TAG]"));
        Assert.Equal(new[] { "/tags?q=a", "/tags?q=b" }, cut.FindAll(".av-tag a").Select(a => a.GetAttribute("href")));
        // Whitespace-only data shows a dash instead of tags.
        cut.Render(p => p.Add(x => x.DataItem, " "));
        Assert.Equal("-", cut.Find("div").TextContent);
    }

    [Fact]
    public void InputCheck_ReportsTheTick_AndMarksARequiredBox()
    {
        bool? value = null;
        var cut = Render<AvInputCheck>(p => p.Add(x => x.Title, "Accept").Add(x => x.IsRequired, true).Add(x => x.ValueChanged, v => value = v));
        // A required box carries the required class while it is unticked and required-filled once
        // it is ticked.
        cut.Find("div.required");
        cut.Find("input").Change(true);
        Assert.True(value);
        cut.Find("div.required-filled");

        cut.Render(p => p.Add(x => x.Disabled, true));
        // Disabled removes the change handler, so bUnit throws when the event is fired.
        Assert.Throws<MissingEventHandlerException>(() => cut.Find("input").Change(false));
    }

    [Fact]
    public void InputCheckToggle_ReportsTheSwitch()
    {
        bool? value = null;
        var cut = Render<AvInputCheckToggle>(p => p.Add(x => x.DataOn, "On").Add(x => x.ValueChanged, v => value = v));
        // The label's for attribute points at the input's generated id, and DataOn is carried in
        // data-on.
        Assert.Equal(("On", cut.Find("input").Id), (cut.Find("label").GetAttribute("data-on"), cut.Find("label").GetAttribute("for")));
        cut.Find("input").Change(true);
        Assert.True(value);
    }

    [Fact]
    public void InputCheckText_OffersTheTextWhileTicked_AndClearsItWhenUnticked()
    {
        // Starts with a value that is not empty, so the later empty string proves that the
        // component reported the clear.
        var value = "unchanged";
        var cut = Render<AvInputCheckText>(p => p.Add(x => x.ValueChanged, v => value = v));
        Assert.Empty(cut.FindAll("input[type=text]"));
        cut.Find("input[type=checkbox]").Change(true);
        cut.Find("input[type=text]").Input("Neo");
        Assert.Equal("Neo", value);

        // Value is passed back in, as a parent binding would do, before the box is unticked.
        cut.Render(p => p.Add(x => x.Value, "Neo"));
        cut.Find("input[type=checkbox]").Change(false);
        Assert.Equal("", value);
        Assert.Empty(cut.FindAll("input[type=text]"));
    }

    [Fact]
    public void InputCheckNumber_TakesDigitKeys_AndShowsThemGrouped()
    {
        int value = 0;
        string text = null;
        var cut = Render<AvInputCheckNumber<int>>(p => p.Add(x => x.ValueChanged, v => value = v).Add(x => x.TextChanged, t => text = t));
        // While the box is unticked, the value is shown greyed out and cannot be edited.
        Assert.Equal("0", cut.Find(".form-control.disabled").TextContent);

        cut.Find("input[type=checkbox]").Change(true);
        // Only digit keys change the number; "a" is ignored, so 1, 2, 3 and 4 build 1234.
        foreach (var key in new[] { "1", "2", "a", "3", "4" })
            cut.Find("input:not([type])").KeyDown(new KeyboardEventArgs { Key = key });
        // TextChanged reports the grouped text "1,234" alongside the numeric value.
        Assert.Equal((1234, "1,234"), (value, text));
        // Backspace drops the last digit, so 1234 becomes 123, and no separator is needed below a
        // thousand.
        cut.Find("input:not([type])").KeyDown(new KeyboardEventArgs { Key = "Backspace" });
        Assert.Equal((123, "123"), (value, cut.Find("input:not([type])").GetAttribute("value")));
    }

    [Fact]
    public void InputCheckList_TicksIntoSelectedData_SelectsAll_AndFilters()
    {
        Dictionary<int, string> chosen = null;
        // Each checkbox id is Id followed by the key, as in c1, c2 and c3; QuickSearch adds the
        // filter input.
        var cut = Render<AvInputCheckList<int>>(p => p.Add(x => x.Id, "c").Add(x => x.QuickSearch, true)
            .Add(x => x.DataItems, new Dictionary<int, string> { [1] = "Red", [2] = "Green", [3] = "Blue" })
            .Add(x => x.DisableItems, new Dictionary<int, string> { [3] = "" }).Add(x => x.SelectedDataChanged, d => chosen = d));
        // Keys listed in DisableItems render disabled; the text paired with the key is not used
        // for this.
        Assert.True(cut.Find("#c3").HasAttribute("disabled"));

        cut.Find("#c2").Change(true);
        Assert.Equal(new[] { "Green" }, chosen.Values);
        // The first button selects all three items, including the disabled one, and the second
        // clears the selection.
        cut.FindAll("button")[0].Click();
        Assert.Equal(3, chosen.Count);
        cut.FindAll("button")[1].Click();
        Assert.Empty(chosen);

        // Typing in the search box narrows the visible labels; "Re" leaves only Red.
        cut.Find("input[placeholder]").Input("Re");
        Assert.Equal(new[] { "Red" }, cut.FindAll("label.av-checkbox").Select(l => l.TextContent));
    }

    [Fact]
    public void InputRadioList_ReportsTheChosenKey_AndLocksDisabledItems()
    {
        string chosen = null;
        // SelectedData M preselects that radio, and ids are Id followed by the key.
        var cut = Render<AvInputRadioList<string>>(p => p.Add(x => x.Id, "size").Add(x => x.SelectedData, "M")
            .Add(x => x.DataItems, new Dictionary<string, string> { ["S"] = "Small", ["M"] = "Medium", ["L"] = "Large" })
            .Add(x => x.DisableItems, new Dictionary<string, string> { ["S"] = "" }).Add(x => x.SelectedDataChanged, k => chosen = k));
        Assert.True(cut.Find("#sizeM").HasAttribute("checked"));
        Assert.True(cut.Find("#sizeS").HasAttribute("disabled"));

        // Choosing L reports its key and moves the checked state to that radio.
        cut.Find("#sizeL").Change("on");
        Assert.Equal("L", chosen);
        Assert.True(cut.Find("#sizeL").HasAttribute("checked"));
    }

    [Fact]
    public void PriceView_StrikesTheOldPriceOnlyWhileTheDiscountRuns()
    {
        // Builds the same discount with a chosen current date, so only the date decides whether
        // the discount shows.
        IRenderedComponent<AvPriceView> On(string today) => Render<AvPriceView>(p => p.Add(x => x.Price, "1200").Add(x => x.DiscountPrice, "990")
            .Add(x => x.DiscountPercent, (byte)17).Add(x => x.CurrencyTitle, "EUR")
            .Add(x => x.DiscountStartDate, "2024-01-01").Add(x => x.DiscountEndDate, "2024-01-31").Add(x => x.CurrentDate, today));

        // On the discount's last day the old price is struck through and the badge shows the
        // percent sign before 17; the end date counts as still inside the discount.
        var during = On("2024-01-31");
        Assert.Equal(("1200", "%17"), (during.Find("del").TextContent, during.Find(".badge").TextContent));
        Assert.StartsWith("990", during.Find(".h3").TextContent);
        // The day after the end, nothing is struck through and the main price is back to 1200.
        var after = On("2024-02-01");
        Assert.Empty(after.FindAll("del"));
        Assert.StartsWith("1200", after.Find(".h3").TextContent);
    }

    [Fact]
    public void RemainingTime_CountsTheDaysHoursAndMinutesLeft()
    {
        // The end is set 2 days, 3 hours and 1 minute ahead; by the time the component measures,
        // part of that minute has passed, so the minutes read 0.
        var cut = Render<AvRemainingTime>(p => p.Add(x => x.EndDate, DateTime.Now.AddDays(2).AddHours(3).AddMinutes(1)));
        // The first three spans hold days, hours and minutes; the retry gives the component's
        // first update time to arrive.
        cut.WaitForAssertion(() => Assert.Equal(new[] { "2", "3", "0" }, cut.FindAll("span").Take(3).Select(s => s.TextContent)), TimeSpan.FromSeconds(3));
    }

    [Fact]
    public void ColorView_PaintsTheColour_AndTogglesSelectionOnClick()
    {
        var changes = 0;
        var cut = Render<AvColorView>(p => p.Add(x => x.Color, "Teal").Add(x => x.Title, "Teal").Add(x => x.IsSelectable, true)
            .Add(x => x.SelectedChanged, () => changes++));
        // The colour name is written into an inline background style in lower case.
        Assert.Equal("background:teal", cut.Find(".av-color-view-circle").GetAttribute("style"));
        // Clicking raises SelectedChanged once and marks the view active, since IsSelectable is
        // set.
        cut.Find("span").Click();
        Assert.Equal(1, changes);
        cut.Find(".av-color-view.active");
    }

    [Fact]
    public void Hint_ShowsAnIconAndTheText()
    {
        Render<AvHint>(p => p.Add(x => x.Hint, "Eight characters"))
            .MarkupMatches("<span class=\"text-muted txt-sm\"><i class=\"bi-info-circle me-1\"></i>Eight characters</span>");
    }

    [Fact]
    public void Spinner_ClassesFollowTypeAndSize()
    {
        // Ring maps to the loader0 classes and WH64 adds the wh64 size class to the container.
        Render<AvSpinner>(p => p.Add(x => x.SpinnerType, SpinnerTypeEnum.Ring).Add(x => x.Size, SpinnerSizeEnum.WH64))
            .MarkupMatches("<div class=\"loader0-container wh64\"><div class=\"loader0\"></div></div>");
    }

    [Fact]
    public void Navigation_LinksAllButTheLastCrumb_AndGrowsAndShrinks()
    {
        var crumbs = new List<NavigationData> { new() { Title = "Home", NavigationUrl = "/" }, new() { Title = "Books", NavigationUrl = "/books" } };
        var cut = Render<AvNavigation>(p => p.Add(x => x.DataItems, crumbs));
        // Every crumb but the last is a link, so with two crumbs only Home is linked.
        Assert.Equal(new[] { "Home" }, cut.FindAll(".breadcrumb-item a").Select(a => a.TextContent));

        // AddNewLink appends a crumb; Render is needed afterwards to see it.
        cut.Instance.AddNewLink("Dune", "/books/dune");
        cut.Render();
        Assert.Equal(new[] { "Home", "Books" }, cut.FindAll(".breadcrumb-item a").Select(a => a.TextContent));
        // The new last crumb, Dune, is shown as plain text, and Books becomes a link.
        Assert.Equal("Dune", cut.FindAll(".breadcrumb-item").Last().TextContent);

        // Two removals drop Dune and Books, leaving Home as the only crumb.
        cut.Instance.RemoveLastItem();
        cut.Instance.RemoveLastItem();
        cut.Render();
        Assert.Equal("Home", cut.Find(".breadcrumb-item").TextContent);
    }

    [Fact]
    public void IconLabel_PutsTheIconBeforeTheTitle()
    {
        // ContainerType Span picks a span as the wrapper, and the icon is given the ctx-icon and
        // me-1 classes.
        Render<AvIconLabel>(p => p.Add(x => x.IconCssClass, "bi-person").Add(x => x.Title, "Profile").Add(x => x.ContainerType, ContainerTypeEnum.Span))
            .MarkupMatches("<span><i class=\"bi-person ctx-icon me-1\"></i>Profile</span>");
    }

    [Fact]
    public void IconLink_IsAThemedLinkThatRaisesOnLinkClick()
    {
        var clicks = 0;
        var cut = Render<AvIconLink>(p => p.Add(x => x.IconCssClass, "bi-github").Add(x => x.NavigationUrl, "/src").Add(x => x.Theme, ThemeTypeEnum.Dark)
            .Add(x => x.LinkType, OpenLinkTypeEnum.NewTab).Add(x => x.OnLinkClick, () => clicks++));
        var link = cut.Find("a");
        // Theme Dark maps to btn btn-dark and NewTab to target _blank.
        Assert.Equal(("btn btn-dark", "_blank", "/src"), (link.ClassName, link.GetAttribute("target"), link.GetAttribute("href")));
        Assert.NotNull(link.QuerySelector("i.bi-github"));
        link.Click();
        Assert.Equal(1, clicks);
    }

    [Fact]
    public void SearchAndFilterLinkButtons_LinkAndRaiseOnClick_IconOnlyWithoutCaption()
    {
        var clicks = 0;
        var search = Render<AvSearchLinkButton>(p => p.Add(x => x.NavigateUrl, "/search").Add(x => x.OnClick, () => clicks++));
        // Without a caption set, the search button shows the Search text from DataDictionary
        // beside its icon.
        Assert.Equal(DataDictionary.Search, search.Find("a[href='/search']").TextContent);
        Assert.NotNull(search.Find("a").QuerySelector("i.bi-search"));
        search.Find("a").Click();

        var filter = Render<AvFilterLinkButton>(p => p.Add(x => x.NavigateUrl, "/filter").Add(x => x.IconOnly, true).Add(x => x.OnClick, () => clicks++));
        // IconOnly drops the caption text and adds the btn-xs size class.
        Assert.Equal(("", true), (filter.Find("a").TextContent, filter.Find("a").ClassList.Contains("btn-xs")));
        Assert.NotNull(filter.Find("a").QuerySelector("i.bi-funnel-fill"));
        filter.Find("a").Click();
        // One click on each button makes two, so both raise OnClick while still linking to their
        // URLs.
        Assert.Equal(2, clicks);
    }

    [Fact]
    public void EditForm_SubmitsOnlyValidInput_AndKeepsItInSessionStorageMeanwhile()
    {
        var person = new Person { Id = 7 };
        var outcome = "";
        // StateSaverInterval of 50 makes the form save its model to sessionStorage on a short
        // timer while it is being edited.
        var cut = Render<AvEditForm>(p => p.Add(x => x.Model, person).Add(x => x.FormMode, FormEditorModeEnum.Insert).Add(x => x.StateSaverInterval, 50)
            .Add(x => x.OnValidSubmit, _ => outcome = "valid").Add(x => x.OnInvalidSubmit, _ => outcome = "invalid")
            .Add(x => x.ChildContent, _ => b => { b.OpenComponent<DataAnnotationsValidator>(0); b.CloseComponent(); }));

        // Name is still null, so the DataAnnotationsValidator fails the Required check and
        // OnInvalidSubmit runs.
        cut.Find("form").Submit();
        Assert.Equal("invalid", outcome);
        person.Name = "Ann";
        // The timed save is stored under the key "Person" and holds the model's current values, so
        // it includes Ann once Name is set.
        Assert.True(Called(i => i.Identifier == "sessionStorage.setItem" && (string)i.Arguments[0] == "Person" && ((string)i.Arguments[1]).Contains("Ann")));

        cut.Find("form").Submit();
        Assert.Equal("valid", outcome);
        // After a valid submit, the saved input is removed from sessionStorage.
        Assert.Contains(jsRuntime.Invocations(), i => i.Identifier == "sessionStorage.removeItem" && (string)i.Arguments[0] == "Person");
    }

    [Fact]
    public void EditForm_InEditMode_RestoresTheKeptInput()
    {
        // The saved state is for record 7 in edit mode, which matches the model below.
        var kept = new StateData { Id = "7", FormMode = FormEditorModeEnum.Edit, Data = "{\"Id\":7,\"Name\":\"Ann\"}" };
        // The setup returns the serialized state when the form reads "Person" from sessionStorage.
        JSInterop.Setup<string>("sessionStorage.getItem", "Person").SetResult(kept.Serialize());
        var person = new Person { Id = 7 };
        var cut = Render<AvEditForm>(p => p.Add(x => x.Model, person).Add(x => x.FormMode, FormEditorModeEnum.Edit));
        // The restore runs after the asynchronous read, so the assertion is retried until Name has
        // been filled in.
        cut.WaitForAssertion(() => Assert.Equal("Ann", person.Name));
    }

    [Fact]
    public void EditForm_InEditMode_LeavesInputKeptForAnotherRecordAlone()
    {
        // The saved state belongs to record 8, while the model being edited is record 7.
        var kept = new StateData { Id = "8", FormMode = FormEditorModeEnum.Edit, Data = "{\"Id\":8,\"Name\":\"Ann\"}" };
        JSInterop.Setup<string>("sessionStorage.getItem", "Person").SetResult(kept.Serialize());
        var person = new Person { Id = 7, Name = "Bob" };
        Render<AvEditForm>(p => p.Add(x => x.Model, person).Add(x => x.FormMode, FormEditorModeEnum.Edit).Add(x => x.StateSaverInterval, 50));

        // Autosave starts only once the kept input has been restored or passed over.
        Assert.True(Called(i => i.Identifier == "sessionStorage.setItem"));
        // Because the Ids differ, the saved input is passed over, and the model keeps its own Id
        // and Name.
        Assert.Equal((7, "Bob"), (person.Id, person.Name));
    }
}
