/*
 * Renders a Bootstrap-style input group around a text box that builds a number from keydown events
 * instead of letting the browser edit the text. KeyBoardEventHandler strips the thousand separator
 * from Text, applies the key, parses the result into TValue with per-type range checks, and stores
 * it through SetValue, which keeps Value, oldValue and the formatted Text in step. OnParametersSet
 * reformats Text only when an incoming Value differs from oldValue. Changes are reported through
 * ValueChanged, TextChanged and, when words are shown, WordNumberChanged.
 */
using ObraZo.Orca.Assistant;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace ObraZo.Orca.UI.Components.Input
{
    /// <summary>
    /// A numeric textbox
    /// </summary>
    /// <typeparam name="TValue">This type is a struct type, for example int, decimal and so on</typeparam>
    public partial class AvInputNumber<TValue> : ComponentBase where TValue : struct
    {
        /// <summary>
        /// Appended to CssClass only when IsRequired: the error class while Text is blank or
        /// whitespace, the success class otherwise.
        /// </summary>
        private const string cErrorClass = "data-has-error";
        private const string cSuccessClass = "data-has-success";

        /// <summary>
        /// Last value stored by SetValue; when a parent passes back that same value, Text is not
        /// rebuilt, so a trailing "." typed in a Double box stays visible.
        /// </summary>
        private TValue oldValue;
        /// <summary>
        /// Fed to AddEventPreventDefaultAttribute on keydown, so while true the browser's own edit
        /// of the input is suppressed and Text comes only from KeyBoardEventHandler.
        /// </summary>
        private bool shouldPrevent = true;
        /// <summary>
        /// Class rendered on the input; recomputed at initialization and after handled keys, not
        /// when CssClass or IsRequired change later.
        /// </summary>
        private string textboxCssClass = "";

        /// <summary>
        /// Textbox's id
        /// </summary>
        [Parameter]
        public string? Id { get; set; }

        /// <summary>
        /// The numeric value
        /// </summary>
        [Parameter]
        public TValue Value { get; set; }

        /// <summary>
        /// The displayed text
        /// </summary>
        [Parameter]
        public string? Text { get; set; }

        /// <summary>
        /// enable form validation
        /// </summary>
        [Parameter]
        public bool IsRequired { get; set; }

        /// <summary>
        /// The number written in words
        /// </summary>
        [Parameter]
        public string? WordNumber { get; set; }

        /// <summary>
        /// Textbox's placeholder
        /// </summary>
        [Parameter]
        public string? PlaceHolder { get; set; }

        /// <summary>
        /// Is the number displayed in words under the textbox
        /// </summary>
        [Parameter]
        public bool IsShowWordNumber { get; set; }

        /// <summary>
        /// Render tree content at the beginning of the textbox
        /// </summary>
        [Parameter]
        public RenderFragment? PrependTemplate { get; set; }

        /// <summary>
        /// Icon's CSS class at the beginning of the textbox
        /// </summary>
        [Parameter]
        public string? PrependIconCssClass { get; set; }

        /// <summary>
        /// Render tree content at the end of the textbox
        /// </summary>
        [Parameter]
        public RenderFragment? AppendTemplate { get; set; }

        /// <summary>
        /// Icon's CSS class at the end of the textbox
        /// </summary>
        [Parameter]
        public string? AppendIconCssClass { get; set; }

        /// <summary>
        /// Render tree content right after the textbox
        /// </summary>
        [Parameter]
        public RenderFragment? InsideTemplate { get; set; }

        [Parameter]
        public bool Disabled { get; set; }

        [Parameter]
        public EventCallback<TValue> ValueChanged { get; set; }

        [Parameter]
        public EventCallback<string> TextChanged { get; set; }

        [Parameter]
        public EventCallback<string> WordNumberChanged { get; set; }

        /// <summary>
        /// Textbox's maximum valid input limit
        /// </summary>
        [Parameter]
        public byte MaxLength { get; set; } = 12;

        /// <summary>
        /// Textbox's CSS class
        /// </summary>
        [Parameter]
        public string CssClass { get; set; } = "form-control";

        /// <summary>
        /// CSS class of the number written in words
        /// </summary>
        [Parameter]
        public string WordNumberCssClass { get; set; } = "txt-sm text-muted";

        /// <summary>
        /// A required box with no supplied Text starts with the error class.
        /// </summary>
        protected override void OnInitialized()
        {
            if (IsRequired)
            {
                textboxCssClass = CssClass + " " + (string.IsNullOrWhiteSpace(Text) ? cErrorClass : cSuccessClass);
                return;
            }

            textboxCssClass = CssClass;
        }

        protected override void OnParametersSet()
        {
            // Text is rebuilt only when Value differs from oldValue; on first render with Value 5,
            // oldValue is still default 0, so Text is built from 5, while a Value of 0 leaves a
            // supplied Text untouched.
            if (!string.IsNullOrEmpty(Value.ToString()) && !oldValue.Equals(Value))
            {
                Text = NumberUtility.ConvertToThosandSepratedNumber(Value);
            }
        }

        /// <summary>
        /// Handle numbers
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        protected async Task KeyBoardEventHandler(KeyboardEventArgs args)
        {
            // Enter and Tab return before the reset at the end of the method, so the render after
            // this event emits keydown without preventDefault and no change is raised.
            if (args.Key == "Enter" || args.Key == "Tab")
            {
                shouldPrevent = false;
                return;
            }

            // Delete empties Text and falls through, so the empty branch below sets Value to zero;
            // the reset near the end sets shouldPrevent back to true.
            if (args.Key == "Delete")
            {
                shouldPrevent = false;
                Text = "";
            }

            string? oldText = Text;
            string tempText = "";

            if (!string.IsNullOrEmpty(Text))
            {
                // Every NumberUtility.ThosandSeperator is removed, so MaxLength counts characters
                // without separators.
                tempText = Text.Replace(NumberUtility.ThosandSeperator, "");
            }

            // Once the bare text holds MaxLength characters only Backspace is processed; with the
            // default 12 and twelve digits, typing 7 changes nothing.
            if (tempText.Length < MaxLength || args.Key == "Backspace")
            {
                Regex numberRegex = ValidateRegex();

                // Keys that are neither Backspace nor a digit, such as letters or '-', leave
                // tempText as is, but a non-empty tempText is still reparsed and stored below.
                if (args.Key == "Backspace" && tempText.Length > 0)
                {
                    tempText = tempText.Remove((tempText.Length - 1));
                }
                else if (args.Key != null && numberRegex.IsMatch(args.Key))
                {
                    tempText += args.Key;
                }

                if (tempText.Length > 0)
                {
                    string txt = string.Empty;
                    txt = NumberUtility.RemoveThosandSepratedComma(tempText);

                    double number = 0;
                    // Integer types are first read as double so an out-of-range entry reverts
                    // instead of being stored. For Byte, "25" plus key 6 gives 256 > 255, so Text
                    // goes back to oldText and the current Value is stored again.
                    switch (typeof(TValue).Name)
                    {
                        case "Byte":
                            double.TryParse(txt, out number);
                            if (number > 255)
                            {
                                Text = oldText;
                                SetValue(Value);
                            }
                            else
                            {
                                SetValue((TValue)Convert.ChangeType(txt, typeof(TValue)));
                            }
                            break;
                        case "Int32":
                            double.TryParse(txt, out number);
                            if (number > int.MaxValue)
                            {
                                Text = oldText;
                                SetValue(Value);
                            }
                            else
                            {
                                SetValue((TValue)Convert.ChangeType(txt, typeof(TValue)));
                            }
                            break;
                        case "Int64":
                            double.TryParse(txt, out number);
                            if (number > long.MaxValue)
                            {
                                Text = oldText;
                                SetValue(Value);
                            }
                            else
                            {
                                SetValue((TValue)Convert.ChangeType(txt, typeof(TValue)));
                            }
                            break;
                        case "Double":
                            try
                            {
                                // Invariant formatting makes '.' the decimal separator in every
                                // culture; a failing parse reverts Text and keeps Value.
                                number = double.Parse(txt, NumberFormatInfo.InvariantInfo);
                                SetValue((TValue)Convert.ChangeType(number, typeof(TValue)));
                            }
                            catch (Exception)
                            {
                                Text = oldText;
                                SetValue(Value);
                            }
                            
                            break;

                        default:
                            SetValue((TValue)Convert.ChangeType(txt, typeof(TValue)));
                            break;

                    }

                    // SetValue has just rewritten Text from the number, so Double boxes patch it
                    // here to keep partly typed decimals visible.
                    if (typeof(TValue).Name == "Double")
                    {
                        // && binds tighter than ||: a '.' key when no point exists yet, or a
                        // tempText ending in '.'. With Text "12" and key '.', the regex rejects
                        // '.', 12 is stored, then "." is appended to show "12."; Backspace on
                        // "12.5" leaves "12.", which also lands here.
                        if (args.Key == "." && tempText.Contains('.') == false || tempText.EndsWith('.'))
                        {
                            Text += ".";
                        }
                        else if (tempText.Contains('.') == true && tempText.EndsWith('0'))
                        {
                            Text = tempText;

                        }
                        else if (args.Key == "Backspace" && tempText.Length > 0)
                        {
                            // Backspace in a Double box shows the shortened raw text.
                            Text = tempText;
                        }
                    }
                }
                else
                {
                    // Nothing left to parse: Text is cleared and Value becomes zero of the
                    // component's type.
                    Text = "";

                    switch (typeof(TValue).Name)
                    {
                        case "Byte":
                            SetValue((TValue)Convert.ChangeType(0, typeof(byte)));
                            break;
                        case "Int32":
                            SetValue((TValue)Convert.ChangeType(0, typeof(Int32)));
                            break;
                        case "Int64":
                            SetValue((TValue)Convert.ChangeType(0, typeof(Int64)));
                            break;
                        case "Double":
                            SetValue((TValue)Convert.ChangeType(0, typeof(double)));
                            break;

                        default:
                            SetValue((TValue)Convert.ChangeType(0, typeof(TValue)));
                            break;

                    }

                }
            }

            if (IsShowWordNumber)
            {
                WordNumber = GetWordsByNumber(Text);
            }

            // Callbacks fire only when Text changed, in the order Value, Text, then WordNumber.
            if (oldText != Text)
            {
                await ValueChanged.InvokeAsync(Value);
                await TextChanged.InvokeAsync(Text);
                if (IsShowWordNumber)
                {
                    await WordNumberChanged.InvokeAsync(WordNumber);
                }
            }

            // Every key that reaches here, Delete included, restores preventDefault for the next
            // render.
            shouldPrevent = true;

            if (IsRequired)
            {
                textboxCssClass = CssClass + " " + (string.IsNullOrWhiteSpace(Text) ? cErrorClass : cSuccessClass);
            }
        }


        /// <summary>
        /// Double boxes use the float word conversion and all other types the integer one, both
        /// given the displayed Text.
        /// </summary>
        private string GetWordsByNumber(string? number)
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


        /// <summary>
        /// Matches only a run of ASCII digits, so a key name like "5" passes while "Backspace" or
        /// "." does not.
        /// </summary>
        [GeneratedRegex("^[0-9]+$")]
        private static partial Regex ValidateRegex();
        /// <summary>
        /// Updating oldValue with Value lets OnParametersSet skip rebuilding Text when the parent
        /// passes the same value back.
        /// </summary>
        private void SetValue(TValue value)
        {
            Value = value;

            oldValue = value;

            if (!string.IsNullOrEmpty(value.ToString()))
            {
                Text = NumberUtility.ConvertToThosandSepratedNumber(value);
            }
        }

        /// <summary>
        /// A prepend or append template takes precedence over the matching icon class. The input
        /// has no oninput binding, so Text changes only through the keydown handler, and the word
        /// line is rendered after the input group closes.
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
                builder.OpenElement(3, "span");
                builder.AddAttribute(4, "class", "input-group-text");
                builder.OpenElement(5, "i");
                builder.AddAttribute(6, "class", PrependIconCssClass);
                builder.CloseElement();
                builder.CloseElement();
            }

            builder.OpenElement(7, "input");
            builder.AddAttribute(8, "id", Id);
            builder.AddAttribute(9, "class", textboxCssClass);
            builder.AddAttribute(10, "placeholder", PlaceHolder);
            builder.AddAttribute(11, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, KeyBoardEventHandler));
            builder.AddEventPreventDefaultAttribute(12, "onkeydown", shouldPrevent);
            builder.AddAttribute(13, "value", Text);
            builder.AddAttribute(14, "disabled", Disabled);
            builder.CloseElement();

            if (InsideTemplate != null)
            {
                builder.AddContent(15, InsideTemplate);
            }

            if (AppendTemplate != null)
            {
                builder.AddContent(16, AppendTemplate);
            }
            else if (!string.IsNullOrEmpty(AppendIconCssClass))
            {
                builder.OpenElement(17, "span");
                builder.AddAttribute(18, "class", "input-group-text");
                builder.OpenElement(19, "i");
                builder.AddAttribute(20, "class", AppendIconCssClass);
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();

            if (IsShowWordNumber)
            {
                builder.OpenElement(21, "div");
                builder.AddAttribute(22, "class", WordNumberCssClass);
                builder.AddContent(23, WordNumber);
                builder.CloseElement();
            }
        }
    }
}
