/*
 * Renders a table row around ChildContent, adding the table-selectedrow class when Selected is
 * true.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ObraZo.Orca.UI.Components.Table;

public class AvTableRow : ComponentBase
{
    [Parameter]
    public bool Selected { get; set; }

    [Parameter]
    public string? CssClass { get; set; }

    [Parameter]
    public RenderFragment? ChildContent { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sequence counter, advanced before each frame.
        int breder_count = 0;

        builder.OpenElement(++breder_count, "tr");
        // Example: CssClass null and Selected true give "table-selectedrow"; both unset leave no
        // class attribute.
        string simpleTrCssClass = (CssClass + (Selected ? " table-selectedrow" : "")).Trim();
        if (!string.IsNullOrEmpty(simpleTrCssClass))
            builder.AddAttribute(++breder_count, "class", simpleTrCssClass);
        builder.AddContent(++breder_count, ChildContent);
        builder.CloseElement();
    }
}
