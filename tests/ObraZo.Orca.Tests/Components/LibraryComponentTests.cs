/*
 * Renders shared library components with bUnit and drives them as a user would. Each test renders
 * a component with parameters and clicks or types into its markup. Where it matters, the test
 * renders again with new parameters, as a parent's binding would. It then checks the values the
 * component's callbacks collected, or the markup that results.
 */
using Bunit;
using Microsoft.AspNetCore.Components;
using ObraZo.Orca.UI.Common.Skin;
using ObraZo.Orca.UI.Components.Button;
using ObraZo.Orca.UI.Components.Input;
using ObraZo.Orca.UI.Components.Pagination;
using Xunit;

namespace ObraZo.Orca.Tests.Components;

public class LibraryComponentTests : BunitContext
{
    /// <summary>
    /// Loose mode gives default results to JavaScript calls the test has not set up, where strict
    /// mode would throw on the first such call.
    /// </summary>
    public LibraryComponentTests() => JSInterop.Mode = JSRuntimeMode.Loose;

    [Fact]
    public void Pagination_ClickingAPageRaisesIt_AndDisabledOrCurrentLinksDoNot()
    {
        // Collects every page number the pager raises, so the test can show that disabled or
        // current links raise nothing.
        var selected = new List<int>();
        var cut = Render<AvPagination>(p => p
            .Add(x => x.TotalPages, 5)
            .Add(x => x.CurrentPage, 1)
            .Add(x => x.SelectedPageChanged, (int page) => selected.Add(page)));

        // previous, pages 1..4 (radius 3), next
        Assert.Equal(6, cut.FindAll("li").Count);
        cut.FindAll("li")[0].Click(); // previous on page 1: disabled
        cut.FindAll("li")[1].Click(); // the current page
        Assert.Empty(selected);

        // Index 3 is page 3: index 0 is the previous link, so page n sits at index n.
        cut.FindAll("li")[3].Click();
        Assert.Equal(new[] { 3 }, selected);
        cut.Render(p => p.Add(x => x.CurrentPage, 3)); // the page passes the chosen page back
        // The next link is last in the list. From page 3 it raises 4, which shows that next counts
        // from the page the parent passed back.
        cut.FindAll("li").Last().Click(); // next from page 3
        Assert.Equal(new[] { 3, 4 }, selected);
    }

    [Fact]
    public void EditButton_TurnedIconOnlyByTheParent_DropsItsLabelAndKeepsTheExtraSmallSize()
    {
        var cut = Render<AvEditButton>(p => p.Add(x => x.Size, SizeEnum.Large));
        Assert.Equal("Edit", cut.Find("button").TextContent.Trim());

        // Size stays Large in this render, so the asserts show that IconOnly wins over it with the
        // extra-small class.
        cut.Render(p => p.Add(x => x.Size, SizeEnum.Large).Add(x => x.IconOnly, true));
        Assert.Equal("", cut.Find("button").TextContent.Trim());
        Assert.Contains("btn-xs", cut.Find("button").ClassList);
        Assert.DoesNotContain("btn-lg", cut.Find("button").ClassList);
    }

    [Fact]
    public void InputText_TypingRaisesValueChanged()
    {
        string bound = null;
        var cut = Render<AvInputText>(p => p
            .Add(x => x.Value, "old")
            .Add(x => x.ValueChanged, (string v) => bound = v));

        cut.Find("input").Input("new value");
        Assert.Equal("new value", bound);
    }

    [Fact]
    public void InputText_InlineMode_StaysEditableWhileTheParentPassesTheTypedValueBack()
    {
        string bound = null;
        var cut = Render<AvInputText>(p => p
            .Add(x => x.InlineMode, true)
            .Add(x => x.PlaceHolder, "click to edit")
            .Add(x => x.ValueChanged, (string v) => bound = v));

        // The test clicks the inline block before it types. It then renders again with the bound
        // value, to check that the typed text survives the parent's re-render.
        cut.Find("div.av-inline-input").Click();
        cut.Find("input").Input("a");
        cut.Render(p => p.Add(x => x.Value, bound)); // the parent's @bind re-render
        Assert.Equal("a", cut.Find("input").GetAttribute("value"));
    }
}
