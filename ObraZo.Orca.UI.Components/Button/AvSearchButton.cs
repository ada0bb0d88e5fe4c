/*
 * Renders a search button by wrapping AvButton with a search icon, the Search label and the skin's
 * filter-button default theme. OnParametersSet resolves the theme and the icon-only overrides.
 * BuildRenderTree forwards everything as a plain, non-submitting button. It also captures the
 * inner AvButton so that a parent can end its progress state through StopProgress.
 */
using System;
using ObraZo.Orca.UI.Common.Resource;
using ObraZo.Orca.UI.Common.Skin;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ObraZo.Orca.UI.Components.Button
{
    public class AvSearchButton : ComponentBase
    {
        private string text = DataDictionary.Search;
        private readonly string title = DataDictionary.Search;
        private AvButton SearchButton;

        [Parameter]
        public ThemeTypeEnum? Theme { get; set; }

        [Parameter]
        public SizeEnum Size { get; set; }

        /// <summary>
        /// Defaults to true, so the button fills its container unless the caller passes false or
        /// IconOnly is set.
        /// </summary>
        [Parameter]
        public bool FullWidth { get; set; } = true;

        [Parameter]
        public bool Disabled { get; set; }

        [Parameter]
        public bool IconOnly { get; set; }

        [Parameter]
        public bool AutoDisable { get; set; }

        [Parameter]
        public bool AutoShowProgress { get; set; }

        [Parameter]
        public string CallbackUrl { get; set; }

        [Parameter]
        public bool Visible { get; set; } = true;

        [Parameter]
        public EventCallback<EventArgs> OnClick { get; set; }

        protected override void OnParametersSet()
        {
            // Runs on each parameter set, so later changes to Theme or IconOnly restyle the button.
            Theme ??= SkinHelper.GetFilterButtonDefaultThemeType();
            // Icon-only mode also cancels the full-width default and blanks the label.
            if (IconOnly)
            {
                Size = SizeEnum.Small;
                text = "";
                FullWidth = false;
            }
            base.OnParametersSet();
        }

        public void StopProgress(bool alsoEnable = false)
        {
            // Works only after a render has assigned SearchButton through the reference capture
            // below.
            SearchButton.StopProgress(alsoEnable);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<AvButton>(0);
            builder.AddAttribute(1, "Text", text);
            // Button type keeps a click from submitting an enclosing form, so any search action is
            // left to the OnClick handler.
            builder.AddAttribute(2, "Type", ButtonTypeEnum.Button);
            builder.AddAttribute(3, "Title", title);
            builder.AddAttribute(4, "AutoShowProgress", AutoShowProgress);
            builder.AddAttribute(5, "AutoDisable", AutoDisable);
            builder.AddAttribute(6, "CallbackUrl", CallbackUrl);
            builder.AddAttribute(7, "Theme", Theme);
            builder.AddAttribute(8, "Size", Size);
            builder.AddAttribute(9, "FullWidth", FullWidth);
            builder.AddAttribute(10, "IconCssClass", "bi-search");
            builder.AddAttribute(11, "Disabled", Disabled);
            builder.AddAttribute(12, "Visible", Visible);
            builder.AddAttribute(13, "OnClick", EventCallback.Factory.Create<EventArgs>(this, e => OnClick.InvokeAsync(e)));
            // Stores the rendered AvButton instance that StopProgress calls into.
            builder.AddComponentReferenceCapture(14, value => SearchButton = (AvButton)value);
            builder.CloseComponent();
        }
    }
}
