/*
 * Renders a filter link by delegating to AvLinkButton with a funnel icon, the filter label and the
 * default bottom margin. Unlike the edit link, it spans the full width unless told otherwise.
 * OnParametersSet resolves the theme and icon-only overrides before each render. BuildRenderTree
 * passes NavigateUrl through, so a non-blank URL is required.
 */
using ObraZo.Orca.UI.Common.Resource;
using ObraZo.Orca.UI.Common.Skin;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ObraZo.Orca.UI.Components.Button
{
    public class AvFilterLinkButton : ComponentBase
    {
        [Parameter]
        public string Name { get; set; }

        [Parameter]
        public string NavigateUrl { get; set; }

        [Parameter]
        public bool Visible { get; set; } = true;  


        [Parameter]
        public ThemeTypeEnum? Theme { get; set; }

        [Parameter]
        public SizeEnum Size { get; set; }

        /// <summary>
        /// عرض دکمه در حالت کامل
        /// </summary>
        [Parameter]
        public bool FullWidth { get; set; } = true;

        [Parameter]
        public bool Disabled { get; set; } = false;

        [Parameter]
        public bool IconOnly { get; set; } = false;

        [Parameter]
        public EventCallback OnClick { get; set; }

        private string text = DataDictionary.Filter;
        protected override void OnParametersSet()
        {
            // Uses the skin's filter theme only when Theme is null.
            Theme ??= SkinHelper.GetFilterButtonDefaultThemeType();

            // With IconOnly true, a parent's Size Large and the default FullWidth true reach
            // AvLinkButton as ExTraSmall and false, with an empty text.
            if (IconOnly)
            {
                Size = SizeEnum.ExTraSmall;
                text = "";
                FullWidth = false;
            }

            base.OnParametersSet();
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<AvLinkButton>(0);
            builder.AddAttribute(1, "Text", text);
            builder.AddAttribute(2, "NavigateUrl", NavigateUrl);
            builder.AddAttribute(3, "Theme", Theme);
            builder.AddAttribute(4, "Size", Size);
            builder.AddAttribute(5, "FullWidth", FullWidth);
            builder.AddAttribute(6, "IconCssClass", "bi-funnel-fill");
            // Always asks AvLinkButton for its bottom margin.
            builder.AddAttribute(7, "IsDefaultMargin", true);
            builder.AddAttribute(8, "Disabled", Disabled);
            builder.AddAttribute(9, "Visible", Visible);
            // Forwards the click to the parent's OnClick without arguments. AvLinkButton
            // suppresses it while disabled.
            builder.AddAttribute(10, "OnClick", EventCallback.Factory.Create(this, () => OnClick.InvokeAsync(null)));
            builder.CloseComponent();
        }

    }
}
