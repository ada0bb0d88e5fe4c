/*
 * Renders, from C# rather than markup, a reply form for one guest message. Read-only cells show
 * the message and its sender, while two text inputs and two toggles edit reply fields of the bound
 * DataItem in place. BuildRenderTree wraps everything in an EditForm whose validator checks
 * DataItem's data annotations. A valid submit is handed to the parent through OnValidSubmit, and
 * an invalid one shows an error toast. Each field comes from one of three helpers inside its own
 * render region, and every input writes straight back to DataItem, so the parent's object already
 * holds the edits when it handles the submit.
 */
using System;
using System.Linq.Expressions;
using System.Net.Http;
using System.Threading.Tasks;
using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.Translation;
using ObraZo.Orca.UI.Common.EnumDefintion;
using ObraZo.Orca.UI.Components.Button;
using ObraZo.Orca.UI.Components.Container;
using ObraZo.Orca.UI.Components.Input;
using ObraZo.Orca.ViewModels.General.GuestMessage;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;

namespace ObraZo.Orca.Client.Component.General.GuestMessage
{
    /// <summary>
    /// The component never saves anything itself. Its only output is raising OnValidSubmit on the
    /// parent, which also supplies DataItem and the mode.
    /// </summary>
    public class GuestMessageFormEditor1:ComponentBase
    {
        [Inject]
        IJSRuntime JSRuntime { get; set; }
        [Inject] private IToastService ToastService { get; set; }

        [Parameter]
        public GuestMessageViewModel DataItem { get; set; }
        [Parameter]
        public FormEditorModeEnum FormMode { get; set; }
        [Parameter]
        public EventCallback OnValidSubmit{ get; set; }
        /// <summary>
        /// Passed unchanged to the cancel link. With the default empty string the link gets an
        /// empty URL.
        /// </summary>
        [Parameter]
        public string IndexNavigateUrl { get; set; } = "";
        /// <summary>
        /// firstRender is not checked, so the JavaScript function named initRequired is invoked
        /// after every render, including the re-render that follows each keystroke or toggle
        /// change.
        /// </summary>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            await JSRuntime.InvokeVoidAsync("initRequired");
        }

        /// <summary>
        /// The returned task is awaited, so this method completes after the parent's handler has
        /// finished.
        /// </summary>
        protected async Task HandleValidSubmit()
        {
            await OnValidSubmit.InvokeAsync(null);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The reply page renders before its message has loaded.
            if (DataItem == null)
                return;

            // The DataAnnotationsValidator and the inputs below must sit inside this EditForm.
            // They take the EditContext it cascades, which it builds from Model.
            builder.OpenComponent<EditForm>(0);
            builder.AddAttribute(1, "Model", DataItem);
            builder.AddAttribute(2, "enctype", "multipart/form-data");
            // EditForm calls this only after validating the EditContext with no errors. Validation
            // failures go to OnInvalidSubmit instead.
            builder.AddAttribute(3, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, HandleValidSubmit));
            builder.AddAttribute(4, "OnInvalidSubmit", EventCallback.Factory.Create<EditContext>(this, () =>
            {
                // On failed validation the user only sees this translated error toast.
                // OnValidSubmit is not raised, so nothing reaches the parent.
                ToastService.ShowError(SystemMessages.Message9004, "", null);
            }));
            // The EditContext passed in as context is not used here. Field binding relies on the
            // cascaded context instead.
            builder.AddAttribute(5, "ChildContent", (RenderFragment<EditContext>)(context => formBuilder =>
            {
                formBuilder.OpenComponent<DataAnnotationsValidator>(6);
                formBuilder.CloseComponent();
                formBuilder.OpenComponent<AvContainer>(8);
                formBuilder.AddAttribute(9, "ChildContent", (RenderFragment)BuildFormContent);
                formBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Sequence numbers step by 12 or more between helper calls. Each call opens a region with
        /// its own numbering, so the outer number only has to stay unique and fixed for the diff to
        /// match each field across renders.
        /// </summary>
        private void BuildFormContent(RenderTreeBuilder builder)
        {
            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "row");

            // DataItem.Category must be non-null here, or Title throws a NullReferenceException
            // during render.
            AddReadOnlyField(builder, 12, "col-12 col-sm-6", "Body", DataDictionary.Category, DataItem.Category.Title);
            AddReadOnlyField(builder, 24, "col-12 col-sm-6", "Body", DataDictionary.MessageSubject, DataItem.MessageSubject);
            AddReadOnlyField(builder, 36, "col-12 col-sm-12", "Tags", DataDictionary.MessageBody, DataItem.MessageBody);
            AddReadOnlyField(builder, 48, "col-12 col-sm-6", "Title", DataDictionary.PersonalName, DataItem.PersonalName);
            AddReadOnlyField(builder, 60, "col-12 col-sm-6", "PartType", DataDictionary.EmailAddress, DataItem.EmailAddress);
            AddReadOnlyField(builder, 72, "col-12 col-sm-6", "Category", DataDictionary.MobileNo, DataItem.MobileNo);
            AddReadOnlyField(builder, 84, "col-12 col-sm-6", "Summary", DataDictionary.CreateDate, DataItem.ResponseDatePersian);

            // The setter lambda is the ValueChanged handler, and the getter expression tells the
            // input and its ValidationMessage which model member they belong to.
            AddTextField<InputText>(builder, 96, DataDictionary.ResponseSubject, DataItem.ResponseSubject,
                value => DataItem.ResponseSubject = value, () => DataItem.ResponseSubject);
            AddTextField<InputTextArea>(builder, 116, DataDictionary.ResponseMessageBody, DataItem.ResponseMessageBody,
                value => DataItem.ResponseMessageBody = value, () => DataItem.ResponseMessageBody);

            // The toggles are built the same way, but AvInputCheckToggle gets no ValueExpression.
            // The expression is used only by the toggle's ValidationMessage.
            AddToggleField(builder, 136, DataDictionary.IsShowable, DataItem.IsShowable,
                value => DataItem.IsShowable = value, () => DataItem.IsShowable);
            AddToggleField(builder, 154, DataDictionary.IsConfirmed, DataItem.IsConfirmed,
                value => DataItem.IsConfirmed = value, () => DataItem.IsConfirmed);

            builder.CloseElement();

            builder.OpenElement(172, "div");
            builder.AddAttribute(173, "class", "box-command");
            builder.OpenElement(174, "div");
            builder.AddAttribute(175, "class", "mb-3");
            builder.OpenComponent<AvSaveButton>(176);
            builder.AddAttribute(177, "SaveMode", FormMode);
            // The save button is a submit button, so saving goes through the form's
            // OnValidSubmit only; a click handler as well would save twice.
            builder.CloseComponent();
            builder.OpenComponent<AvCancelLinkButton>(180);
            // Casting to object selects the object overload of AddAttribute, so the string is
            // passed as a component parameter value.
            builder.AddAttribute(181, "NavigateUrl", (object)IndexNavigateUrl);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// The value is rendered as text in a styled div rather than an input, so these fields
        /// cannot be edited or validated. A null value renders as empty content.
        /// </summary>
        private void AddReadOnlyField(RenderTreeBuilder builder, int sequence, string columnClass, string labelFor, string label, object value)
        {
            // The region starts a fresh sequence scope, which is why every helper can number its
            // frames from zero without clashing with the other calls.
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", columnClass);
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "mb-3");
            builder.OpenElement(4, "label");
            builder.AddAttribute(5, "for", labelFor);
            builder.AddContent(6, label);
            builder.CloseElement();
            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "form-control");
            builder.AddContent(9, value);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// TInput is any component that accepts Value, ValueChanged and ValueExpression of type
        /// string. The callers use InputText for a single line and InputTextArea for multi-line
        /// text.
        /// </summary>
        private void AddTextField<TInput>(RenderTreeBuilder builder, int sequence, string label, string value,
            Action<string> valueChanged, Expression<Func<string>> valueExpression) where TInput : IComponent
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "col-12 col-sm-12");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "mb-3");
            builder.OpenElement(4, "label");
            builder.AddAttribute(5, "for", "Tags");
            builder.AddContent(6, label);
            builder.CloseElement();
            builder.OpenComponent<TInput>(7);
            builder.AddAttribute(8, "id", "Title");
            builder.AddAttribute(9, "class", "form-control");
            builder.AddAttribute(10, "Value", (object)value);
            // Creating the callback with this as receiver makes the form re-render after each
            // change. The new DataItem value then flows back into Value.
            builder.AddAttribute(11, "ValueChanged", EventCallback.Factory.Create<string>(this, valueChanged));
            builder.AddAttribute(12, "ValueExpression", valueExpression);
            builder.CloseComponent();
            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "form-control-validation");
            builder.OpenComponent<ValidationMessage<string>>(15);
            // The same expression must be used here as for ValueExpression. The message only shows
            // errors whose field identifier (model plus member name) matches the one the input
            // reports.
            builder.AddAttribute(16, "For", valueExpression);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Builds a checkbox-style toggle bound to a bool member of DataItem. Its layout mirrors
        /// AddTextField, but it uses a half-width column and has no label target.
        /// </summary>
        private void AddToggleField(RenderTreeBuilder builder, int sequence, string label, bool value,
            Action<bool> valueChanged, Expression<Func<bool>> valueExpression)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "col-12 col-md-6");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "mb-3 form-check");
            builder.OpenElement(4, "label");
            builder.AddContent(5, label);
            builder.CloseElement();
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "form-control");
            builder.OpenComponent<AvInputCheckToggle>(8);
            builder.AddAttribute(9, "Value", (object)value);
            // The changed value is written to DataItem through the caller's setter, and the form
            // then re-renders with it.
            builder.AddAttribute(10, "ValueChanged", EventCallback.Factory.Create<bool>(this, valueChanged));
            builder.CloseComponent();
            builder.CloseElement();
            builder.OpenElement(11, "div");
            builder.AddAttribute(12, "class", "form-control-validation");
            builder.OpenComponent<ValidationMessage<bool>>(13);
            // Shows any data-annotation error recorded for the bool member named by the
            // expression.
            builder.AddAttribute(14, "For", valueExpression);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }
    }
}
