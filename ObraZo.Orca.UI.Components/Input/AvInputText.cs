/*
 * Renders a single-line input that can sit in an input group with prepend and append content,
 * followed by an optional hint. It marks required input with success or error CSS classes, can
 * restrict typing to a character mask, and in inline mode switches between a clickable text div
 * and the input. OnParametersSet computes the class string and the starting mode, and
 * BuildRenderTree draws from them. The handlers then update Value and the class string and raise
 * ValueChanged. LabelClicked and InputLostFocus switch between view and edit and report through
 * OnChangeMode and OnInlineValueChanged.
 */
namespace ObraZo.Orca.UI.Components.Input
{
    using System.Threading.Tasks;
    using ObraZo.Orca.UI.Common;
    using ObraZo.Orca.UI.Common.EnumDefintion;
    using ObraZo.Orca.UI.Common.Resource;
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Rendering;
    using Microsoft.AspNetCore.Components.Web;

    /// <summary>
    /// AvInputText
    /// </summary>
    public class AvInputText : ComponentBase
    {
        #region Const
        /// <summary>
        /// Added after CssClass when IsRequired and Value is empty or whitespace; cSuccessClass
        /// replaces it once there is text.
        /// </summary>
        private const string cErrorClass = "data-has-error";
        private const string cSuccessClass = "data-has-success";
        #endregion

        #region ChildContent 
        //---Input
        [Parameter] public string Id { get; set; }

        [Parameter] public string Title { get; set; }


        /// <summary>
        /// Handlers assign the typed text to this parameter directly and then raise ValueChanged,
        /// so the rendered value follows typing before the parent passes anything back.
        /// </summary>
        [Parameter] public string Value { get; set; }

        [Parameter] public bool IsRequired { get; set; }



        /// <summary>
        /// Rendered as the maxlength attribute; in masked mode the handler also stops adding
        /// characters once the text is as long as Mask.
        /// </summary>
        [Parameter] public int MaxLength { get; set; } = 64;

        /// <summary>
        /// Text in place holder in nput (readonly html string)
        /// </summary>
        [Parameter] public string PlaceHolder { get; set; }

        /// <summary>
        /// Disable input
        /// </summary>
        [Parameter] public bool Disabled { get; set; }

        /// <summary>
        /// When non-empty, oninput is not wired; keydown goes to KeyBoardEventHandler, which builds
        /// Value one character at a time against this pattern.
        /// </summary>
        [Parameter] public string Mask { get; set; }

        /// <summary>
        /// Text is hint under input (readonly html string)
        /// </summary>
        [Parameter] public string Hint { get; set; }

        /// <summary>
        /// free text by developer
        /// </summary>
        [Parameter] public string CssClass { get; set; } = "form-control";

        /// <summary>
        /// free text by developer
        /// </summary>
        [Parameter] public string HintCssClass { get; set; } = "text-muted txt-sm";

        /// <summary>
        /// Its member name, lowercased, becomes the HTML type attribute.
        /// </summary>
        [Parameter] public InputTypeEnum Type { get; set; }

        [Parameter] public EventCallback<string> ValueChanged { get; set; }

        /// <summary>
        /// Modify event callback
        /// </summary>
        [Parameter] public EventCallback<InlineMode> OnChangeMode { get; set; }

        /// <summary>
        /// after inline change globally callback , set new value for Value property
        /// </summary>
        [Parameter] public EventCallback<string> OnInlineValueChanged { get; set; }

        //Prepend content in here
        [Parameter] public RenderFragment PrependTemplate { get; set; }

        [Parameter] public string PrependIconCssClass { get; set; }

        //Append content in here
        [Parameter] public RenderFragment AppendTemplate { get; set; }

        [Parameter] public string AppendIconCssClass { get; set; }

        [Parameter] public RenderFragment ChildContent { get; set; }

        /// <summary>
        /// add autocomplete property for input
        /// </summary>
        [Parameter] public string AutoComplete { get; set; }

        /// <summary>
        /// add autocomplete state for input
        /// </summary>
        [Parameter] public bool AutoCompleteEnable { get; set; } = true;

        /// <summary>
        /// set component to inline mode
        /// </summary>
        [Parameter] public bool InlineMode { get; set; } = false;

        /// <summary>
        /// css class for label
        /// </summary>
        [Parameter] public string LabelCssClass { get; set; } = "av-inline-input";
        #endregion


        /// <summary>
        /// Class string for the input; set by OnParametersSet and again by each handler, so
        /// validation classes follow typing between parent renders.
        /// </summary>
        private string textboxCssClass = "";
        /// <summary>
        /// Read when the tree is built, to decide whether the browser's default keydown action is
        /// blocked; it stays false only after Enter or Tab, and KeyBoardEventHandler sets it back
        /// to true after any other key.
        /// </summary>
        private bool shouldPrevent = true;
        /// <summary>
        /// True shows the view-mode div instead of the input.
        /// </summary>
        private bool isInViewMode;
        /// <summary>
        /// Last InlineMode applied; null until the first OnParametersSet, so that first call always
        /// copies InlineMode into isInViewMode.
        /// </summary>
        private bool? appliedInlineMode;
        /// <summary>
        /// Filled by the element reference capture while the input is rendered; LabelClicked
        /// focuses it.
        /// </summary>
        private ElementReference textElement;

        /// <summary>
        /// Recomputed on every parameter set, so a parent re-render resets the filled/empty flag
        /// to what the parameters say; the view/edit state is reset only when InlineMode changes.
        /// </summary>
        protected override void OnParametersSet()
        {
            if (IsRequired)
            {
                // Example: CssClass "form-control" with Value "" gives "form-control
                // data-has-error"; Trim drops the leading space when CssClass is empty.
                textboxCssClass = $"{CssClass} {(string.IsNullOrWhiteSpace(Value) ? cErrorClass : cSuccessClass)}".Trim();
            }
            else
            {
                textboxCssClass = CssClass;
            }
            // Only a change of InlineMode resets the mode, so a parent re-render while editing
            // inline keeps the control in edit mode.
            if (appliedInlineMode != InlineMode)
            {
                appliedInlineMode = InlineMode;
                isInViewMode = InlineMode;
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence counter passed by ref through the Render helpers, so each frame in one pass
            // gets the next number.
            var index = 0;

            // The wrapper div is opened here and closed after RenderAppend under the same test, so
            // prepend and append sit inside it while the hint is rendered after it.
            var isInputGroup = PrependTemplate != null || !string.IsNullOrEmpty(PrependIconCssClass) ||
                AppendTemplate != null || !string.IsNullOrEmpty(AppendIconCssClass);

            if (isInputGroup)
            {
                builder.OpenElement(++index, "div");
                builder.AddAttribute(++index, "class", $"input-group");
            }

            //  Render Prepend
            RenderPrepend(builder, ref index);

            // Render input
            if (!isInViewMode)
            {
                var t = Type.ToString().ToLower();

                builder.OpenElement(++index, "input");
                builder.AddAttribute(++index, "id", Id);
                builder.AddAttribute(++index, "title", Title);
                builder.AddAttribute(++index, "type", t);
                builder.AddAttribute(++index, "class", textboxCssClass);

                // One-way value; changes come back only through HandleValueChanged or
                // KeyBoardEventHandler.
                builder.AddAttribute(++index, "value", Value);
                builder.AddAttribute(++index, "maxlength", MaxLength);
                builder.AddAttribute(++index, "placeholder", PlaceHolder);

                //  AutoComplete
                if (!string.IsNullOrEmpty(AutoComplete))
                {
                    // An explicit AutoComplete value takes precedence; otherwise
                    // AutoCompleteEnable picks "on" or "off".
                    builder.AddAttribute(++index, "autocomplete", AutoComplete);
                }
                else
                {
                    builder.AddAttribute(++index, "autocomplete", AutoCompleteEnable ? "on" : "off");
                }

                if (Disabled)
                {
                    // The name-only overload adds a boolean attribute set to true.
                    builder.AddAttribute(++index, "disabled");
                }

                // Unmasked input reports each change through oninput. Masked input uses keydown
                // with preventDefault driven by shouldPrevent, so blocked keys reach the box only
                // through the Value rebuilt by KeyBoardEventHandler.
                if (string.IsNullOrEmpty(Mask))
                {
                    builder.AddAttribute(++index, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, HandleValueChanged));
                }
                else
                {
                    builder.AddAttribute(++index, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, KeyBoardEventHandler));
                    builder.AddEventPreventDefaultAttribute(++index, "onkeydown", shouldPrevent);
                }

                if (InlineMode)
                {
                    // Only in inline mode does losing focus return the control to view mode.
                    builder.AddAttribute(++index, "onblur", EventCallback.Factory.Create(this, InputLostFocus));
                }

                // Captured on each render so LabelClicked can focus the input after leaving view
                // mode.
                builder.AddElementReferenceCapture(++index, value => textElement = value);

                builder.CloseElement();
            }
            else
            {
                builder.OpenElement(++index, "div");
                // Clicking the view-mode div switches to edit mode through LabelClicked.
                builder.AddAttribute(++index, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, LabelClicked));

                if (!string.IsNullOrWhiteSpace(LabelCssClass))
                    builder.AddAttribute(++index, "class", LabelCssClass);

                // ChildContent, when given, replaces the shown text; otherwise Value is shown, or
                // PlaceHolder when Value is empty or whitespace.
                if (ChildContent == null)
                {
                    if (!string.IsNullOrWhiteSpace(Value))
                        builder.AddContent(++index, Value);
                    else
                        builder.AddContent(++index, PlaceHolder);
                }
                else
                {
                    builder.AddContent(++index, ChildContent);
                }
                builder.CloseElement();
            }
            // Render Append
            RenderAppend(builder, ref index);

            if (isInputGroup)
            {
                builder.CloseElement();
            }

            RenderHint(builder, ref index);

            base.BuildRenderTree(builder);
        }

        private void RenderPrepend(RenderTreeBuilder builder, ref int index)
        {
            // The icon class wins over the template when both are set; either one ends up in an
            // input-group-text span.
            if (PrependTemplate != null || !string.IsNullOrEmpty(PrependIconCssClass))
            {
                builder.OpenElement(++index, "span");
                builder.AddAttribute(++index, "class", "input-group-text");

                if (!string.IsNullOrEmpty(PrependIconCssClass))
                {
                    builder.OpenElement(++index, "i");
                    builder.AddAttribute(++index, "class", PrependIconCssClass);
                    builder.CloseElement();
                }
                else
                {
                    builder.AddContent(++index, PrependTemplate);
                }
                builder.CloseElement();
            }
        }

        private void RenderAppend(RenderTreeBuilder builder, ref int index)
        {
            if (AppendTemplate != null || !string.IsNullOrEmpty(AppendIconCssClass))
            {
                // Unlike the prepend side, only the icon gets an input-group-text span;
                // AppendTemplate is added as it is and supplies its own markup.
                if (!string.IsNullOrEmpty(AppendIconCssClass))
                {
                    builder.OpenElement(++index, "span");
                    builder.AddAttribute(++index, "class", "input-group-text");

                    builder.OpenElement(++index, "i");
                    builder.AddAttribute(++index, "class", AppendIconCssClass);
                    builder.CloseElement();

                    builder.CloseElement();
                }
                else
                {
                    builder.AddContent(++index, AppendTemplate);
                }
            }
        }

        private void RenderHint(RenderTreeBuilder builder, ref int index)
        {
            // Skipped when Hint is empty or whitespace; otherwise the text follows an info icon
            // inside a span styled by HintCssClass.
            if (!string.IsNullOrWhiteSpace(Hint))
            {
                builder.OpenElement(++index, "span");
                builder.AddAttribute(++index, "class", HintCssClass);

                builder.OpenElement(++index, "i");
                builder.AddAttribute(++index, "class", "bi-info-circle me-1");
                builder.CloseElement();

                builder.AddContent(index, Hint);

                builder.CloseElement();
            }
        }

        /// <summary>
        /// Event callback for component value changed
        /// </summary>
        protected async Task HandleValueChanged(ChangeEventArgs e)
        {
            // Comparing with the current Value keeps ValueChanged from firing when the text is
            // unchanged.
            if (Value != e.Value.ToString())
            {
                Value = e.Value.ToString();

                if (IsRequired)
                {
                    // Kept in step with typing because OnParametersSet recomputes the class only
                    // on the next parent render.
                    textboxCssClass = $"{CssClass} {(string.IsNullOrWhiteSpace(Value) ? cErrorClass : cSuccessClass)}".Trim();
                }

                // Lets a parent using two-way binding receive the new text.
                await ValueChanged.InvokeAsync(Value);
            }
        }

        /// <summary>
        /// Masked input key handler
        /// </summary>
        protected async Task KeyBoardEventHandler(KeyboardEventArgs args)
        {

            // Enter and Tab leave Value untouched and clear shouldPrevent, so the next render lets
            // their default action through.
            if (args.Key == "Enter" || args.Key == "Tab")
            {
                shouldPrevent = false;
                return;
            }

            // Delete clears the whole value and then falls through; its key name is longer than
            // one character, so nothing is appended.
            if (args.Key == "Delete")
            {
                shouldPrevent = false;
                Value = "";
            }

            var oldValue = Value;
            var newValue = "";
            if (!string.IsNullOrEmpty(Value))
            {
                newValue = Value;
            }
            int len = newValue.Length;

            // A character is considered only while the text is shorter than Mask, which also keeps
            // Mask[len] in range; Backspace is handled at any length.
            if (len < Mask.Length || args.Key == "Backspace")
            {
                // Backspace removes the last character; on empty text it drops to the else branch,
                // where its multi-character key name adds nothing.
                if (args.Key == "Backspace" && len > 0)
                {
                    newValue = newValue.Remove(newValue.Length - 1);
                }
                else
                {
                    // The mask character at the next position decides which key is accepted.
                    // Example: with Mask "##/##" and Value "12", Mask[2] is '/', so "/" gives
                    // "12/" and "3" is ignored.
                    var c = Mask[len];

                    // Only single-character key names count as typed characters; names such as
                    // Shift or ArrowLeft add nothing.
                    if (args.Key.Length == 1)
                    {
                        var key = args.Key[0];
                        // '&' takes one of the listed symbols or a space, '#' any digit, 'L' an
                        // ASCII letter, 'A' an ASCII letter or digit, and each other listed
                        // character only itself, with ',' and '،' accepting either comma. A mask
                        // character without a case accepts no key, so typing stops at that
                        // position.
                        switch (c)
                        {
                            case '&':
                                if (key == '!' ||
                                    key == '#' ||
                                    key == '$' ||
                                    key == '%' ||
                                    key == '&' ||
                                    key == ' ' ||
                                    key == '(' ||
                                    key == ')' ||
                                    key == '*' ||
                                    key == '+' ||
                                    key == '-' ||
                                    key == '@' ||
                                    key == '[' ||
                                    key == ']')
                                    newValue += args.Key;
                                break;
                            case '#':
                                if (key >= '0' && key <= '9')
                                    newValue += args.Key;
                                break;
                            case '0':
                                if (key == '0')
                                    newValue += args.Key;
                                break;
                            case '1':
                                if (key == '1')
                                    newValue += args.Key;
                                break;
                            case '2':
                                if (key == '2')
                                    newValue += args.Key;
                                break;
                            case '3':
                                if (key == '3')
                                    newValue += args.Key;
                                break;
                            case '4':
                                if (key == '4')
                                    newValue += args.Key;
                                break;
                            case '5':
                                if (key == '5')
                                    newValue += args.Key;
                                break;
                            case '6':
                                if (key == '6')
                                    newValue += args.Key;
                                break;
                            case '7':
                                if (key == '7')
                                    newValue += args.Key;
                                break;
                            case '8':
                                if (key == '8')
                                    newValue += args.Key;
                                break;
                            case '9':
                                if (key == '9')
                                    newValue += args.Key;
                                break;
                            case '.':
                                if (key == '.')
                                    newValue += args.Key;
                                break;
                            case ',':
                            case '،':
                                if (key == ',' || key == '،')
                                    newValue += args.Key;
                                break;
                            case ':':
                                if (key == ':')
                                    newValue += args.Key;
                                break;
                            case ';':
                                if (key == ';')
                                    newValue += args.Key;
                                break;
                            case '-':
                                if (key == '-')
                                    newValue += args.Key;
                                break;
                            case '/':
                                if (key == '/')
                                    newValue += args.Key;
                                break;
                            case 'L':
                                if ((key >= 'a' && key <= 'z') ||
                                    (key >= 'A' && key <= 'Z'))
                                    newValue += args.Key;
                                break;
                            case 'A':
                                if ((key >= '0' && key <= '9') ||
                                    (key >= 'a' && key <= 'z') ||
                                    (key >= 'A' && key <= 'Z'))
                                    newValue += args.Key;
                                break;
                        }
                    }
                }

                if (newValue.Length > 0)
                {
                    Value = newValue;
                }
                else
                {
                    Value = "";
                }
            }

            // ValueChanged is raised only when the text actually changed.
            if (oldValue != Value)
                await ValueChanged.InvokeAsync(Value);

            // Blocks the default keydown again for the next render, so the browser does not type
            // directly into the masked box.
            shouldPrevent = true;

            if (IsRequired)
            {
                // Value is not null here: either the block above assigned it, or its length had
                // already reached Mask.Length. Required masked input counts as valid only when it
                // fills the whole mask, for example 5 characters for "##/##".
                if (Value.Length == Mask.Length)
                {
                    textboxCssClass = CssClass + " data-has-success";
                }
                else
                {
                    textboxCssClass = CssClass + " data-has-error";
                }
            }
        }

        /// <summary>
        /// inline control
        /// </summary>
        protected async Task LabelClicked(MouseEventArgs e)
        {
            // A disabled control stays in view mode.
            if (!Disabled)
            {
                isInViewMode = false;

                // Queues the render that replaces the view div with the input element.
                StateHasChanged();

                //you need wait for render...then call setfocus for textbox
                await Task.Delay(1);

                // Needs the input in the DOM and textElement captured, which the render awaited
                // above provides.
                await textElement.FocusAsync();

                //let the inline callback run after everything
                await OnChangeMode.InvokeAsync(ObraZo.Orca.UI.Common.EnumDefintion.InlineMode.Edit);
            }
        }

        /// <summary>
        ///  Input lost focus
        /// </summary>
        private async Task InputLostFocus()
        {
            // The event callback re-renders this component after the handler finishes, which swaps
            // the input for the view-mode div.
            isInViewMode = true;

            //let the inline callback run before InvoleAsync on value changed
            await OnChangeMode.InvokeAsync(ObraZo.Orca.UI.Common.EnumDefintion.InlineMode.View);

            //send value as inline value
            await OnInlineValueChanged.InvokeAsync(Value);
        }
    }
}
