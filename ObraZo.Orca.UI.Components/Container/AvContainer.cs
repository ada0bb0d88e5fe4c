/*
 * Wraps child content in two nested divs, outer then inner, each taking its CSS class from a
 * parameter so callers can restyle both layers.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;



namespace ObraZo.Orca.UI.Components.Container;

public class AvContainer : ComponentBase
{
    [Parameter]
    public RenderFragment ChildContent { get; set; }


    [Parameter]
    public string OuterCssClass { get; set; } = "av-container-shd";


    [Parameter]
    public string InnerCssClass { get; set; } = "av-container-box";


    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The running counter yields sequence numbers 1 to 4 for the two divs and their class
        // attributes.
        var index = 0;
        builder.OpenElement(++index, "div");
        builder.AddAttribute(++index, "class", OuterCssClass);

        builder.OpenElement(++index, "div");
        builder.AddAttribute(++index, "class", InnerCssClass);

        builder.AddContent(index, ChildContent);

        // The two closes pair with the opens in reverse order: inner div first, then outer.
        builder.CloseElement();

        builder.CloseElement();
    }
}
