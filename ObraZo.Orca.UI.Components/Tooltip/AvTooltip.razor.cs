/*
 * Renders ChildContent inside a div.av-tooltip-wrapper, preceded by a span that holds Text.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ObraZo.Orca.UI.Components.Tooltip;

public class AvTooltip : ComponentBase
{
    [Parameter]
    public RenderFragment ChildContent { get; set; }

    [Parameter]
    public string Text { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The counter gives the div 0, its class 1, the span 2, the text 3 and ChildContent 4 on
        // every render, since no branch skips a step.
        var seq = 0;

        builder.OpenElement(seq++, "div");
        builder.AddAttribute(seq++, "class", "av-tooltip-wrapper");

        // render text
        builder.OpenElement(seq++, "span");
        builder.AddContent(seq++, Text);
        builder.CloseElement();

        // render main content
        builder.AddContent(seq++, ChildContent);

        builder.CloseElement();

        base.BuildRenderTree(builder);
    }
}
