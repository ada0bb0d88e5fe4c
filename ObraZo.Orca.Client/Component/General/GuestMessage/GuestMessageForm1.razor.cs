/*
 * A Blazor component that shows one guest message either as a read-only card or as an edit form
 * for its response fields, chosen by FormMode. The parent supplies DataItem and the mode. View
 * mode renders straight from DataItem, while Insert and Edit render from a private EditorDataItem
 * that ChangeFormMode sets up as a new model or from DataItem.Clone(). The edited model reaches
 * the parent only through OnValidSubmit. The markup is built by hand with RenderTreeBuilder, and
 * each helper opens a region so it can number its own frames from zero.
 */
using System.Linq.Expressions;
using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.Translation;
using ObraZo.Orca.UI.Common.EnumDefintion;
using ObraZo.Orca.UI.Components.Button;
using ObraZo.Orca.UI.Components.Input;
using ObraZo.Orca.ViewModels.General.GuestMessage;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;

namespace ObraZo.Orca.Client.Component.General.GuestMessage;

public class GuestMessageForm1 : ComponentBase
{
    /// <summary>
    /// Used only to show an error toast when the edit form fails validation.
    /// </summary>
    [Inject] private IToastService ToastService { get; set; } = null!;

    /// <summary>
    /// Read by the view layout and by the Edit switch; ResetDataItem and DeleteData set it to null.
    /// </summary>
    [Parameter] public GuestMessageViewModel DataItem { get; set; }
    /// <summary>
    /// View renders the read-only layout; any other value renders the EditForm over EditorDataItem.
    /// </summary>
    [Parameter] public FormEditorModeEnum FormMode { get; set; }
    [Parameter] public EventCallback<FormEditorModeEnum> OnModeChanged { get; set; }
    [Parameter] public EventCallback<Guid> OnItemDeleting { get; set; }
    [Parameter] public EventCallback<GuestMessageViewModel> DataItemChanged { get; set; }
    [Parameter] public EventCallback<GuestMessageViewModel> OnValidSubmit { get; set; }

    /// <summary>
    /// Model bound to the edit form; ChangeFormMode clears it for View and replaces it for Insert
    /// and Edit.
    /// </summary>
    private GuestMessageViewModel EditorDataItem { get; set; }

    /// <summary>
    /// Nulls DataItem and raises DataItemChanged with null so a two-way binding on the parent drops
    /// it too; if EditorDataItem is also null, the next render draws nothing.
    /// </summary>
    protected async Task ResetDataItem()
    {
        DataItem = null!;
        await DataItemChanged.InvokeAsync(DataItem);
    }


    /// <summary>
    /// The id arrives as an argument, so it was read from DataItem before the field is cleared
    /// here.
    /// </summary>
    protected async Task DeleteData(Guid selectedId)
    {
        DataItem = null!;
        await OnItemDeleting.InvokeAsync(selectedId);
    }


    /// <summary>
    /// Hands over EditorDataItem, not DataItem; saving and copying back is left to the parent.
    /// </summary>
    protected async Task HandleValidSubmit()
    {
        await OnValidSubmit.InvokeAsync(EditorDataItem);
    }

    /// <summary>
    /// Used by the view layout's Edit button; it does the same as the public ChangeMode.
    /// </summary>
    protected async Task HandleChangeMode(FormEditorModeEnum newMode)
    {
        await ChangeFormMode(newMode);
    }

    /// <summary>
    /// Public so a parent holding a reference can switch modes; the edit layout's Cancel button
    /// also uses it.
    /// </summary>
    public async Task ChangeMode(FormEditorModeEnum newMode)
    {
        await ChangeFormMode(newMode);
    }

    /// <summary>
    /// Sets FormMode and the editor model first, then raises OnModeChanged, so any render that
    /// follows the callback already sees the new model.
    /// </summary>
    private async Task ChangeFormMode(FormEditorModeEnum newMode)
    {
        FormMode = newMode;
        switch (newMode)
        {
            case FormEditorModeEnum.View:
                // View reads only DataItem, so any unsaved editor model is dropped here.
                EditorDataItem = null!;
                break;


            case FormEditorModeEnum.Insert:
                // Insert starts from an empty model, so the message details rendered from it have no
                // values.
                EditorDataItem = new();
                break;

            case FormEditorModeEnum.Edit:
                // Needs a non-null DataItem; the form edits the object Clone returns instead of
                // DataItem itself.
                EditorDataItem = DataItem.Clone();
                break;
        }

        await OnModeChanged.InvokeAsync(newMode);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Nothing to show, for example after Cancel in View mode has cleared DataItem.
        if (DataItem == null && EditorDataItem == null)
            return;

        if (FormMode == FormEditorModeEnum.View)
        {
            BuildViewLayout(builder);
            return;
        }

        // The EditForm frames use fixed sequence numbers from 100, apart from the view layout's
        // numbering.
        builder.OpenComponent<EditForm>(100);
        builder.AddAttribute(101, "Model", EditorDataItem);
        builder.AddAttribute(102, "enctype", "multipart/form-data");
        builder.AddAttribute(103, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, HandleValidSubmit));
        // Failed validation only shows the Message9004 toast; OnValidSubmit is not raised.
        builder.AddAttribute(104, "OnInvalidSubmit", EventCallback.Factory.Create<EditContext>(this,
            () => ToastService.ShowError(SystemMessages.Message9004, "", null)));
        // The EditContext passed in is ignored; the method group BuildEditLayout is itself the
        // fragment rendered inside the form.
        builder.AddAttribute(105, "ChildContent", (RenderFragment<EditContext>)(context => BuildEditLayout));
        builder.CloseComponent();
    }

    /// <summary>
    /// Builds a row of display fields, then a command box with Edit, Delete and Cancel buttons, all
    /// from DataItem.
    /// </summary>
    private void BuildViewLayout(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "av-data-item");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "box rounded shadow p-2");
        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "row");

        // The shared details go into a region at sequence 6, so their inner numbers restart at 0.
        BuildMessageDetails(builder, 6, DataItem);
        BuildDisplayField(builder, 7, "col-12 col-sm-12", "Tags", DataDictionary.ResponseSubject, DataItem.ResponseSubject);
        BuildDisplayField(builder, 8, "col-12 col-sm-12", "Tags", DataDictionary.ResponseMessageBody, DataItem.ResponseMessageBody);
        // The flags are shown as disabled toggles, so they cannot be changed in this mode.
        BuildReadOnlyToggle(builder, 9, DataDictionary.IsShowable, DataItem.IsShowable);
        BuildReadOnlyToggle(builder, 10, DataDictionary.IsConfirmed, DataItem.IsConfirmed);

        builder.CloseElement();

        builder.OpenElement(11, "div");
        builder.AddAttribute(12, "class", "box-command");
        builder.OpenComponent<AvEditButton>(13);
        builder.AddAttribute(14, "OnClick", EventCallback.Factory.Create<EventArgs>(this, () => HandleChangeMode(FormEditorModeEnum.Edit)));
        builder.CloseComponent();
        builder.OpenComponent<AvDeleteButton>(15);
        // DataItem.Id is read when the button is clicked, which is before DeleteData clears
        // DataItem.
        builder.AddAttribute(16, "OnClick", EventCallback.Factory.Create<EventArgs>(this, () => DeleteData(DataItem.Id)));
        builder.CloseComponent();
        builder.OpenComponent<AvCancelButton>(17);
        // Cancel here clears the item for the parent rather than switching mode.
        builder.AddAttribute(18, "OnClick", EventCallback.Factory.Create<EventArgs>(this, () => ResetDataItem()));
        builder.CloseComponent();
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// The DataAnnotationsValidator comes first so the form's EditContext checks the model's
    /// annotations. The message fields are then shown read-only, and only the response subject,
    /// body and the two flags can be edited.
    /// </summary>
    private void BuildEditLayout(RenderTreeBuilder builder)
    {
        builder.OpenComponent<DataAnnotationsValidator>(0);
        builder.CloseComponent();

        builder.OpenElement(1, "div");
        builder.AddAttribute(2, "class", "av-data-item");
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "box rounded shadow p-2");
        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "row");

        BuildMessageDetails(builder, 7, EditorDataItem);
        // Each editor gets the current value, a setter that writes back into EditorDataItem, and
        // an expression naming the field so validation messages can find it.
        BuildTextEditor<InputText>(builder, 8, DataDictionary.ResponseSubject,
            EditorDataItem.ResponseSubject,
            value => EditorDataItem.ResponseSubject = value,
            () => EditorDataItem.ResponseSubject);
        BuildTextEditor<InputTextArea>(builder, 9, DataDictionary.ResponseMessageBody,
            EditorDataItem.ResponseMessageBody,
            value => EditorDataItem.ResponseMessageBody = value,
            () => EditorDataItem.ResponseMessageBody);
        BuildEditableToggle(builder, 10, DataDictionary.IsShowable,
            EditorDataItem.IsShowable,
            value => EditorDataItem.IsShowable = value,
            () => EditorDataItem.IsShowable);
        BuildEditableToggle(builder, 11, DataDictionary.IsConfirmed,
            EditorDataItem.IsConfirmed,
            value => EditorDataItem.IsConfirmed = value,
            () => EditorDataItem.IsConfirmed);

        builder.CloseElement();

        builder.OpenElement(12, "div");
        builder.AddAttribute(13, "class", "box-command");
        builder.OpenElement(14, "div");
        builder.AddAttribute(15, "class", "mb-3");
        builder.OpenComponent<AvSaveButton>(16);
        builder.AddAttribute(17, "SaveMode", FormMode);
        builder.CloseComponent();
        builder.OpenComponent<AvCancelButton>(18);
        // Returning to View discards EditorDataItem; DataItem is left as it was.
        builder.AddAttribute(19, "OnClick", EventCallback.Factory.Create<EventArgs>(this, () => ChangeMode(FormEditorModeEnum.View)));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Shared by both layouts: seven read-only fields for the guest's message, wrapped in one
    /// region at the caller's sequence.
    /// </summary>
    private static void BuildMessageDetails(RenderTreeBuilder builder, int sequence, GuestMessageViewModel item)
    {
        builder.OpenRegion(sequence);
        BuildDisplayField(builder, 0, "col-12 col-sm-6", "Body", DataDictionary.Category, item.Category.Title);
        BuildDisplayField(builder, 1, "col-12 col-sm-6", "Body", DataDictionary.MessageSubject, item.MessageSubject);
        BuildDisplayField(builder, 2, "col-12 col-sm-12", "Tags", DataDictionary.MessageBody, item.MessageBody);
        BuildDisplayField(builder, 3, "col-12 col-sm-6", "Title", DataDictionary.PersonalName, item.PersonalName);
        BuildDisplayField(builder, 4, "col-12 col-sm-6", "PartType", DataDictionary.EmailAddress, item.EmailAddress);
        BuildDisplayField(builder, 5, "col-12 col-sm-6", "Category", DataDictionary.MobileNo, item.MobileNo);
        BuildDisplayField(builder, 6, "col-12 col-sm-6", "Summary", DataDictionary.CreateDate, item.CreateDatePersian);
        builder.CloseRegion();
    }

    /// <summary>
    /// Writes a column div holding a label and a div styled as form-control with the value as text;
    /// labelFor is used as the label's for attribute exactly as given.
    /// </summary>
    private static void BuildDisplayField(RenderTreeBuilder builder, int sequence, string columnClass, string labelFor, string label, object? value)
    {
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
    /// The toggle gets Value and Disabled but no ValueChanged, so clicks cannot change the model.
    /// </summary>
    private static void BuildReadOnlyToggle(RenderTreeBuilder builder, int sequence, string label, bool value)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "col-12 col-md-6");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "mb-3");
        builder.OpenElement(4, "label");
        builder.AddContent(5, label);
        builder.CloseElement();
        builder.OpenComponent<AvInputCheckToggle>(6);
        builder.AddAttribute(7, "Value", value);
        builder.AddAttribute(8, "Disabled", true);
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// Generic over InputBase&lt;string&gt; so InputText and InputTextArea share one layout. Value,
    /// ValueChanged and ValueExpression are supplied together because InputBase needs a
    /// ValueExpression to find its field. Every editor gets the same fixed id and label for values.
    /// </summary>
    private void BuildTextEditor<TInput>(RenderTreeBuilder builder, int sequence, string label, string value,
        Action<string> setValue, Expression<Func<string>> valueExpression) where TInput : InputBase<string>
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
        builder.AddAttribute(10, "Value", value);
        // Bound with this as receiver, so after the setter runs this component re-renders with the
        // new value.
        builder.AddAttribute(11, "ValueChanged", EventCallback.Factory.Create<string>(this, setValue));
        builder.AddAttribute(12, "ValueExpression", valueExpression);
        builder.CloseComponent();
        builder.OpenElement(13, "div");
        builder.AddAttribute(14, "class", "form-control-validation");
        BuildValidationMessage(builder, 15, valueExpression);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// Unlike BuildTextEditor, the toggle gets no ValueExpression; the expression only feeds the
    /// validation message below it.
    /// </summary>
    private void BuildEditableToggle(RenderTreeBuilder builder, int sequence, string label, bool value,
        Action<bool> setValue, Expression<Func<bool>> valueExpression)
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
        builder.AddAttribute(9, "Value", value);
        builder.AddAttribute(10, "ValueChanged", EventCallback.Factory.Create<bool>(this, setValue));
        builder.CloseComponent();
        builder.CloseElement();
        builder.OpenElement(11, "div");
        builder.AddAttribute(12, "class", "form-control-validation");
        BuildValidationMessage(builder, 13, valueExpression);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// Opens no region and uses both sequence and sequence + 1, so callers must leave the next
    /// number free. For example, BuildTextEditor passes 15, which uses 15 and 16, and the toggle
    /// passes 13, which uses 13 and 14.
    /// </summary>
    private static void BuildValidationMessage<TValue>(RenderTreeBuilder builder, int sequence, Expression<Func<TValue>> forExpression)
    {
        builder.OpenComponent<ValidationMessage<TValue>>(sequence);
        builder.AddAttribute(sequence + 1, "For", forExpression);
        builder.CloseComponent();
    }
}
