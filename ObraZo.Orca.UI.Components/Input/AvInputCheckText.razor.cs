/*
 * Renders a checkbox beside a text field whose content the parent owns. The field is editable only
 * while the checkbox is ticked, and each keystroke is passed up through ValueChanged without being
 * stored here. OnParametersSet ticks the checkbox whenever the parent supplies a non-empty Value.
 * Toggling the checkbox clears Value and reports the empty string only if there was text before.
 */
using ObraZo.Orca.Assistant;
using ObraZo.Orca.UI.Common.Skin;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ObraZo.Orca.UI.Components.Input
{
    public class AvInputCheckText : ComponentBase
    {
        private string themeClass;

        [Parameter]
        public string Id { get; set; }

        [Parameter]
        public string Value { get; set; }

        [Parameter]
        public bool Checked { get; set; }

        [Parameter]
        public byte MaxLength { get; set; } = 50;

        [Parameter]
        public string CssClass { get; set; } = "form-control";

        [Parameter]
        public ThemeTypeEnum? Theme { get; set; }

        [Parameter]
        public string AppendText { get; set; }

        [Parameter]
        public EventCallback<string> ValueChanged { get; set; }

        protected override void OnParametersSet()
        {
            Theme ??= SkinHelper.GetDefaultTheme();
            themeClass = "av-chk-" + SkinHelper.GetThemeClassByThemeType(Theme.Value);
            // Only a non-empty Value forces Checked on; an empty one leaves the local ticked state
            // as it is, so a freshly ticked empty field stays editable.
            if (!string.IsNullOrEmpty(Value))
            {
                Checked = true;
            }
        }

        protected async Task HandleCheckChange(ChangeEventArgs e)
        {
            // Null and empty are treated alike, so clearing a null Value raises no callback.
            string previousValue = !string.IsNullOrEmpty(Value) ? Value : string.Empty;

            Checked = Convert.ToBoolean(e.Value);
            Value = string.Empty;

            // For example, unticking with Value "abc" sends "" to the parent, while ticking an
            // empty field sends nothing.
            if (previousValue != Value)
            {
                await ValueChanged.InvokeAsync(Value);
            }
        }

        protected async Task HandleValueChanged(ChangeEventArgs e)
        {
            // Value is not assigned here, so it changes only when the parent binds it and passes
            // the text back.
            await ValueChanged.InvokeAsync(e.Value.ToString());
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "input-group mb-3");
            builder.OpenElement(2, "span");
            builder.AddAttribute(3, "class", "input-group-text");
            builder.OpenElement(4, "label");
            builder.AddAttribute(5, "for", Id);
            builder.AddAttribute(6, "class", "av-checkbox pr-0 " + themeClass);
            builder.OpenElement(7, "input");
            builder.AddAttribute(8, "id", Id);
            builder.AddAttribute(9, "type", "checkbox");
            builder.AddAttribute(10, "checked", Checked);
            builder.AddAttribute(11, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, HandleCheckChange));
            builder.CloseElement();
            builder.AddMarkupContent(12, "\r\n            <span class=\"checkmark\"></span>");
            builder.CloseElement();
            builder.CloseElement();

            if (Checked)
            {
                builder.OpenElement(13, "input");
                builder.AddAttribute(14, "id", "N_" + Id);
                builder.AddAttribute(15, "type", "text");
                builder.AddAttribute(16, "class", CssClass);
                builder.AddAttribute(17, "value", Value);
                builder.AddAttribute(18, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, HandleValueChanged));
                // The browser enforces MaxLength; the handler does not trim the text.
                builder.AddAttribute(19, "maxlength", MaxLength);
                builder.CloseElement();
            }
            else
            {
                builder.AddMarkupContent(20, "<div class=\"form-control disabled bg-light\">\r\n            &nbsp;\r\n        </div>");
            }

            if (!string.IsNullOrEmpty(AppendText))
            {
                builder.OpenElement(21, "span");
                builder.AddAttribute(22, "class", "input-group-text");
                // AppendText is inserted as raw markup rather than as encoded text.
                builder.AddContent(23, (MarkupString)AppendText);
                builder.CloseElement();
            }
            builder.CloseElement();
        }
    }
}
