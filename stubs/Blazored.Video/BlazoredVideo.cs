// Stand-in of Blazored.Video's BlazoredVideo, which no registry here serves: the client only
// hands it attributes and <source> children, so it renders them on a plain <video> element.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Blazored.Video;

public class BlazoredVideo : ComponentBase
{
    [Parameter]
    public RenderFragment? ChildContent { get; set; }

    /// <summary>
    /// Every other attribute (class, controls, Autoplay, ...) goes on the element as given; a
    /// false boolean leaves its attribute out.
    /// </summary>
    [Parameter(CaptureUnmatchedValues = true)]
    public IDictionary<string, object>? Attributes { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "video");
        builder.AddMultipleAttributes(1, Attributes);
        builder.AddContent(2, ChildContent);
        builder.CloseElement();
    }
}
