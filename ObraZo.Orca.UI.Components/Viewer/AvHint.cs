/*
 * Renders a hint as a span with an icon element before the text. The default classes give muted
 * small text with an info icon, and fixed sequence numbers match the fixed structure.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ObraZo.Orca.UI.Components.Viewer;

public class AvHint : ComponentBase
{
    #region Parameter
    [Parameter] public string Hint { get; set; }
    [Parameter] public string CssClass { get; set; } = "text-muted txt-sm";
    [Parameter] public string IconCssClass { get; set; } = "bi-info-circle me-1";
    #endregion

    #region Build View
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "span");
        builder.AddAttribute(1, "class", CssClass);
        builder.OpenElement(2, "i");
        builder.AddAttribute(3, "class", IconCssClass);
        builder.CloseElement();
        builder.AddContent(4, Hint);
        builder.CloseElement();
    }
    #endregion
}
