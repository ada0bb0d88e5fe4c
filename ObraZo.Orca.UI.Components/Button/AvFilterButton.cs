/*
 * Renders a filter button as a submit-type AvButton with a funnel icon, so clicking it inside a
 * form submits that form. It also exposes StopProgress, which ends the progress state that
 * AutoShowProgress and AutoDisable turn on in AvButton. OnParametersSet resolves the theme and the
 * icon-only overrides before each render. BuildRenderTree forwards every value and captures the
 * rendered AvButton instance into FilterButton, which StopProgress relies on.
 */
using ObraZo.Orca.UI.Common.Skin;
using ObraZo.Orca.UI.Common.Resource;
using Microsoft.AspNetCore.Components;
using System;
using Microsoft.AspNetCore.Components.Rendering;

namespace ObraZo.Orca.UI.Components.Button
{
    public class AvFilterButton : ComponentBase
    {
        /// <summary>
        /// Assigned by the reference capture during rendering, so it remains null until the first
        /// render.
        /// </summary>
        private AvButton FilterButton;

        private string text = DataDictionary.Filter;
        private readonly string title = DataDictionary.Filter;
        /// <summary>
        /// Extra CSS class for AvButton: block display by default, cleared in icon-only mode.
        /// </summary>
        private string cssclass = "d-block";

        /// <summary>
        /// عرض دکمه در حالت کامل
        /// </summary>
        [Parameter]
        public bool FullWidth { get; set; } = true;

        [Parameter]
        public bool Visible { get; set; } = true;


        /// <summary>
        /// پوسته دکمه
        /// </summary>
        [Parameter]
        public ThemeTypeEnum? Theme { get; set; }

        /// <summary>
        /// سایز دکمه
        /// </summary>
        [Parameter]
        public SizeEnum Size { get; set; }

        [Parameter]
        public bool Disabled { get; set; } = false;

        [Parameter]
        public bool IconOnly { get; set; } = false;

        [Parameter]
        public bool AutoDisable { get; set; } = false;

        [Parameter]
        public bool AutoShowProgress { get; set; } = false;

        [Parameter]
        public string CallbackUrl { get; set; }

        [Parameter]
        public EventCallback<EventArgs> OnClick { get; set; }

        protected override void OnParametersSet()
        {
            // The skin's filter default applies only when the parent passed no Theme.
            Theme ??= SkinHelper.GetFilterButtonDefaultThemeType();

            // Icon-only mode overrides Size and FullWidth (which defaults to true here), and
            // clears both the label and the block class.
            if (IconOnly)
            {
                Size = SizeEnum.ExTraSmall;
                FullWidth = false;
                text = "";
                cssclass = "";
            }

            base.OnParametersSet();
        }

        /// <summary>
        /// لغو نشانگر پیشرفت و فعالسازی دوباره دکمه
        /// </summary>
        public void StopProgress(bool alsoEnable = false)
        {
            // Call only after the component has rendered. Before then FilterButton is null and
            // this line throws a NullReferenceException.
            FilterButton.StopProgress(alsoEnable);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<AvButton>(0);
            builder.AddAttribute(1, "Text", text);
            // Submit type is what lets this button submit an enclosing form.
            builder.AddAttribute(2, "Type", ButtonTypeEnum.Submit);
            builder.AddAttribute(3, "Title", title);
            builder.AddAttribute(4, "AutoShowProgress", AutoShowProgress);
            builder.AddAttribute(5, "AutoDisable", AutoDisable);
            builder.AddAttribute(6, "CallbackUrl", CallbackUrl);
            builder.AddAttribute(7, "Theme", Theme);
            builder.AddAttribute(8, "Size", Size);
            builder.AddAttribute(9, "FullWidth", FullWidth);
            builder.AddAttribute(10, "IconCssClass", "bi-funnel-fill");
            builder.AddAttribute(11, "CssClass", cssclass);
            builder.AddAttribute(12, "Disabled", Disabled);
            builder.AddAttribute(13, "Visible", Visible);
            // Relays the click and its EventArgs to the parent's OnClick.
            builder.AddAttribute(14, "OnClick", EventCallback.Factory.Create<EventArgs>(this, (EventArgs e) => OnClick.InvokeAsync(e)));
            // Blazor requires a reference capture to follow all attributes of the component. It
            // stores the AvButton instance for StopProgress.
            builder.AddComponentReferenceCapture(15, value => FilterButton = (AvButton)value);
            builder.CloseComponent();
        }
    }
}
