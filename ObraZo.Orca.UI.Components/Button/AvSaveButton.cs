/*
 * Renders a form submit button by wrapping AvButton with a save icon, a skin default theme and a
 * label chosen from SaveMode. OnParametersSet picks the label and applies the icon-only overrides.
 * BuildRenderTree forwards these values with the caller's progress, disable and callback settings.
 * It also captures a reference to the inner AvButton, which StopProgress uses to reach it from
 * outside.
 */
using System;
using ObraZo.Orca.UI.Common.EnumDefintion;
using ObraZo.Orca.UI.Common.Resource;
using ObraZo.Orca.UI.Common.Skin;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ObraZo.Orca.UI.Components.Button
{
    public class AvSaveButton : ComponentBase
    {
        private string text = DataDictionary.Save;
        private readonly string title = DataDictionary.Save;
        /// <summary>
        /// Assigned only by the reference capture during rendering, so it is null until the first
        /// render.
        /// </summary>
        private AvButton SaveButton;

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
        public bool AutoDisable { get; set; }

        [Parameter]
        public bool AutoShowProgress { get; set; }

        [Parameter]
        public string CallbackUrl { get; set; }

        [Parameter]
        public bool Visible { get; set; } = true;

        [Parameter]
        public FormEditorModeEnum SaveMode { get; set; }

        [Parameter]
        public EventCallback<EventArgs> OnClick { get; set; }

        protected override void OnParametersSet()
        {
            // Runs on each parameter set, so later changes to Theme, IconOnly or SaveMode are
            // picked up.
            Theme ??= SkinHelper.GetSaveButtonDefaultThemeType();

            if (IconOnly)
            {
                Size = SizeEnum.Small;
                text = "";
                FullWidth = false;
            }
            else
            {
                // Insert mode shows the Save entry, and every other SaveMode value shows the
                // Update entry.
                text = SaveMode == FormEditorModeEnum.Insert ? DataDictionary.Save : DataDictionary.Update;
            }
            base.OnParametersSet();
        }

        /// <summary>
        /// Lets a parent end the inner button's progress state; it needs at least one completed
        /// render so that SaveButton is assigned.
        /// </summary>
        public void StopProgress(bool alsoEnable = false)
        {
            SaveButton.StopProgress(alsoEnable);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<AvButton>(0);
            builder.AddAttribute(1, "Text", text);
            // Submit type makes a click submit the enclosing form as well as raise OnClick.
            builder.AddAttribute(2, "Type", ButtonTypeEnum.Submit);
            // Title stays the Save entry whatever the label is, so an icon-only button with empty
            // Text still has hover text.
            builder.AddAttribute(3, "Title", title);
            builder.AddAttribute(4, "AutoShowProgress", AutoShowProgress);
            builder.AddAttribute(5, "AutoDisable", AutoDisable);
            builder.AddAttribute(6, "CallbackUrl", CallbackUrl);
            builder.AddAttribute(7, "Theme", Theme);
            builder.AddAttribute(8, "Size", Size);
            builder.AddAttribute(9, "FullWidth", FullWidth);
            builder.AddAttribute(10, "IconCssClass", "bi-save-fill");
            builder.AddAttribute(11, "Disabled", Disabled);
            builder.AddAttribute(12, "Visible", Visible);
            // Passes the inner button's event arguments to the caller's OnClick unchanged.
            builder.AddAttribute(13, "OnClick", EventCallback.Factory.Create<EventArgs>(this, e => OnClick.InvokeAsync(e)));
            builder.AddComponentReferenceCapture(14, value => SaveButton = (AvButton)value);
            builder.CloseComponent();
        }
    }
}
