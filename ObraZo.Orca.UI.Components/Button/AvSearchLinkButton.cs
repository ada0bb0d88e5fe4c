/*
 * Renders a search link button by wrapping AvLinkButton with a search icon, the Search label and
 * the skin's filter-button default theme. OnParametersSet resolves the theme and applies the
 * icon-only overrides before each render. BuildRenderTree forwards the caller's URL, size, width,
 * disabled and visible settings, with the default margin switched on.
 */
using ObraZo.Orca.UI.Common.Resource;
using ObraZo.Orca.UI.Common.Skin;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ObraZo.Orca.UI.Components.Button
{
    public class AvSearchLinkButton : ComponentBase
    {
        private string text = DataDictionary.Search;
        private readonly string iconCssClass = "bi-search";

        [Parameter]
        public string Name { get; set; }

        [Parameter]
        public string NavigateUrl { get; set; }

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

        [Parameter]
        public EventCallback OnClick { get; set; }

        protected override void OnParametersSet()
        {
            // Runs on each parameter set, so a later Theme or IconOnly value from the parent applies.
            Theme ??= SkinHelper.GetFilterButtonDefaultThemeType();
            // Icon-only mode forces a small button that is only as wide as its content and
            // replaces the label with an empty string.
            if (IconOnly)
            {
                Size = SizeEnum.Small;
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
            // The icon class is fixed, so callers cannot change the icon.
            builder.AddAttribute(6, "IconCssClass", iconCssClass);
            builder.AddAttribute(7, "IsDefaultMargin", true);
            builder.AddAttribute(8, "Disabled", Disabled);
            builder.AddAttribute(9, "Visible", Visible);
            // Wraps the caller's parameterless OnClick so that clicks from AvLinkButton reach it;
            // an unset callback does nothing.
            builder.AddAttribute(10, "OnClick", EventCallback.Factory.Create(this, () => OnClick.InvokeAsync(null)));
            builder.CloseComponent();
        }
    }
}
