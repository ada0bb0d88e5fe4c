/*
 * Renders a waiting overlay: an outer covering div holds a centred block with a heading for the
 * message, an optional description paragraph and an animated line image. The parameters are read
 * only while the tree is built, so a changed value shows up on the next render.
 */
using ObraZo.Orca.Translation;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ObraZo.Orca.Client.Component.Core.Waiting
{
    public class Waiting1 : ComponentBase
    {
        [Parameter] public string WaitingMessgae { get; set; } = DataDictionary.PleaseWait;
        [Parameter] public string WaitingDescription { get; set; } = "";
        [Parameter] public string HeaderCssClass { get; set; } = "";
        [Parameter] public string TextCssClass { get; set; } = "";

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "pos-absolute pos-fill cbg-white-o90 valign-center");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "center");

            builder.OpenElement(4, "h2");
            builder.AddAttribute(5, "class", HeaderCssClass);
            builder.AddContent(6, WaitingMessgae);
            builder.CloseElement();

            // The paragraph is emitted only when the description has visible text. Null, empty or
            // whitespace-only values skip it, and the image after it keeps its fixed sequence
            // numbers either way.
            if (!string.IsNullOrWhiteSpace(WaitingDescription))
            {
                builder.OpenElement(7, "p");
                builder.AddAttribute(8, "class", TextCssClass);
                builder.AddContent(9, WaitingDescription);
                builder.CloseElement();
            }

            builder.OpenElement(10, "img");
            builder.AddAttribute(11, "src", "img/general/waiting/line-waiting.gif");
            builder.AddAttribute(12, "class", "mt-2");
            builder.CloseElement();

            // These two closes end the centred div and then the outer overlay div, matching the
            // two opens at the top.
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
