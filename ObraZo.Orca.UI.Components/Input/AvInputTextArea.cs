/*
 * Renders a multi-line text box with a remaining-character counter, required-state CSS classes,
 * and an inline mode that swaps between a clickable text div and the editor. OnInitialized sets
 * the class and mode once, and OnParametersSet can switch on the counter. HandleValueChanged then
 * updates the class, counter and warning state as the user types and raises ValueChanged.
 * LabelClicked and InputLostFocus move between view and edit and report the mode and final value
 * through OnChangeMode and OnInlineValueChanged.
 */
namespace ObraZo.Orca.UI.Components.Input
{
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Rendering;
    using Microsoft.AspNetCore.Components.Web;
    using ObraZo.Orca.UI.Common;
    using ObraZo.Orca.UI.Common.EnumDefintion;
    using ObraZo.Orca.UI.Common.Resource;


    /// <summary>
    /// AvInputTextArea
    /// </summary>
    public class AvInputTextArea : ComponentBase
    {
        #region Const
        private const string cErrorClass = "data-has-error";
        private const string cSuccessClass = "data-has-success";
        #endregion


        #region ChildContent 
        [Parameter] public string Id { get; set; }

        /// <summary>
        /// Used only by the counter; the textarea gets no maxlength attribute, so the text can run
        /// past it and the counter goes negative.
        /// </summary>
        [Parameter] public int MaxLength { get; set; } = 1000;

        [Parameter] public string Value { get; set; }

        [Parameter] public bool IsRequired { get; set; }

        /// <summary>
        /// Rows count
        /// </summary>
        [Parameter] public int Rows { get; set; } = 2;

        /// <summary>
        /// Text in place holder in nput (readonly html string)
        /// </summary>
        [Parameter] public string PlaceHolder { get; set; }

        /// <summary>
        /// free text by developer
        /// </summary>
        [Parameter] public string CssClass { get; set; } = "form-control";

        /// <summary>
        /// Always on the counter div; HandleValueChanged adds WarningCssClass or ErrorCssClass
        /// after it.
        /// </summary>
        [Parameter] public string RemainCssClass { get; set; } = "av-maxlen-remain";

        [Parameter] public string WarningCssClass { get; set; } = "has-warning";

        [Parameter] public string ErrorCssClass { get; set; } = "has-error";

        /// <summary>
        /// set component to inline mode
        /// </summary>
        [Parameter] public bool InlineMode { get; set; } = false;

        /// <summary>
        /// show remain in inner
        /// </summary>
        [Parameter] public bool ShowRemainLettersInInit { get; set; }

        /// <summary>
        /// css class for label
        /// </summary>
        [Parameter] public string LabelCssClass { get; set; } = "av-inline-input";

        /// <summary>
        /// Disable input
        /// </summary>
        [Parameter] public bool Disabled { get; set; }


        [Parameter] public EventCallback<string> ValueChanged { get; set; }

        /// <summary>
        /// Modify event callback
        /// </summary>
        [Parameter] public EventCallback<InlineMode> OnChangeMode { get; set; }

        /// <summary>
        /// after inline change globally callback , set new value for Value property
        /// </summary>
        [Parameter] public EventCallback<string> OnInlineValueChanged { get; set; }
        #endregion

        /// <summary>
        /// MaxLength minus the current length; negative once the text is longer than MaxLength.
        /// </summary>
        private int remainLetters;
        /// <summary>
        /// The counter stays hidden until the first input event, unless ShowRemainLettersInInit
        /// turns it on earlier.
        /// </summary>
        private bool showRemainLetters;
        private string stateCssClass = "";
        private string textboxCssClass = "";
        private bool isInViewMode;
        private ElementReference textareaElement;


        /// <summary>
        /// Runs once, so later changes to IsRequired, CssClass or InlineMode do not recompute the
        /// class or the mode; only typing updates the class.
        /// </summary>
        protected override void OnInitialized()
        {
            if (IsRequired)
            {
                textboxCssClass = $"{CssClass} {(string.IsNullOrWhiteSpace(Value) ? cErrorClass : cSuccessClass)}";
            }
            else
            {
                textboxCssClass = CssClass;
            }
            isInViewMode = InlineMode;
        }

        protected override void OnParametersSet()
        {
            // This only turns the counter on; it never turns it off.
            if (ShowRemainLettersInInit)
            {
                // A null Value counts as zero; MaxLength 1000 with 120 characters gives 880.
                remainLetters = MaxLength - (Value?.Length ?? 0);
                showRemainLetters = true;
            }
        }


        /// <summary>
        /// Event callback for component value changed
        /// </summary>
        protected async Task HandleValueChanged(ChangeEventArgs e)
        {
            if (Value != e.Value.ToString())
            {
                Value = e.Value.ToString();

                if (IsRequired)
                {
                    textboxCssClass = $"{CssClass} {(string.IsNullOrWhiteSpace(Value) ? cErrorClass : cSuccessClass)}";
                }

                var len = Value.Length;

                // Example with MaxLength 1000: 1005 characters gives -5 and the error class, and
                // 950 gives 50, below 1000 / 10 = 100, so the warning class. Integer division
                // makes the threshold 0 when MaxLength is below 10, so no warning shows there.
                remainLetters = MaxLength - len;

                if (len > MaxLength)
                {
                    stateCssClass = ErrorCssClass;
                }
                else if (remainLetters < MaxLength / 10)
                {
                    stateCssClass = WarningCssClass;
                }
                else
                {
                    stateCssClass = "";
                }

                showRemainLetters = true;

                await ValueChanged.InvokeAsync(e.Value.ToString());
            }
        }

        /// <summary>
        /// inline control
        /// </summary>
        protected async Task LabelClicked()
        {
            // A disabled control stays in view mode.
            if (!Disabled)
            {

                isInViewMode = false;

                StateHasChanged();

                //you need wait for render...then call setfocus for textbox
                await Task.Delay(1);

                // Relies on the render allowed by the delay above to create the textarea and
                // capture textareaElement.
                await textareaElement.FocusAsync();

                //let the inline callback run after everything
                await OnChangeMode.InvokeAsync(ObraZo.Orca.UI.Common.EnumDefintion.InlineMode.Edit);
            }
        }

        /// <summary>
        ///  Input lost focus
        /// </summary>
        private async Task InputLostFocus()
        {
            // onblur is attached on every render here, so a textarea that is not inline ignores
            // blur.
            if (InlineMode)
            {
                isInViewMode = true;

                //let the inline callback run before InvoleAsync on value changed
                await OnChangeMode.InvokeAsync(ObraZo.Orca.UI.Common.EnumDefintion.InlineMode.View);

                //send value as inline value
                await OnInlineValueChanged.InvokeAsync(Value);
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            // Sequence numbers are fixed literals, and 15–18 belong to the view branch, so the two
            // branches never share numbers.
            if (!isInViewMode)
            {
                __builder.OpenElement(0, "textarea");
                __builder.AddAttribute(1, "id", Id);
                __builder.AddAttribute(2, "class", textboxCssClass);
                __builder.AddAttribute(3, "rows", Rows);
                __builder.AddAttribute(4, "value", Value);
                __builder.AddAttribute(5, "placeholder", PlaceHolder);
                __builder.AddAttribute(6, "onblur", EventCallback.Factory.Create<FocusEventArgs>(this, InputLostFocus));
                __builder.AddAttribute(7, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, e => HandleValueChanged(e)));
                // Blazor omits a boolean attribute whose value is false, so the textarea is
                // disabled only when Disabled is true.
                __builder.AddAttribute(8, "disabled", Disabled);
                __builder.AddElementReferenceCapture(9, __value => textareaElement = __value);

                __builder.CloseElement();

                if (showRemainLetters)
                {
                    __builder.OpenElement(10, "div");
                    __builder.AddAttribute(11, "class", RemainCssClass + " " + stateCssClass);

                    // The counter text is the DataDictionary label, a colon and the number.
                    __builder.AddContent(12, DataDictionary.RemainLetters);
                    __builder.AddContent(13, ": ");
                    __builder.AddContent(14, remainLetters);

                    __builder.CloseElement();
                }
            }
            else
            {
                __builder.OpenElement(15, "div");

                __builder.AddAttribute(16, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, LabelClicked));
                __builder.AddAttribute(17, "class", LabelCssClass);

                // View mode shows Value only, with no placeholder when it is empty.
                __builder.AddContent(18, Value);

                __builder.CloseElement();
            }
        }
    }
}
