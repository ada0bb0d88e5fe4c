/*
 * Renders a plain page frame, a main div holding a padded content div around Body, which the
 * Layout attribute places inside OrcaBaseLayout.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ObraZo.Orca.Client.Layout;

[Layout(typeof(OrcaBaseLayout))]
public class MainLayout : OrcaBaseLayout
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "main");

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "content px-4");
        builder.AddContent(4, Body);
        builder.CloseElement();

        builder.CloseElement();
    }
}
