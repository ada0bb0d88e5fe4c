/*
 * Renders a themed checkbox styled as a toggle switch, with a label that carries on/off captions
 * and icons as data attributes. OnInitialized fills in a missing Id, Theme and Size once;
 * OnParametersSet then builds the container and theme CSS classes from them. The new checked state
 * is only reported upward through ValueChanged, and Value changes only through the parent.
 */
using ObraZo.Orca.Assistant;
using ObraZo.Orca.UI.Common.Resource;
using ObraZo.Orca.UI.Common.Skin;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ObraZo.Orca.UI.Components.Input
{
    public class AvInputCheckToggle : ComponentBase
    {
        /// <summary>
        /// [THEME] is replaced with the theme's class name in OnParametersSet.
        /// </summary>
        private const string cThemeCssClass = "av-chktoggle-[THEME]";

        private string themeCssClass;

        private string sizeCssClass;

        private string cssClass;

        [Parameter]
        public string Id { get; set; }

        [Parameter]
        public string DataOff { get; set; } = DataDictionary.ToggleDataOff;

        [Parameter]
        public string DataOn { get; set; } = DataDictionary.ToggleDataOn;

        [Parameter]
        public string DataOffIcon { get; set; }

        [Parameter]
        public string DataOnIcon { get; set; }

        [Parameter]
        public bool Disabled { get; set; }

        [Parameter]
        public bool Value { get; set; }

        [Parameter]
        public ThemeTypeEnum? Theme { get; set; }

        [Parameter]
        public SizeEnum? Size { get; set; }

        [Parameter]
        public string CssClass { get; set; }

        [Parameter]
        public EventCallback<bool> ValueChanged { get; set; }

        protected override void OnInitialized()
        {
            if (string.IsNullOrEmpty(Id))
            {
                // A generated Id keeps the label's for attribute pointing at this checkbox, so
                // clicking the label toggles it.
                Id = Utilities.GetSmallUniqueId();
            }

            Theme ??= SkinHelper.GetDefaultTheme();
            Size ??= SizeEnum.Small;
        }

        protected override void OnParametersSet()
        {
            // The fallback is repeated here because a later parameter pass can set Theme back to
            // null after OnInitialized has run.
            themeCssClass = cThemeCssClass.Replace("[THEME]", SkinHelper.GetThemeClassByThemeType(Theme ?? SkinHelper.GetDefaultTheme()));
            // Only Small adds the slim class; a Size set to null by a later pass counts as not
            // Small.
            sizeCssClass = Size is SizeEnum.Small ? " av-chktoggle-slim" : "";
            // For example, Small with CssClass "mx-2" gives "av-chktoggle-container
            // av-chktoggle-slim mx-2".
            cssClass = $"av-chktoggle-container{sizeCssClass}{(!string.IsNullOrEmpty(CssClass) ? " " + CssClass : "")}";
        }

        protected async Task HandleValueChanged(ChangeEventArgs e)
        {
            // Value is not assigned here; it changes only when the parent passes the new state
            // back.
            await ValueChanged.InvokeAsync(Convert.ToBoolean(e.Value));
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", cssClass);
            builder.OpenElement(2, "input");
            builder.AddAttribute(3, "id", Id);
            builder.AddAttribute(4, "class", "av-chktoggle " + themeCssClass);
            builder.AddAttribute(5, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, HandleValueChanged));
            builder.AddAttribute(6, "type", "checkbox");
            builder.AddAttribute(7, "checked", Value);
            builder.AddAttribute(8, "disabled", Disabled);
            builder.CloseElement();

            // When either caption is set, both data-on and data-off are emitted, even if one is
            // empty; otherwise the label carries only the icon attributes.
            if (!string.IsNullOrEmpty(DataOn) || !string.IsNullOrEmpty(DataOff))
            {
                builder.OpenElement(9, "label");
                builder.AddAttribute(10, "for", Id);
                builder.AddAttribute(11, "class", "av-chktoggle-label");
                builder.AddAttribute(12, "data-off", DataOff);
                builder.AddAttribute(13, "data-on", DataOn);
                builder.AddAttribute(14, "icon-on", DataOnIcon);
                builder.AddAttribute(15, "icon-off", DataOffIcon);
                builder.CloseElement();
            }
            else
            {
                builder.OpenElement(16, "label");
                builder.AddAttribute(17, "for", Id);
                builder.AddAttribute(18, "class", "av-chktoggle-label");
                builder.AddAttribute(19, "icon-on", DataOnIcon);
                builder.AddAttribute(20, "icon-off", DataOffIcon);
                builder.CloseElement();
            }
            builder.CloseElement();
        }
    }
}
