/*
 * Supplies a stripped-down frame for printable pages: the logo linking home, and the page content
 * inside a padded main area. It leaves out the header menus, footer and toast list that
 * OrcaBaseLayout adds.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ObraZo.Orca.Client.Layout;

public class PrintLayout : ComponentBase
{
    /// <summary>
    /// Declared here because this class derives from ComponentBase, which, unlike
    /// LayoutComponentBase, does not provide Body.
    /// </summary>
    [Parameter] public RenderFragment Body { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "av-tp-nav");
        builder.OpenElement(2, "a");
        builder.AddAttribute(3, "href", "/");
        builder.AddAttribute(4, "title", "Home Page");
        builder.OpenElement(5, "img");
        builder.AddAttribute(6, "src", "/img/Portal/Logo/internship-logo.png");
        builder.AddAttribute(7, "class", "brand-logo");
        builder.AddAttribute(8, "alt", "Logo");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        builder.AddMarkupContent(9, "\n");
        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "class", "main");
        builder.OpenElement(12, "div");
        builder.AddAttribute(13, "class", "content px-4");
        builder.AddContent(14, Body);
        builder.CloseElement();
        builder.CloseElement();
    }
}
