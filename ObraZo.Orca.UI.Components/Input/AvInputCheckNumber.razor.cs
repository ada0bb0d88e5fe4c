/*
 * Renders a checkbox-gated numeric field for a struct TValue. When ticked, it shows a text input
 * whose keystrokes are intercepted and rebuilt here into Text and Value; when unticked, it shows a
 * read-only box with NoDataText. OnParametersSet and KeyBoardEventHandler share the previousValue
 * field and reformat Text with thousand separators only when Value differs from it, so a value
 * already formatted is not formatted again. Because the browser's default keydown handling is
 * normally prevented, the input's visible content comes from Text on each render. The
 * type-specific paths recognise TValue by its runtime type name: Byte, Int32, Int64 and Double.
 */
using ObraZo.Orca.Assistant;
using ObraZo.Orca.UI.Common.Skin;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System.Text.RegularExpressions;

namespace ObraZo.Orca.UI.Components.Input
{
    public partial class AvInputCheckNumber<TValue> : ComponentBase where TValue : struct
    {
        /// <summary>
        /// CSS class for the checkbox label, rebuilt from Theme on every parameter pass.
        /// </summary>
        private string themeClass;

        /// <summary>
        /// Feeds the keydown preventDefault flag at render time. Enter and Tab leave it false for
        /// the next render; every other key path ends by setting it back to true.
        /// </summary>
        private bool shouldPrevent = true;

        /// <summary>
        /// Last Value that Text was formatted from. It starts as default(TValue), so a zero Value
        /// on the first pass neither fills Text nor ticks the checkbox.
        /// </summary>
        private TValue previousValue;

        [Parameter]
        public string Id { get; set; }

        [Parameter]
        public TValue Value { get; set; }

        [Parameter]
        public string Text { get; set; }

        [Parameter]
        public bool Checked { get; set; }

        [Parameter]
        public string WordNumber { get; set; }

        [Parameter]
        public string PlaceHolder { get; set; }

        /// <summary>
        /// Limit on the characters in Text once thousand separators are removed; Backspace is still
        /// handled at the limit. Being a byte, it cannot exceed 255.
        /// </summary>
        [Parameter]
        public byte MaxLength { get; set; } = 12;

        [Parameter]
        public bool IsShowWordNumber { get; set; }

        [Parameter]
        public RenderFragment PrependTemplate { get; set; }

        [Parameter]
        public string PrependIconCssClass { get; set; }

        [Parameter]
        public RenderFragment AppendTemplate { get; set; }

        [Parameter]
        public string AppendIconCssClass { get; set; }

        [Parameter]
        public string CssClass { get; set; } = "form-control";

        [Parameter]
        public string WordNumberCssClass { get; set; } = "txt-sm text-muted";

        /// <summary>
        /// Shown in the read-only box while the checkbox is unticked.
        /// </summary>
        [Parameter]
        public string NoDataText { get; set; } = "0";

        [Parameter]
        public RenderFragment InsideTemplate { get; set; }

        [Parameter]
        public EventCallback<TValue> ValueChanged { get; set; }

        [Parameter]
        public EventCallback<string> TextChanged { get; set; }

        [Parameter]
        public EventCallback<string> WordNumberChanged { get; set; }

        [Parameter]
        public ThemeTypeEnum? Theme { get; set; }

        protected override void OnParametersSet()
        {
            Theme ??= SkinHelper.GetDefaultTheme();
            themeClass = "av-chk-" + SkinHelper.GetThemeClassByThemeType(Theme.Value);
            // Text is rewritten only when the parent supplies a different Value, so a Text kept by
            // the key handler for the current value is not overwritten on each render.
            if (!Value.Equals(previousValue))
            {
                previousValue = Value;
                if (!string.IsNullOrEmpty(Value.ToString()))
                {
                    Text = NumberUtility.ConvertToThosandSepratedNumber(Value);
                    // Any incoming Value that differs from the last one ticks the checkbox,
                    // including a change back to zero, since zero's string is not empty.
                    Checked = true;
                }
            }
        }

        /// <summary>
        /// Ticking or unticking always resets Value to zero of the matching type, and stores it as
        /// previousValue so the next parameter pass does not reformat it, then reports it to the
        /// parent.
        /// </summary>
        protected async Task HandleCheckChange(ChangeEventArgs e)
        {
            Checked = Convert.ToBoolean(e.Value);

            // Unboxing via (TValue)(object) works only when the boxed value has exactly the type
            // TValue, so each case boxes a zero of the matching numeric type.
            switch (typeof(TValue).Name)
            {
                case "Byte":
                    Value = (TValue)(object)Convert.ToByte(0);
                    break;
                case "Int32":
                    Value = (TValue)(object)Convert.ToInt32(0);
                    break;
                case "Int64":
                    Value = (TValue)(object)Convert.ToInt64(0);
                    break;
                case "Double":
                    Value = (TValue)(object)Convert.ToDouble(0);
                    break;
                default:
                    Value = (TValue)(object)0;
                    break;
            }
            previousValue = Value;
            await ValueChanged.InvokeAsync(Value);
        }

        protected async Task KeyBoardEventHandler(KeyboardEventArgs args)
        {
            // Enter and Tab return before touching Text or Value and raise no callbacks.
            if (args.Key == "Enter" || args.Key == "Tab")
            {
                shouldPrevent = false;
                return;
            }
            // Delete empties Text before previousvalue is captured, so the rest of the method sees
            // an empty field and resets Value to zero.
            if (args.Key == "Delete")
            {
                shouldPrevent = false;
                Text = "";
            }

            // Snapshot of Text, used to restore it when a parsed number overflows and to decide at
            // the end whether anything changed.
            string previousvalue = Text;
            string filteredValue = "";
            if (!string.IsNullOrEmpty(Text))
                filteredValue = Text.Replace(NumberUtility.ThosandSeperator, "");

            // At MaxLength digits only Backspace gets into the editing block; other keys skip it.
            if ((filteredValue.Length < MaxLength) || args.Key == "Backspace")
            {
                var validation = ValidateRegEx();
                // Backspace drops the last digit. Otherwise only a key whose name is all digits,
                // such as "7", is appended, so names like "Shift" or "." add nothing here.
                if (args.Key == "Backspace" && filteredValue.Length > 0)
                    filteredValue = filteredValue.Remove(filteredValue.Length - 1);
                else if (validation.IsMatch(args.Key))
                    filteredValue += args.Key;

                if (filteredValue.Length > 0)
                {
                    string number = string.Empty;
                    number = filteredValue.Replace(NumberUtility.ThosandSeperator, "");
                    double val = 0;
                    // Each integer case parses into a double first to test the range without
                    // overflow. For Byte, "25" plus key "6" gives 256 > 255, so Text is restored,
                    // Value keeps 25 and no callback fires.
                    switch (typeof(TValue).Name)
                    {
                        case "Byte":
                            double.TryParse(number, out val);
                            if (val > 255)
                            {
                                Text = previousvalue;
                            }
                            else
                                Value = (TValue)(object)Convert.ToByte(number);
                            break;
                        case "Int32":
                            double.TryParse(number, out val);
                            if (val > int.MaxValue)
                            {
                                Text = previousvalue;
                            }
                            else
                                Value = (TValue)(object)Convert.ToInt32(number);
                            break;
                        case "Int64":
                            double.TryParse(number, out val);
                            if (val > long.MaxValue)
                            {
                                Text = previousvalue;
                            }
                            else
                                Value = (TValue)(object)Convert.ToInt64(number);
                            break;
                        case "Double":
                            try
                            {
                                // Invariant culture makes '.' the decimal mark; a failed parse
                                // restores the previous Text.
                                val = double.Parse(number, System.Globalization.CultureInfo.InvariantCulture);
                                Value = (TValue)(object)val;
                            }
                            catch (Exception)
                            {
                                Text = previousvalue;
                            }
                            break;
                        default:
                            Value = (TValue)(object)number;
                            break;
                    }
                    // The dot never reaches filteredValue through the digit check, so for Double
                    // it is added to Text directly: Text "12" plus key "." becomes "12." while
                    // Value stays 12.
                    if (typeof(TValue).Name == "Double")
                    {
                        if (args.Key == "." && !filteredValue.Contains('.'))
                            Text += ".";
                        else if (filteredValue.Contains('.') && filteredValue.EndsWith('.'))
                            Text = filteredValue;
                        else if (args.Key == "Backspace" && filteredValue.Length > 0)
                            Text = filteredValue;
                    }
                }
                else
                {
                    // An empty result clears Text and resets Value to a zero of the matching type,
                    // as HandleCheckChange does.
                    Text = "";
                    switch (typeof(TValue).Name)
                    {
                        case "Byte":
                            Value = (TValue)(object)Convert.ToByte(0);
                            break;
                        case "Int32":
                            Value = (TValue)(object)Convert.ToInt32(0);
                            break;
                        case "Int64":
                            Value = (TValue)(object)Convert.ToInt64(0);
                            break;
                        case "Double":
                            Value = (TValue)(object)Convert.ToDouble(0);
                            break;
                        default:
                            Value = (TValue)(object)0;
                            break;
                    }
                }
            }

            // A changed Value is written back as thousand-separated Text, which replaces the raw
            // digits for integer types. For example, typing "4" after "123" yields Value 1234 and
            // Text in its separated form.
            if (!Value.Equals(previousValue))
            {
                previousValue = Value;
                if (!string.IsNullOrEmpty(Value.ToString()))
                {
                    Text = NumberUtility.ConvertToThosandSepratedNumber(Value);
                    Checked = true;
                }
            }

            if (IsShowWordNumber)
            {
                // The words are built from Text, separators included.
                WordNumber = GetWordsByNumber(Text);
            }

            //هردوباید فراخونی شود چوو ممکن نیست همه مقادیر یک شماره ببرند در فیلد عدد به باشند پس باید فراخوانی ان صورت گیرد
            if (previousvalue != Text)
            {
                // ValueChanged fires before TextChanged, and WordNumberChanged fires last when
                // words are shown.
                await ValueChanged.InvokeAsync(Value);
                await TextChanged.InvokeAsync(Text);
                if (IsShowWordNumber)
                {
                    await WordNumberChanged.InvokeAsync(WordNumber);
                }
            }

            shouldPrevent = true;

            return;
        }

        /// <summary>
        /// Chooses NumberUtility's float or integer word conversion by TValue's type name.
        /// </summary>
        private string GetWordsByNumber(string number)
        {
            string words = "";
            if (typeof(TValue).Name == "Double")
            {
                words = NumberUtility.ConvertFloatNumberToWords(number);
            }
            else
            {
                words = NumberUtility.ConvertNumberToWords(number);
            }

            return words;
        }

        [GeneratedRegex("^[0-9]+$")]
        private static partial Regex ValidateRegEx();

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers differ between the two branches, so toggling Checked makes the
            // renderer replace the whole group instead of patching it.
            if (Checked)
            {
                builder.OpenElement(0, "div");
                builder.AddAttribute(1, "class", "input-group");
                builder.OpenElement(2, "span");
                builder.AddAttribute(3, "class", "input-group-text");
                builder.OpenElement(4, "label");
                builder.AddAttribute(5, "for", Id);
                builder.AddAttribute(6, "class", "av-checkbox pr-0 " + themeClass);
                builder.OpenElement(7, "input");
                builder.AddAttribute(8, "id", Id);
                builder.AddAttribute(9, "type", "checkbox");
                builder.AddAttribute(10, "checked", Checked);
                // Ticking or unticking routes through HandleCheckChange, which resets Value to
                // zero.
                builder.AddAttribute(11, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, HandleCheckChange));
                builder.CloseElement();
                builder.AddMarkupContent(12, "\r\n                <span class=\"checkmark\"></span>");
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(13, "\r\n        ");
                builder.OpenElement(14, "input");
                builder.AddAttribute(15, "id", "N_" + Id);
                builder.AddAttribute(16, "class", CssClass);
                builder.AddAttribute(17, "placeholder", PlaceHolder);
                // Key presses drive this input: it has no oninput or onchange binding, and while
                // shouldPrevent is true the browser's default keydown handling is prevented, so
                // typed characters appear only through Text.
                builder.AddAttribute(18, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, KeyBoardEventHandler));
                builder.AddEventPreventDefaultAttribute(19, "onkeydown", shouldPrevent);
                builder.AddAttribute(20, "value", Text);
                builder.CloseElement();
                if (AppendTemplate != null)
                {
                    builder.OpenElement(21, "span");
                    builder.AddAttribute(22, "class", "input-group-text");
                    builder.AddContent(23, AppendTemplate);
                    builder.CloseElement();
                }
                else if (!string.IsNullOrEmpty(AppendIconCssClass))
                {
                    builder.OpenElement(24, "span");
                    builder.AddAttribute(25, "class", "input-group-text");
                    builder.OpenElement(26, "i");
                    builder.AddAttribute(27, "class", AppendIconCssClass);
                    builder.CloseElement();
                    builder.CloseElement();
                }
                builder.CloseElement();

                // The words line renders only in the ticked branch.
                if (IsShowWordNumber)
                {
                    builder.OpenElement(28, "div");
                    builder.AddAttribute(29, "class", WordNumberCssClass);
                    builder.AddContent(30, WordNumber);
                    builder.CloseElement();
                }
            }
            else
            {
                builder.OpenElement(31, "div");
                builder.AddAttribute(32, "class", "input-group");
                builder.OpenElement(33, "div");
                builder.AddAttribute(34, "class", "input-group-text");
                builder.OpenElement(35, "label");
                builder.AddAttribute(36, "for", Id);
                builder.AddAttribute(37, "class", "av-checkbox pr-0 " + themeClass);
                builder.OpenElement(38, "input");
                builder.AddAttribute(39, "id", Id);
                builder.AddAttribute(40, "type", "checkbox");
                builder.AddAttribute(41, "checked", Checked);
                builder.AddAttribute(42, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, HandleCheckChange));
                builder.CloseElement();
                builder.AddMarkupContent(43, "\r\n                <span class=\"checkmark\"></span>");
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(44, "\r\n        ");
                builder.OpenElement(45, "div");
                builder.AddAttribute(46, "class", "form-control disabled bg-light");
                // While unticked, the field is a plain div showing NoDataText rather than Value.
                builder.AddContent(47, NoDataText);
                builder.CloseElement();
                if (AppendTemplate != null)
                {
                    builder.OpenElement(48, "span");
                    builder.AddAttribute(49, "class", "input-group-text");
                    builder.AddContent(50, AppendTemplate);
                    builder.CloseElement();
                }
                else if (!string.IsNullOrEmpty(AppendIconCssClass))
                {
                    builder.OpenElement(51, "span");
                    builder.AddAttribute(52, "class", "input-group-text");
                    builder.OpenElement(53, "i");
                    builder.AddAttribute(54, "class", AppendIconCssClass);
                    builder.CloseElement();
                    builder.CloseElement();
                }
                builder.CloseElement();
            }
        }
    }
}
