/*
 * Renders a list header bar: a row with a title column, holding an optional icon and the Title
 * text, and an action column holding ChildContent. The icon markup is built once in
 * OnInitializedAsync and inserted as raw markup during rendering.
 */
using ObraZo.Orca.UI.Common.Resource;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ObraZo.Orca.UI.Components.Table;

public class AvTableHeader : ComponentBase
{
    /// <summary>
    /// The default title comes from the DataDictionary resources.
    /// </summary>
    [Parameter]
    public string Title { get; set; } = DataDictionary.ListTitle;

    [Parameter]
    public RenderFragment? ChildContent { get; set; }

    [Parameter]
    public string CssClass { get; set; } = "av-table-header";

    [Parameter]
    public string TitleColCssClass { get; set; } = "col-12 col-sm-8 col-md-9 col-lg-11";
    [Parameter]
    public string TitleCssClass { get; set; } = "h3";
    [Parameter]
    public bool ShowIcon { get; set; } = true;
    [Parameter]
    public string? IconCssClass { get; set; }

    [Parameter]
    public string ActionColCssClass { get; set; } = "col-12 col-sm-4 col-md-3 col-lg-1";

    /// <summary>
    /// Margin class appended after the icon class, separating the icon from the title.
    /// </summary>
    private const string cIconDefaultMargin = " me-2";
    private string iconElement = "";

    protected override Task OnInitializedAsync()
    {
        // The default bi-list icon is used when IconCssClass is empty.
        if (ShowIcon)
        {
            // Example: with IconCssClass null the placeholders become "<i class='bi-list
            // me-2'></i>"; when ShowIcon is false the string stays empty and nothing is inserted.
            iconElement = "<i class='[ICONCLASS][MARGIN]'></i>"
                .Replace("[ICONCLASS]", string.IsNullOrEmpty(this.IconCssClass) ? "bi-list" : this.IconCssClass)
                .Replace("[MARGIN]", cIconDefaultMargin);
        }

        return base.OnInitializedAsync();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", CssClass);

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "row");

        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", TitleColCssClass);
        builder.OpenElement(6, "h2");
        builder.AddAttribute(7, "class", TitleCssClass);
        // The markup is written unescaped; it only contains the icon element built above.
        builder.AddContent(8, (MarkupString)iconElement);
        // A literal space separates the icon from the title text.
        builder.AddContent(9, " ");
        builder.AddContent(10, Title);
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(12, "div");
        builder.AddAttribute(13, "class", ActionColCssClass);
        // ChildContent fills the action column sized by ActionColCssClass.
        builder.AddContent(14, ChildContent);
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
    }
}
