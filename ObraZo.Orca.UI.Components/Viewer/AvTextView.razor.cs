/*
 * Renders Text after passing it through DecorateText with ShowEmptyText and EmptyText, wrapped in
 * a div only when CssClass is set.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using ObraZo.Orca.Assistant;

namespace ObraZo.Orca.UI.Components.Viewer;

public class AvTextView : ComponentBase
{
    [Parameter]
    public string CssClass { get; set; }

    [Parameter]
    public string Text { get; set; }

    [Parameter]
    public bool ShowEmptyText { get; set; } = true;

    [Parameter]
    public string EmptyText { get; set; } = "-";

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        var seq = 0;
        if (!string.IsNullOrEmpty(CssClass))
        {
            builder.OpenElement(seq++, "div");
            builder.AddAttribute(seq++, "class", CssClass);
        }

        var view = Text.DecorateText(ShowEmptyText, EmptyText);
        // The cast inserts the result as markup rather than as encoded text. With a CssClass this
        // content gets sequence 2, and without one it gets 0.
        builder.AddContent(seq++, (MarkupString)view);

        if (!string.IsNullOrEmpty(CssClass))
        {
            builder.CloseElement();
        }
    }
}
