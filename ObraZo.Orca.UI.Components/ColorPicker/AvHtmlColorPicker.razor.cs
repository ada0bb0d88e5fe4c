/*
 * Edits a color string held in Value, using a native color input, a text box and an optional
 * transparency box. Value is either seven characters long or nine, and in the nine-character form
 * the last two characters are the transparency. The lifecycle methods split Value into the private
 * colorValue and transpancyValue fields, which BuildRenderTree displays. The input handlers
 * validate what the user typed, rebuild Value from those same fields and report it through
 * ValueChanged. The fields persist across renders, so each handler reads what the other last
 * wrote, and the state fields hold CSS classes that BuildRenderTree appends to the text boxes.
 */
using ObraZo.Orca.Assistant;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System.Threading.Tasks;

namespace ObraZo.Orca.UI.Components.ColorPicker
{

    public class AvHtmlColorPicker : ComponentBase
    {

        /// <summary>
        /// When IsRequired is set, one of these is added to the main text box's classes: the
        /// success class when a value is present, the error class when it is empty.
        /// </summary>
        const string cErrorClass = "data-has-error";
        const string cSuccessClass = "data-has-success";


        /// <summary>
        /// Defaults to a fresh id for each instance; the color input and the transparency box
        /// derive their ids by prefixing "C_" and "T_" to it.
        /// </summary>
        [Parameter]
        public string Id { get; set; } = Utilities.GetSmallUniqueId();

        [Parameter]
        public RenderFragment PrependTemplate { get; set; }

        [Parameter]
        public string PrependIconCssClass { get; set; }

        [Parameter]
        public RenderFragment AppendTemplate { get; set; }

        [Parameter]
        public string AppendIconCssClass { get; set; }

        [Parameter]
        public string ColorSelectorCssClass { get; set; }

        [Parameter]
        public string ValueCssClass { get; set; }

        [Parameter]
        public bool IsRequired { get; set; }

        [Parameter]
        public bool Disabled { get; set; }

        [Parameter]
        public bool IsDisableInput { get; set; }

        [Parameter]
        public bool IsEnableTranspancy { get; set; }

        [Parameter]
        public string TransparencyCssClass { get; set; }

        [Parameter]
        public string Value { get; set; }

        [Parameter]
        public EventCallback<string> ValueChanged { get; set; }




        /// <summary>
        /// Color part shown by both the color input and the text box. The text handler stores raw
        /// typed text here even when it is invalid, so the box keeps what the user typed.
        /// </summary>
        string colorValue = "";
        /// <summary>
        /// Two-character suffix appended to the color when transparency is enabled; it stays "ff"
        /// until a nine-character Value or the transparency box replaces it.
        /// </summary>
        string transpancyValue = "ff";

        string transpancyStateCssClass = "";
        string valueStateCssClass = "";
        string requiredCssClass = "";

        /// <summary>
        /// Last Value parsed by OnParametersSet, so repeated parameter sets with the same Value
        /// skip parsing.
        /// </summary>
        string oldValue = "";

        /// <summary>
        /// True when any prepend or append icon or template is given, in which case no default
        /// width classes are applied.
        /// </summary>
        bool isIconSet;


        protected override void OnInitialized()
        {
            isIconSet = !string.IsNullOrEmpty(PrependIconCssClass)
                                                            || !string.IsNullOrEmpty(AppendIconCssClass)
                                                            || PrependTemplate != null
                                                            || AppendTemplate != null;

            if (!isIconSet)
            {
                if (IsEnableTranspancy)
                {
                    // Defaults fill only the width classes the caller left empty.
                    if (string.IsNullOrEmpty(ColorSelectorCssClass)) ColorSelectorCssClass = "w-20";
                    if (string.IsNullOrEmpty(ValueCssClass)) ValueCssClass = "w-60";
                    if (string.IsNullOrEmpty(TransparencyCssClass)) TransparencyCssClass = "w-20";
                }
                else
                {
                    if (string.IsNullOrEmpty(ColorSelectorCssClass)) ColorSelectorCssClass = "w-30";
                    if (string.IsNullOrEmpty(ValueCssClass)) ValueCssClass = "w-70";
                }

            }


            if (!string.IsNullOrEmpty(Value))
            {
                // A nine-character value such as "#1a2b3c80" splits into "#1a2b3c" and "80". A
                // seven-character value with transparency enabled is padded with "ff" locally,
                // without raising ValueChanged. Any other length leaves colorValue as it was.
                if (Value.Length == 9)
                {
                    colorValue = Value[..7];
                    transpancyValue = Value.Substring(7, 2);
                }
                else if (Value.Length == 7)
                {
                    colorValue = Value;
                    if (IsEnableTranspancy)
                    {
                        Value += "ff";
                        transpancyValue = "ff";
                    }
                }
            }

            if (IsRequired)
            {
                requiredCssClass = !string.IsNullOrEmpty(Value) ? cSuccessClass : cErrorClass;
            }
        }


        protected override void OnParametersSet()
        {
            // An empty Value is ignored, so the last color stays shown and requiredCssClass is not
            // updated here. OnInitialized does not set oldValue, so the first call parses again,
            // and a value padded during initialization now takes the nine-character branch.
            if (!string.IsNullOrEmpty(Value) && oldValue != Value)
            {
                if (Value.Length == 9)
                {
                    colorValue = Value[..7];
                    transpancyValue = Value.Substring(7, 2);
                }
                else if (Value.Length == 7)
                {
                    colorValue = Value;
                    if (IsEnableTranspancy)
                    {
                        Value += "ff";
                        transpancyValue = "ff";
                    }
                }
                // Stores the padded form, so a parent that still passes the seven-character value
                // differs from oldValue and is parsed and padded again on each parameter set.
                oldValue = Value;
                if (IsRequired)
                {
                    requiredCssClass = !string.IsNullOrEmpty(Value) ? cSuccessClass : cErrorClass;
                }
            }
        }


        /// <summary>
        /// Shared by the color input and the text box. valueOnlyColor holds the color part of Value
        /// only when Value is longer than seven characters. For a seven-character Value it stays
        /// empty, so any non-empty input counts as a change.
        /// </summary>
        protected async Task HandleValueChanged(ChangeEventArgs e)
        {
            string tmpValue = e.Value.ToString().Trim();

            string valueOnlyColor = "";
            if (!string.IsNullOrEmpty(Value) && Value.Length > 7)
            {
                valueOnlyColor = Value[..7];
            }

            colorValue = tmpValue;
            if (valueOnlyColor != tmpValue)
            {
                // Only a valid seven-character color updates Value, and with transparency on it
                // keeps the current suffix: "#00aa11" plus "80" gives "#00aa1180". Invalid text
                // only sets the danger class and leaves Value unchanged, and ValueChanged still
                // fires with that old Value.
                if (Validation.IsValidColorFormat(tmpValue) && tmpValue.Length == 7)
                {
                    Value = IsEnableTranspancy ? tmpValue + transpancyValue : tmpValue;
                    valueStateCssClass = "";
                }
                else
                {
                    valueStateCssClass = "text-danger";
                }

                await ValueChanged.InvokeAsync(Value);
            }

            // Required state here follows the typed text, not Value, so clearing the box marks an
            // error even though Value still holds the last valid color.
            if (IsRequired)
            {
                requiredCssClass = !string.IsNullOrEmpty(tmpValue) ? cSuccessClass : cErrorClass;
            }
        }


        /// <summary>
        /// Checks the suffix by validating Value's color part joined with the typed text as a full
        /// color. If Value is empty or shorter than seven characters, every entry is marked
        /// invalid.
        /// </summary>
        protected async Task HandleTranspancyValueChanged(ChangeEventArgs e)
        {
            string tmpValue = e.Value.ToString().Trim();
            if (!string.IsNullOrEmpty(Value) && Value.Length >= 7
                && Validation.IsValidFullColorFormat(Value.Substring(0, 7) + tmpValue))
            {
                // ValueChanged fires only for a different suffix, but the danger class is cleared
                // either way.
                if (transpancyValue != tmpValue)
                {
                    transpancyValue = tmpValue;
                    Value = Value[..7] + tmpValue;
                    await ValueChanged.InvokeAsync(Value);
                }
                transpancyStateCssClass = "";
            }
            else
            {
                transpancyStateCssClass = "text-danger";
            }
        }


        /// <summary>
        /// Sequence numbers are fixed per call site. RenderIcon takes four consecutive numbers, so
        /// the prepend icon uses 3 to 6, the color input starts at 7, and the append icon uses 32
        /// to 35.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "input-group");

            if (PrependTemplate != null)
            {
                builder.AddContent(2, PrependTemplate);
            }
            else if (!string.IsNullOrEmpty(PrependIconCssClass))
            {
                RenderIcon(builder, 3, PrependIconCssClass);
            }

            builder.OpenElement(7, "input");
            builder.AddAttribute(8, "id", "C_" + Id);
            builder.AddAttribute(9, "type", "color");
            builder.AddAttribute(10, "class", "form-control " + ColorSelectorCssClass);
            builder.AddAttribute(11, "value", colorValue);
            builder.AddAttribute(12, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, HandleValueChanged));
            // The color input is disabled only by Disabled, while both text boxes also follow
            // IsDisableInput.
            builder.AddAttribute(13, "disabled", Disabled);
            builder.CloseElement();

            builder.AddMarkupContent(14, "\r\n    ");

            builder.OpenElement(15, "input");
            builder.AddAttribute(16, "id", Id);
            builder.AddAttribute(17, "type", "text");
            // TrimEnd drops the trailing spaces left when the state classes are empty.
            builder.AddAttribute(18, "class", "form-control ltrtext " + $"{ValueCssClass} {valueStateCssClass} {requiredCssClass}".TrimEnd());
            builder.AddAttribute(19, "value", colorValue);
            builder.AddAttribute(20, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, HandleValueChanged));
            builder.AddAttribute(21, "maxlength", "7");
            builder.AddAttribute(22, "disabled", Disabled || IsDisableInput);
            builder.CloseElement();

            if (IsEnableTranspancy)
            {
                builder.OpenElement(23, "input");
                builder.AddAttribute(24, "id", "T_" + Id);
                builder.AddAttribute(25, "type", "text");
                builder.AddAttribute(26, "class", "form-control ltrtext " + $"{TransparencyCssClass} {transpancyStateCssClass}".TrimEnd());
                builder.AddAttribute(27, "value", transpancyValue);
                builder.AddAttribute(28, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, HandleTranspancyValueChanged));
                builder.AddAttribute(29, "maxlength", "2");
                builder.AddAttribute(30, "disabled", Disabled || IsDisableInput);
                builder.CloseElement();
            }

            if (AppendTemplate != null)
            {
                builder.AddContent(31, AppendTemplate);
            }
            else if (!string.IsNullOrEmpty(AppendIconCssClass))
            {
                RenderIcon(builder, 32, AppendIconCssClass);
            }

            builder.CloseElement();
        }

        /// <summary>
        /// Emits a span with the input-group-text class wrapping an i element that carries the icon
        /// classes, using numbers from sequence through sequence + 3.
        /// </summary>
        private static void RenderIcon(RenderTreeBuilder builder, int sequence, string iconCssClass)
        {
            builder.OpenElement(sequence, "span");
            builder.AddAttribute(sequence + 1, "class", "input-group-text");
            builder.OpenElement(sequence + 2, "i");
            builder.AddAttribute(sequence + 3, "class", iconCssClass);
            builder.CloseElement();
            builder.CloseElement();
        }

    }
}
