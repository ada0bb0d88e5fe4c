/*
 * Renders a label, aligned according to TextAlign, with an optional tooltip icon. The tooltip
 * class comes from the default theme once at initialization. The alignment class is recomputed on
 * every parameter update.
 */
using ObraZo.Orca.UI.Common.Skin;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace ObraZo.Orca.UI.Components.Label
{
    public class AvLabel : ComponentBase
    {
        /// <summary>
        /// The [THEME] placeholder is replaced with the default theme name in OnInitialized.
        /// </summary>
        private const string cTipClass = "av-tip-[THEME]";
        private const string cIconCssClass = "bi-question-circle-fill";

        [Parameter] public string ForId { get; set; }

        [Parameter] public string Title { get; set; }

        [Parameter] public string CssClass { get; set; }

        [Parameter] public string IconCssClass { get; set; } = cIconCssClass;

        [Parameter] public string Tooltip { get; set; }

        [Parameter] public TextAlignEnum TextAlign { get; set; }

        private string tipClass = "";
        private string alignClass = "";

        #region Life Cycle

        protected override void OnInitialized()
        {
            tipClass = cTipClass.Replace("[THEME]", SkinHelper.GetDefaultThemeName());
            // Adds full width once at initialization when an alignment class applies, giving the
            // text alignment room to take effect. A TextAlign changed later does not add or remove
            // it.
            if (!string.IsNullOrEmpty(SkinHelper.GetAlignClassByTextAlign(TextAlign))) CssClass += " w-100";
        }

        protected override void OnParametersSet()
        {
            alignClass = SkinHelper.GetAlignClassByTextAlign(TextAlign);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            var seq = 0;
            builder.OpenElement(++seq, "label");
            // TrimEnd drops the trailing space when there is no alignment class, so "x " becomes
            // "x".
            builder.AddAttribute(++seq, "class", (CssClass + " " + alignClass).TrimEnd());
            builder.AddAttribute(++seq, "for", ForId);
            builder.AddContent(++seq, Title);

            // Only a null Tooltip hides the icon. An empty string still renders it.
            if (this.Tooltip is not null)
            {
                builder.OpenElement(++seq, "span");
                builder.AddAttribute(++seq, "class", $"{tipClass} ms-1");
                builder.AddAttribute(++seq, "data-tip", this.Tooltip);
                builder.OpenElement(++seq, "i");
                builder.AddAttribute(seq, "class", IconCssClass);
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
        }

        #endregion
    }
}
