/*
 * Renders a single input for a short code of up to MaxLength characters. While IsRequired is set,
 * the input carries an error class when its text is blank and a success class otherwise. The class
 * is computed once in OnInitialized and afterwards only on typing. Each changed input is stored in
 * Value before being reported through ValueChanged.
 */
using ObraZo.Orca.UI.Common.EnumDefintion;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ObraZo.Orca.UI.Components.Input
{
    public class AvInputCode : ComponentBase
    {
        private const string cErrorClass = "data-has-error";
        private const string cSuccessClass = "data-has-success";

        private string textboxCssClass = "";

        [Parameter]
        public string Id { get; set; }

        [Parameter]
        public string Value { get; set; }

        [Parameter]
        public bool IsRequired { get; set; } = true;

        [Parameter]
        public bool Disabled { get; set; }

        [Parameter]
        public int MaxLength { get; set; } = 6;

        [Parameter]
        public string CssClass { get; set; } = "av-input-code";

        [Parameter]
        public InputTypeEnum Type { get; set; }

        [Parameter]
        public EventCallback<string> ValueChanged { get; set; }

        protected override void OnInitialized()
        {
            // This runs only once, so a Value, CssClass or IsRequired changed later by the parent
            // does not refresh the class until the user types.
            if (IsRequired)
            {
                // For example, a required field with an empty Value gets "av-input-code
                // data-has-error"; whitespace-only text counts as empty.
                textboxCssClass = CssClass + " " + (string.IsNullOrWhiteSpace(Value) ? cErrorClass : cSuccessClass);
            }
            else
            {
                textboxCssClass = CssClass;
            }
        }

        protected async Task HandleValueChanged(ChangeEventArgs e)
        {
            // Storing the text locally keeps the rendered value in step with typing even when the
            // parent does not bind Value.
            if (Value != e.Value.ToString())
            {
                Value = e.Value.ToString();

                // When the field is not required, the class from OnInitialized is kept unchanged.
                if (IsRequired)
                {
                    textboxCssClass = CssClass + " " + (string.IsNullOrWhiteSpace(Value) ? cErrorClass : cSuccessClass);
                }

                await ValueChanged.InvokeAsync(Value);
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "input");
            builder.AddAttribute(1, "id", Id);
            // The lower-cased name of the enum member becomes the input's type attribute.
            builder.AddAttribute(2, "type", Type.ToString().ToLower());
            builder.AddAttribute(3, "class", textboxCssClass);
            builder.AddAttribute(4, "value", Value);
            builder.AddAttribute(5, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, HandleValueChanged));
            builder.AddAttribute(6, "maxlength", MaxLength);
            builder.AddAttribute(7, "disabled", Disabled);
            builder.AddAttribute(8, "autocomplete", "off");
            builder.CloseElement();
        }
    }
}
