/*
 * Renders a waiting block with a heading, an optional description and a different animated image,
 * placed fixed or absolute through the Position parameter. The setter maps the enum to a class
 * kept in positionCssClass, and BuildRenderTree puts that class in front of " valign-center" on
 * the outer div. No fill or background classes are added, so the block does not cover its
 * container the way the overlays do.
 */
using ObraZo.Orca.Client.EnumDefintion;
using ObraZo.Orca.Translation;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ObraZo.Orca.Client.Component.Core.Waiting
{
    public class Waiting3 : ComponentBase
    {
        /// <summary>
        /// This starts empty even though _Position defaults to Absolute. Until Position is
        /// assigned, the outer div's class is just " valign-center", with no placement class.
        /// </summary>
        private string positionCssClass = "";
        private ElementPosition _Position = ElementPosition.Absolute;

        [Parameter]
        public ElementPosition Position
        {
            set
            {
                // Fixed gives "pos-fixed" and Absolute gives "pos-absolute". Other values keep
                // whichever class was set before.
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
            get { return _Position; }
        }

        [Parameter] public string WaitingMessgae { get; set; } = DataDictionary.PleaseWait;
        [Parameter] public string WaitingDescription { get; set; } = "";
        [Parameter] public string HeaderCssClass { get; set; } = "";
        [Parameter] public string TextCssClass { get; set; } = "";

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", positionCssClass + " valign-center");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "center");

            builder.OpenElement(4, "h2");
            builder.AddAttribute(5, "class", HeaderCssClass);
            builder.AddContent(6, WaitingMessgae);
            builder.CloseElement();

            // Null, empty or whitespace-only descriptions skip the paragraph.
            if (!string.IsNullOrWhiteSpace(WaitingDescription))
            {
                builder.OpenElement(7, "p");
                builder.AddAttribute(8, "class", TextCssClass);
                builder.AddContent(9, WaitingDescription);
                builder.CloseElement();
            }

            builder.OpenElement(10, "img");
            builder.AddAttribute(11, "src", "img/general/waiting/aryaloading.gif");
            builder.AddAttribute(12, "class", "mt-2");
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
