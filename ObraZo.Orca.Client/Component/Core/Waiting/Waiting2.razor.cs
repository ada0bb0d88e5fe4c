/*
 * Renders the same waiting overlay as a heading, an optional description and an animated image,
 * but lets the caller choose whether the covering div is placed fixed or absolute. The Position
 * setter turns the enum into a CSS class and keeps it in positionCssClass. BuildRenderTree then
 * puts that class in front of the overlay's other classes, so a new Position reaches the markup on
 * the next render.
 */
using ObraZo.Orca.Client.EnumDefintion;
using ObraZo.Orca.Translation;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ObraZo.Orca.Client.Component.Core.Waiting
{
    public class Waiting2 : ComponentBase
    {
        /// <summary>
        /// Starts with the class matching the default Position and is updated by the Position
        /// setter.
        /// </summary>
        private string positionCssClass = "pos-absolute";
        /// <summary>
        /// This default does not run the setter, so positionCssClass is initialised to match it.
        /// </summary>
        private ElementPosition _Position = ElementPosition.Absolute;

        [Parameter]
        public ElementPosition Position
        {
            // Fixed yields "pos-fixed" and Absolute yields "pos-absolute". Any other value is
            // stored in _Position but leaves the class chosen earlier in place.
            set
            {
                _Position = value;

                switch (value)
                {
                    case ElementPosition.Fixed:
                        positionCssClass = "pos-fixed";
                        break;

                    case ElementPosition.Absolute:
                        positionCssClass = "pos-absolute";
                        break;
                };
            }
            // The getter returns the stored enum, not the CSS class derived from it.
            get { return _Position; }
        }

        [Parameter] public string WaitingMessgae { get; set; } = DataDictionary.PleaseWait;
        [Parameter] public string WaitingDescription { get; set; } = "";
        [Parameter] public string HeaderCssClass { get; set; } = "";
        [Parameter] public string TextCssClass { get; set; } = "";

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The outer div covers its container with a translucent white background. The centred
            // inner div carries the heading, the optional paragraph and the image.
            builder.OpenElement(0, "div");
            // The space keeps the placement class apart from the others.
            builder.AddAttribute(1, "class", positionCssClass + " pos-fill cbg-white-o90 valign-center");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "center");

            builder.OpenElement(4, "h2");
            builder.AddAttribute(5, "class", HeaderCssClass);
            builder.AddContent(6, WaitingMessgae);
            builder.CloseElement();

            // Null, empty or whitespace-only descriptions produce no paragraph element, while the
            // image below keeps its sequence numbers.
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

            // These closes end the centred div and then the outer overlay div, in that order.
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
