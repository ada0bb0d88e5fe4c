/*
 * Renders the static welcome page at /member/welcome inside the member layout: one row with the
 * translated welcome message on one side and a fixed welcome image on the other.
 */
using ObraZo.Orca.Client.Infrastructure.PageBase;
using ObraZo.Orca.Client.Layout;
using ObraZo.Orca.Helpers.Infrastructure.Attributes;
using ObraZo.Orca.Translation;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ObraZo.Orca.Client.Pages.Member
{
    [Route("/member/welcome")]

    [Roles(false, new[] { "MemberRole" })]
    [Layout(typeof(MemberLayout))]
    public class Welcome : MemberPage
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "container my-4");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "row");
            // The col-12 col-sm-6 classes stack the text and the image on narrow screens and put
            // them side by side from the small breakpoint up.
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "col-12 col-sm-6");
            builder.OpenElement(6, "p");
            builder.AddContent(7, SystemMessages.Message2015);
            builder.CloseElement();
            builder.CloseElement();
            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "col-12 col-sm-6");
            builder.OpenElement(11, "img");
            // w-100 stretches the image to the full width of its column.
            builder.AddAttribute(12, "class", "w-100");
            builder.AddAttribute(13, "src", "/img/Portal/default/Welcome.jpg");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
