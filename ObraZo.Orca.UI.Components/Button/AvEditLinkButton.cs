/*
 * Renders an edit link by delegating to AvLinkButton with a pencil icon, the edit label and the
 * default bottom margin. OnParametersSet resolves the theme and the icon-only overrides before
 * each render. BuildRenderTree passes NavigateUrl straight through, so the non-blank URL that
 * AvLinkButton demands at initialization is also required here.
 */
using ObraZo.Orca.UI.Common.Resource;
using ObraZo.Orca.UI.Common.Skin;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ObraZo.Orca.UI.Components.Button
{
    public class AvEditLinkButton : ComponentBase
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

        [Parameter]
        public bool FullWidth { get; set; }

        [Parameter]
        public bool Disabled { get; set; } = false;

        [Parameter]
        public bool IconOnly { get; set; } = false;

        [Parameter]
        public EventCallback OnClick { get; set; }

        private string text = DataDictionary.Edit;
        protected override void OnParametersSet()
        {
            // The skin's edit theme is used only when no Theme was supplied.
            Theme ??= SkinHelper.GetEditButtonDefaultThemeType();

            // Icon-only mode replaces the parent's Size and FullWidth and clears the label.
            // AvLinkButton then renders just the icon, without the icon's end margin.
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
            builder.AddAttribute(6, "IconCssClass", "bi-pencil-fill");
            builder.AddAttribute(7, "IsDefaultMargin", true);
            builder.AddAttribute(8, "Disabled", Disabled);
            builder.AddAttribute(9, "Visible", Visible);
            // Forwards the inner click to the parent's OnClick with no argument. AvLinkButton
            // raises it only while not disabled.
            builder.AddAttribute(10, "OnClick", EventCallback.Factory.Create(this, () => OnClick.InvokeAsync(null)));
            builder.CloseComponent();
        }

    }
}
