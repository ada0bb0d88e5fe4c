/*
 * Renders an AvLinkButton preset as a cancel link, with fixed cancel text, the bi-x-circle-fill
 * icon and IsDefaultMargin set to true. NavigateUrl, theme, size, width, disabled and visible
 * state pass through. OnParametersSet supplies the skin's default cancel theme when none is given
 * and, for IconOnly, forces a small, non-full-width button with empty text.
 */
using ObraZo.Orca.UI.Common.Resource;
using ObraZo.Orca.UI.Common.Skin;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ObraZo.Orca.UI.Components.Button
{
    public class AvCancelLinkButton : ComponentBase
    {
        #region Members

        private string text = DataDictionary.Cancel;
        #endregion

        [Parameter]
        public string? Name { get; set; }
        [Parameter]
        public string? NavigateUrl { get; set; }
        [Parameter]
        public ThemeTypeEnum? Theme { get; set; }
        [Parameter]
        public SizeEnum Size { get; set; }
        [Parameter]
        public bool FullWidth { get; set; }
        [Parameter]
        public bool Disabled { get; set; }

        [Parameter]
        public bool IconOnly { get; set; }
        [Parameter]
        public bool Visible { get; set; } = true;

        #region Events

        [Parameter]
        public EventCallback OnClick { get; set; }

        #endregion

        /// <summary>
        /// Runs on every parameter update. The Theme default and the IconOnly adjustments are
        /// therefore applied before each render.
        /// </summary>
        protected override void OnParametersSet()
        {
            Theme ??= SkinHelper.GetCancelButtonDefaultThemeType();

            if (IconOnly)
            {
                Size = SizeEnum.Small;
                text = "";
                FullWidth = false;
            }

            base.OnParametersSet();
        }

        #region Render

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Attributes are set by string name rather than nameof, so a name that does not match
            // a parameter of AvLinkButton fails only at runtime.
            builder.OpenComponent<AvLinkButton>(0);
            builder.AddAttribute(1, "Text", text);
            builder.AddAttribute(2, "NavigateUrl", NavigateUrl);
            builder.AddAttribute(3, "Theme", Theme);
            builder.AddAttribute(4, "Size", Size);
            builder.AddAttribute(5, "FullWidth", FullWidth);
            builder.AddAttribute(6, "IconCssClass", "bi-x-circle-fill");
            builder.AddAttribute(7, "IsDefaultMargin", true);
            builder.AddAttribute(8, "Disabled", Disabled);
            builder.AddAttribute(9, "Visible", Visible);
            // The parameterless OnClick is forwarded through a callback owned by this component,
            // so the caller's handler runs when AvLinkButton raises its OnClick.
            builder.AddAttribute(10, "OnClick", EventCallback.Factory.Create(this, () => OnClick.InvokeAsync()));
            builder.CloseComponent();
        }

        #endregion
    }
}
