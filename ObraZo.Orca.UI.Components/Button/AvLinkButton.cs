/*
 * Renders an anchor styled as a Bootstrap button, holding icon markup and text, or child content
 * when both are empty. The target is chosen from LinkType, and clicks are dropped while disabled.
 * OnInitialized validates NavigateUrl and builds the theme, margin, size and width classes plus
 * the icon markup only once. BuildRenderTree combines those cached strings with the current Text,
 * CssClass, Disabled, Visible and LinkType on every render.
 */
using ObraZo.Orca.UI.Common.EnumDefintion;
using ObraZo.Orca.UI.Common.Skin;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components.Web;

namespace ObraZo.Orca.UI.Components.Button
{
    public class AvLinkButton : ComponentBase
    {
        /// <summary>
        /// Template whose placeholders are filled in OnInitialized. With a theme class X and
        /// IsDefaultMargin true, it becomes "btn btn-X mb-1".
        /// </summary>
        private const string cDefaultCssClass = "btn btn-[THEME][MARGIN]";
        /// <summary>
        /// Icon template. Its margin placeholder gets the end margin only when text follows the
        /// icon.
        /// </summary>
        private const string cIconMarkup = "<i class='[ICONCLASS][MARGIN]'></i>";
        private const string cBtnDefaultMargin = " mb-1";
        private const string cIconDefaultMargin = " me-2";

        private string btnIcon = "";
        private string btnCssClass;
        private string btnCssSize;
        private string btnCssWidth;


        [Parameter]
        public bool Visible { get; set; } = true;

        [Parameter]
        public string Text { get; set; }

        [Parameter]
        public OpenLinkTypeEnum LinkType { get; set; } 

        [Parameter]
        public string NavigateUrl { get; set; }

        [Parameter]
        public bool IsDefaultMargin { get; set; } = true;       

        [Parameter]
        public ThemeTypeEnum? Theme { get; set; }

        [Parameter]
        public SizeEnum Size { get; set; }

        [Parameter]
        public bool FullWidth { get; set; }

        [Parameter]
        public string CssClass { get; set; }

        [Parameter]
        public bool Disabled { get; set; } = false;

        [Parameter]
        public string IconCssClass { get; set; }

        [Parameter]
        public RenderFragment ChildContent { get; set; }


        [Parameter]
        public EventCallback OnClick { get; set; }

        protected override void OnInitialized()
        {
            // Throws ArgumentException when NavigateUrl is null, empty or whitespace. Every user,
            // including the wrapper buttons, must therefore supply a URL.
            if (string.IsNullOrWhiteSpace(NavigateUrl))
                throw new ArgumentException($"{nameof(AvLinkButton)} need a {nameof(NavigateUrl)}");

            Theme ??= SkinHelper.GetDefaultButtonThemeType();

            // Theme is non-null after the previous line, so the cast holds.
            btnCssClass = cDefaultCssClass.Replace("[THEME]", $"{SkinHelper.GetThemeClassByThemeType((ThemeTypeEnum)Theme)}").Replace("[MARGIN]", IsDefaultMargin ? cBtnDefaultMargin : "");
            btnCssWidth = FullWidth ? "w-100" : "";
            // Medium adds no size class. Any other size adds "btn-" plus the skin's size class.
            btnCssSize = Size != SizeEnum.Medium ? $"btn-{SkinHelper.GetSizeClassBySizeType(Size)}" : "";

            SetUI();
        }


        protected async Task OnClickHandler()
        {
            // Anchors ignore a disabled attribute in the browser, so the click is dropped here
            // instead.
            if (Disabled)
                return;
            await OnClick.InvokeAsync(null);
        }

        private void SetUI()
        {
            // For example, IconCssClass "bi-funnel-fill" with Text "Filter" yields "<i
            // class='bi-funnel-fill me-2'></i>". With an empty Text the placeholder is simply
            // removed.
            btnIcon = !string.IsNullOrEmpty(IconCssClass) ? cIconMarkup.Replace("[ICONCLASS]", IconCssClass) : "";

            if (btnIcon.Length > 0 && !string.IsNullOrEmpty(Text))
            {
                btnIcon = btnIcon.Replace("[MARGIN]", cIconDefaultMargin);
            }
            else
            {
                btnIcon = btnIcon.Replace("[MARGIN]", "");
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (Visible)
            {
                builder.OpenElement(0, "a");
                // Blazor omits an attribute whose value is null, so a disabled link has no href to
                // follow. A false disabled value is omitted the same way.
                builder.AddAttribute(1, "href", Disabled ? null : NavigateUrl);
                // Trim removes only the outer spaces. Inner double spaces left by empty parts are
                // harmless in a class list.
                builder.AddAttribute(2, "class", $"{btnCssClass} {btnCssSize} {btnCssWidth} {CssClass}".Trim());
                builder.AddAttribute(3, "disabled", Disabled);
                builder.AddAttribute(4, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClickHandler));
                // Any LinkType other than NewTab opens in the same tab.
                builder.AddAttribute(5, "target", LinkType == OpenLinkTypeEnum.NewTab ? "_blank" : "_self");
                if (!string.IsNullOrEmpty(Text) || !string.IsNullOrEmpty(IconCssClass))
                {
                    // The icon is emitted as raw markup built in SetUI, and Text follows it as
                    // encoded content.
                    builder.AddContent(6, (MarkupString)btnIcon);
                    builder.AddContent(7, Text);
                }
                else
                {
                    // Child content shows only when both Text and IconCssClass are empty.
                    builder.AddContent(8, ChildContent);
                }
                builder.CloseElement();
            }
        }

    }

}
