/*
 * Shows a portal link read-only or edits it in a form, building all markup by hand with
 * RenderTreeBuilder. The parent supplies DataItem and FormMode and hears about changes through its
 * callbacks. ChangeFormMode is the single path for switching modes: for Insert and Edit it sets up
 * a working copy, EditorDataItem, and an EditContext over it. View mode reads DataItem, while the
 * editor fields read and write only EditorDataItem. On submit, a newly picked logo is moved onto
 * the working copy and the EditContext is validated; only a valid item reaches OnValidSubmit, and
 * an invalid one shows an error toast.
 */
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using ObraZo.Orca.Assistant;
using ObraZo.Orca.Client.Component.Core.Attachment;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.Helpers.Enum.Custom;
using ObraZo.Orca.Helpers.Enum.General;
using ObraZo.Orca.Translation;
using ObraZo.Orca.UI.Common.EnumDefintion;
using ObraZo.Orca.UI.Components.Button;
using ObraZo.Orca.UI.Components.Container;
using ObraZo.Orca.UI.Components.DropDown;
using ObraZo.Orca.UI.Components.Input;
using ObraZo.Orca.ViewModels.Custom.PortalLink;
using ObraZo.Orca.ViewModels.General.Attachment;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;

namespace ObraZo.Orca.Client.Component.Custom.PortalLink;

public class PortalLinkForm1 : ComponentBase
{
    /// <summary>
    /// Built together with EditorDataItem for Insert and Edit, then passed to the EditForm.
    /// Switching to None does not clear it; it simply stops being rendered.
    /// </summary>
    private EditContext editContext;
    /// <summary>
    /// The working copy that the editor binds to. It is null in None mode, a fresh instance in
    /// Insert, and a clone of DataItem in Edit.
    /// </summary>
    private ObraZo.Orca.ViewModels.Custom.PortalLink.PortalLinkViewModel EditorDataItem;

    [Inject]
    private WebAppSetting WebAppSetting { get; set; }

    [Inject]
    private IToastService ToastService { get; set; }

    /// <summary>
    /// The item shown in view mode. BuildRenderTree draws nothing while both this and
    /// EditorDataItem are null.
    /// </summary>
    [Parameter]
    public ObraZo.Orca.ViewModels.Custom.PortalLink.PortalLinkViewModel DataItem { get; set; }
    
    /// <summary>
    /// None renders the read-only view, and any other value renders the editor. ChangeFormMode sets
    /// it internally as well as the parent setting it.
    /// </summary>
    [Parameter]
    public FormEditorModeEnum FormMode { get; set; }
    
    [Parameter]
    public EventCallback<FormEditorModeEnum> OnModeChanged { get; set; }
    
    [Parameter]
    public EventCallback<Guid> OnItemDeleting { get; set; }
    
    [Parameter]
    public EventCallback<PortalLinkViewModel> DataItemChanged { get; set; }

    [Parameter]
    public EventCallback<PortalLinkViewModel> OnValidSubmit { get; set; }

    /// <summary>
    /// Clears DataItem and reports null through DataItemChanged so a parent bound to it can drop
    /// the selection. If EditorDataItem is also null, the next render is empty.
    /// </summary>
    protected async Task ResetDataItem()
    {
        DataItem = null;
        await DataItemChanged.InvokeAsync(DataItem);
    }
    
    /// <summary>
    /// Clears the local item and then hands the id to the parent, which does the actual removal.
    /// </summary>
    protected async Task DeleteData(Guid selectedId)
    {
        DataItem = null;
        await OnItemDeleting.InvokeAsync(selectedId);
    }


    /// <summary>
    /// The latest attachment reported by the logo picker. It is kept apart from EditorDataItem
    /// until submit, and it is cleared on every mode change and after a valid submit.
    /// </summary>
    private AttachmentData logoAttachment { get; set; }

    /// <summary>
    /// Wired to the form's OnSubmit rather than OnValidSubmit, so validation runs here and a
    /// failure can raise a toast.
    /// </summary>
    private async Task HandleSubmit()
    {
        // Only an attachment whose status is not Unchanged replaces the working copy's logo, so
        // saving without touching the picker keeps the existing logo. The copy happens before
        // validation, so a failed submit still leaves the new logo on EditorDataItem.
        if (logoAttachment != null && logoAttachment.Status != AttachmentStatusEnum.Unchanged)
        {
            EditorDataItem.LogoAttachment = logoAttachment;
        }
        // Runs the DataAnnotationsValidator rendered inside the form against EditorDataItem and
        // marks any invalid fields with their messages.
        if (editContext.Validate())
        {
            await OnValidSubmit.InvokeAsync(EditorDataItem);
            // The pending logo now travels with the submitted item, so it is dropped here.
            logoAttachment = null;
        }
        else
        {
            ToastService.ShowError(SystemMessages.Message9004);
        }
        
    }
    
    
    /// <summary>
    /// Used by the view's edit button.
    /// </summary>
    protected async Task HandleChangeMode(FormEditorModeEnum newMode)
    {
      await  ChangeFormMode(newMode);
    }
    
    /// <summary>
    /// Public so a parent holding a component reference can switch the mode directly.
    /// </summary>
    public async Task ChangeMode(FormEditorModeEnum newMode)
    {
      await  ChangeFormMode(newMode);
    }
    
    /// <summary>
    /// The pending logo is always dropped, so a file chosen in an earlier session is never applied
    /// to a later one. Edit mode calls Clone on DataItem, so DataItem must be set before switching
    /// to Edit.
    /// </summary>
    private async Task ChangeFormMode(FormEditorModeEnum newMode)
    {
        FormMode = newMode;
        logoAttachment = null;
        switch (newMode)
        {
            case FormEditorModeEnum.None:
                EditorDataItem = null;
                break;
            case FormEditorModeEnum.Insert:
                EditorDataItem = new();
                editContext = new(EditorDataItem);
                break;
            case FormEditorModeEnum.Edit:
                // Edits go to the clone, and DataItem is only replaced when the parent handles the
                // submit.
                EditorDataItem = DataItem.Clone();
                editContext = new(EditorDataItem);
                break;
        }

        // Called by the parent through a reference: the parent's re-render passes no changed
        // parameter, so the form redraws itself for the new mode.
        StateHasChanged();
        // Invoked after the local state is in place, so the parent is notified of a mode that has
        // already taken effect.
        await OnModeChanged.InvokeAsync(newMode);
    }

    /// <summary>
    /// Each branch uses its own constant sequence numbers, 0–1 for the view and 2–6 for the form,
    /// so the renderer can match frames between renders.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Insert mode still renders when DataItem is null, because ChangeFormMode has already
        // filled EditorDataItem.
        if (DataItem == null && EditorDataItem == null)
        {
            return;
        }

        if (FormMode == FormEditorModeEnum.None)
        {
            builder.OpenComponent<AvContainer>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)BuildViewContent);
            builder.CloseComponent();
            return;
        }

        builder.OpenComponent<EditForm>(2);
        builder.AddAttribute(3, "EditContext", editContext);
        builder.AddAttribute(4, "enctype", "multipart/form-data");
        builder.AddAttribute(5, "OnSubmit", EventCallback.Factory.Create<EditContext>(this, HandleSubmit));
        // The lambda ignores its EditContext argument; the fields bind to EditorDataItem directly.
        builder.AddAttribute(6, "ChildContent", (RenderFragment<EditContext>)(context => BuildEditorContent));
        builder.CloseComponent();
    }

    /// <summary>
    /// Each helper claims a fixed block of sequence numbers, and the literals step past it. For
    /// example, AddLabel at 4 uses 4–6, so the whitespace is 7; AddDisplayField at 8 uses 8–10, so
    /// the next whitespace is 11.
    /// </summary>
    private void BuildViewContent(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "row");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "col-12 col-sm-6");
        AddLabel(builder, 4, "CompanyNameFa", DataDictionary.Title);
        AddWhitespace(builder, 7);
        AddDisplayField(builder, 8, "form-control", DataItem.Title);
        builder.CloseElement();
        AddWhitespace(builder, 11);
        builder.OpenElement(12, "div");
        builder.AddAttribute(13, "class", "col-12 col-sm-6");
        builder.OpenElement(14, "div");
        builder.AddAttribute(15, "class", "mb-3");
        AddLabel(builder, 16, "TitleCompanyNameEnEn", DataDictionary.Url);
        AddWhitespace(builder, 19);
        AddDisplayField(builder, 20, "form-control ltrtext", DataItem.Url);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        AddWhitespace(builder, 23);

        builder.OpenElement(24, "div");
        builder.AddAttribute(25, "class", "row");
        builder.OpenElement(26, "div");
        builder.AddAttribute(27, "class", "col-12 col-sm-6");
        builder.OpenElement(28, "div");
        builder.AddAttribute(29, "class", "mb-3");
        AddLabel(builder, 30, "RegistrationNo", DataDictionary.ViewingPriority);
        AddWhitespace(builder, 33);
        AddDisplayField(builder, 34, "form-control", DataItem.Priority);
        builder.CloseElement();
        builder.CloseElement();
        AddWhitespace(builder, 37);
        builder.OpenElement(38, "div");
        builder.AddAttribute(39, "class", "col-12 col-sm-6");
        AddLabel(builder, 40, "RegistrationLocation", DataDictionary.PartType);
        AddWhitespace(builder, 43);
        AddDisplayField(builder, 44, "form-control", DataItem.PartType);
        builder.CloseElement();
        builder.CloseElement();
        AddWhitespace(builder, 47);

        builder.OpenElement(48, "div");
        builder.AddAttribute(49, "class", "row");
        builder.OpenElement(50, "div");
        builder.AddAttribute(51, "class", "col-12 col-md-6");
        builder.OpenElement(52, "div");
        builder.AddAttribute(53, "class", "mb-3");
        AddLabel(builder, 54, null, DataDictionary.IsActive);
        AddWhitespace(builder, 57);
        builder.OpenElement(58, "div");
        builder.AddAttribute(59, "class", "form-control");
        // Being disabled, the toggle only mirrors DataItem.IsActive in view mode.
        builder.OpenComponent<AvInputCheckToggle>(60);
        builder.AddAttribute(61, "Disabled", true);
        builder.AddAttribute(62, "Value", DataItem.IsActive);
        builder.AddAttribute(63, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => DataItem.IsActive = value));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        AddWhitespace(builder, 64);

        builder.OpenElement(65, "div");
        builder.AddAttribute(66, "class", "row");
        builder.OpenComponent<AttachmentPreviewItem>(67);
        builder.AddAttribute(68, "DataItem", DataItem.LogoAttachment);
        builder.AddAttribute(69, "ItemCssClass", "col col-sm-4 col-md-6");
        builder.AddAttribute(70, "AttachmentLabel", DataDictionary.Photo);
        builder.CloseComponent();
        builder.CloseElement();
        AddWhitespace(builder, 71);

        builder.OpenElement(72, "div");
        builder.AddAttribute(73, "class", "row");
        builder.OpenElement(74, "div");
        builder.AddAttribute(75, "class", "col-12 col-sm-6");
        builder.OpenElement(76, "div");
        builder.AddAttribute(77, "class", "mb-3");
        AddLabel(builder, 78, "RegistrationNo", DataDictionary.ShowLink);
        AddWhitespace(builder, 81);
        builder.OpenElement(82, "div");
        builder.AddAttribute(83, "class", "row p-2");
        builder.OpenElement(84, "span");
        builder.AddAttribute(85, "class", "mx-2");
        // The img is emitted only when a logo exists, while the surrounding span is emitted either
        // way.
        if (DataItem?.LogoAttachment != null)
        {
            builder.OpenElement(86, "img");
            builder.AddAttribute(87, "class");
            builder.AddAttribute(88, "style", "width:32px; height:32px;");
            // The attachment's Data is used directly as the image source, so it must hold a value
            // the browser can load as an image.
            builder.AddAttribute(89, "src", DataItem.LogoAttachment.Data);
            builder.CloseElement();
        }
        builder.CloseElement();
        AddWhitespace(builder, 90);
        builder.OpenElement(91, "span");
        builder.OpenElement(92, "a");
        builder.AddAttribute(93, "href", DataItem.Url);
        builder.AddContent(94, DataItem.Title);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        AddWhitespace(builder, 95);

        builder.OpenElement(96, "div");
        builder.AddAttribute(97, "class", "box-command");
        builder.OpenComponent<AvEditButton>(98);
        builder.AddAttribute(99, "OnClick", EventCallback.Factory.Create<EventArgs>(this, () => HandleChangeMode(FormEditorModeEnum.Edit)));
        builder.CloseComponent();
        AddWhitespace(builder, 100);
        builder.OpenComponent<AvDeleteButton>(101);
        // DataItem.Id is read when the click is handled, before DeleteData sets DataItem to null.
        builder.AddAttribute(102, "OnClick", EventCallback.Factory.Create<EventArgs>(this, () => DeleteData(DataItem.Id)));
        builder.CloseComponent();
        AddWhitespace(builder, 103);
        builder.OpenComponent<AvCancelButton>(104);
        builder.AddAttribute(105, "OnClick", EventCallback.Factory.Create<EventArgs>(this, () => ResetDataItem()));
        builder.CloseComponent();
        builder.CloseElement();
    }

    /// <summary>
    /// The validator sits inside the EditForm, so it attaches to the cascaded editContext that
    /// HandleSubmit validates.
    /// </summary>
    private void BuildEditorContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<DataAnnotationsValidator>(0);
        builder.CloseComponent();
        AddWhitespace(builder, 1);
        builder.OpenComponent<AvContainer>(2);
        builder.AddAttribute(3, "ChildContent", (RenderFragment)BuildEditorFields);
        builder.CloseComponent();
    }

    /// <summary>
    /// Any mode other than Edit gets the insert heading.
    /// </summary>
    private void BuildEditorFields(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "brand-color-set1 p-1");
        builder.OpenElement(2, "h3");
        builder.AddAttribute(3, "class", "h4");
        builder.AddContent(4, FormMode == FormEditorModeEnum.Edit ? DataDictionary.ComponentModeEdit : DataDictionary.ComponentModeInsert);
        builder.CloseElement();
        builder.CloseElement();
        AddWhitespace(builder, 5);

        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "row");
        builder.OpenElement(8, "div");
        builder.AddAttribute(9, "class", "col-12 col-md-6");
        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "class", "mb-3");
        AddLabel(builder, 12, "Title", DataDictionary.Title);
        AddWhitespace(builder, 15);
        builder.OpenComponent<AvInputText>(16);
        builder.AddAttribute(17, "Id", "Title");
        // The required marker comes from the data annotations on EditorDataItem's Title property,
        // so it follows the view model.
        builder.AddAttribute(18, "IsRequired", DataAnnotationExtension.GetRequiredFrom(EditorDataItem, "Title"));
        builder.AddAttribute(19, "MaxLength", 32);
        builder.AddAttribute(20, "Value", EditorDataItem.Title);
        builder.AddAttribute(21, "ValueChanged", EventCallback.Factory.Create<string>(this, value => EditorDataItem.Title = value));
        builder.CloseComponent();
        AddWhitespace(builder, 22);
        AddValidationMessage(builder, 23, () => EditorDataItem.Title);
        builder.CloseElement();
        builder.CloseElement();
        AddWhitespace(builder, 27);
        builder.OpenElement(28, "div");
        builder.AddAttribute(29, "class", "col-12 col-md-6");
        builder.OpenElement(30, "div");
        builder.AddAttribute(31, "class", "mb-3");
        AddLabel(builder, 32, "Url", DataDictionary.Url);
        AddWhitespace(builder, 35);
        builder.OpenComponent<AvInputText>(36);
        builder.AddAttribute(37, "Id", "Url");
        builder.AddAttribute(38, "CssClass", "form-control ltrtext");
        builder.AddAttribute(39, "IsRequired", DataAnnotationExtension.GetRequiredFrom(EditorDataItem, "Url"));
        builder.AddAttribute(40, "MaxLength", 256);
        builder.AddAttribute(41, "Value", EditorDataItem.Url);
        builder.AddAttribute(42, "ValueChanged", EventCallback.Factory.Create<string>(this, value => EditorDataItem.Url = value));
        builder.CloseComponent();
        AddWhitespace(builder, 43);
        AddValidationMessage(builder, 44, () => EditorDataItem.Url);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        AddWhitespace(builder, 48);

        builder.OpenElement(49, "div");
        builder.AddAttribute(50, "class", "row");
        builder.OpenElement(51, "div");
        builder.AddAttribute(52, "class", "col-12 col-md-6");
        builder.OpenElement(53, "div");
        builder.AddAttribute(54, "class", "mb-3");
        AddLabel(builder, 55, "Priority", DataDictionary.ViewingPriority);
        AddWhitespace(builder, 58);
        builder.OpenComponent<InputNumber<int>>(59);
        builder.AddAttribute(60, "id", "Priority");
        builder.AddAttribute(61, "class", "form-control");
        builder.AddAttribute(62, "Value", EditorDataItem.Priority);
        builder.AddAttribute(63, "ValueChanged", EventCallback.Factory.Create<int>(this, value => EditorDataItem.Priority = value));
        // InputNumber needs ValueExpression to locate its field in the EditContext, and it is
        // supplied here explicitly.
        builder.AddAttribute(64, "ValueExpression", (Expression<Func<int>>)(() => EditorDataItem.Priority));
        builder.CloseComponent();
        AddWhitespace(builder, 65);
        // The lambda must point at the same EditorDataItem property as the input so the messages
        // for that field appear under it.
        AddValidationMessage(builder, 66, () => EditorDataItem.Priority);
        builder.CloseElement();
        builder.CloseElement();
        AddWhitespace(builder, 70);
        builder.OpenElement(71, "div");
        builder.AddAttribute(72, "class", "col-12 col-md-6");
        builder.OpenElement(73, "div");
        builder.AddAttribute(74, "class", "mb-3");
        AddLabel(builder, 75, "PartType", DataDictionary.PartType);
        AddWhitespace(builder, 78);
        builder.OpenComponent<AvEnumDropdown<PortalLinkPartType, byte>>(79);
        // Adds a placeholder entry with value text "0" and the Choose caption ahead of the enum
        // values.
        builder.AddAttribute(80, "FirstItemValue", "0");
        builder.AddAttribute(81, "FirstItemText", DataDictionary.Choose);
        builder.AddAttribute(82, "SelectedValue", EditorDataItem.PartType);
        builder.AddAttribute(83, "SelectedValueChanged", EventCallback.Factory.Create<PortalLinkPartType>(this, value => EditorDataItem.PartType = value));
        builder.CloseComponent();
        AddWhitespace(builder, 84);
        AddValidationMessage(builder, 85, () => EditorDataItem.PartType);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        AddWhitespace(builder, 89);

        builder.OpenElement(90, "div");
        builder.AddAttribute(91, "class", "row");
        builder.OpenComponent<InputItemAttachment>(92);
        builder.AddAttribute(93, "CssClass", "col-6");
        // In Edit mode this shows the logo already on the cloned item.
        builder.AddAttribute(94, "DataItem", EditorDataItem?.LogoAttachment);
        builder.AddAttribute(95, "Label", DataDictionary.Logo);
        builder.AddAttribute(96, "SelectMessage", DataDictionary.SelectFile);
        builder.AddAttribute(97, "AttachmentSettings", WebAppSetting.PortalLinkSettings.LogoAttachment);
        builder.AddAttribute(98, "AttachmentType", AttachmentFileTypeEnum.Image);
        // The picker reports to logoAttachment rather than EditorDataItem. HandleSubmit then
        // decides, by status, whether the logo is applied.
        builder.AddAttribute(99, "AttachmentItemChanged", EventCallback.Factory.Create<AttachmentData>(this, attachment => logoAttachment = attachment));
        // Keying on the attachment instance makes the renderer recreate the picker, rather than
        // reuse it, when the working copy's attachment object changes, which discards the picker's
        // internal state.
        builder.SetKey(EditorDataItem?.LogoAttachment);
        builder.CloseComponent();
        builder.CloseElement();
        AddWhitespace(builder, 100);

        builder.OpenElement(101, "div");
        builder.AddAttribute(102, "class", "row");
        builder.OpenElement(103, "div");
        builder.AddAttribute(104, "class", "col-12 col-md-6");
        builder.OpenElement(105, "div");
        builder.AddAttribute(106, "class", "mb-3");
        AddLabel(builder, 107, null, DataDictionary.IsActive);
        AddWhitespace(builder, 110);
        builder.OpenElement(111, "div");
        builder.AddAttribute(112, "class", "form-control");
        builder.OpenComponent<AvInputCheckToggle>(113);
        builder.AddAttribute(114, "Value", EditorDataItem.IsActive);
        builder.AddAttribute(115, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => EditorDataItem.IsActive = value));
        builder.CloseComponent();
        builder.CloseElement();
        AddWhitespace(builder, 116);
        AddValidationMessage(builder, 117, () => EditorDataItem.IsActive);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        AddWhitespace(builder, 121);

        builder.OpenElement(122, "div");
        builder.AddAttribute(123, "class", "box-command");
        builder.OpenComponent<AvSaveButton>(124);
        // This button has no click handler here. Saving depends on the form submit reaching
        // HandleSubmit through OnSubmit.
        builder.AddAttribute(125, "SaveMode", FormMode);
        builder.CloseComponent();
        AddWhitespace(builder, 126);
        builder.OpenComponent<AvCancelButton>(127);
        // Going to None discards the working copy and the pending logo. DataItem is left as it
        // was, so the view returns whenever it is set.
        builder.AddAttribute(128, "OnClick", EventCallback.Factory.Create<EventArgs>(this, () => ChangeMode(FormEditorModeEnum.None)));
        builder.CloseComponent();
        builder.CloseElement();
    }

    /// <summary>
    /// Reserves three sequence numbers, sequence through sequence + 2. When forId is null, the
    /// middle number goes unused, so callers always step by three.
    /// </summary>
    private static void AddLabel(RenderTreeBuilder builder, int sequence, string forId, string text)
    {
        builder.OpenElement(sequence, "label");
        if (forId != null)
        {
            builder.AddAttribute(sequence + 1, "for", forId);
        }
        builder.AddContent(sequence + 2, text);
        builder.CloseElement();
    }

    /// <summary>
    /// Reserves three sequence numbers. The value is rendered as text, so an enum such as PartType
    /// appears as its name and Priority appears as its digits.
    /// </summary>
    private static void AddDisplayField(RenderTreeBuilder builder, int sequence, string cssClass, object value)
    {
        builder.OpenElement(sequence, "div");
        builder.AddAttribute(sequence + 1, "class", cssClass);
        builder.AddContent(sequence + 2, value);
        builder.CloseElement();
    }

    /// <summary>
    /// Reserves four sequence numbers, so callers step by four. For example, the block at 23 uses
    /// 23–26 and the next whitespace is 27. ValidationMessage&lt;T&gt; uses the expression to find
    /// the matching field in the cascaded EditContext.
    /// </summary>
    private static void AddValidationMessage<T>(RenderTreeBuilder builder, int sequence, Expression<Func<T>> field)
    {
        builder.OpenElement(sequence, "div");
        builder.AddAttribute(sequence + 1, "class", "form-control-validation");
        builder.OpenComponent<ValidationMessage<T>>(sequence + 2);
        builder.AddAttribute(sequence + 3, "For", field);
        builder.CloseComponent();
        builder.CloseElement();
    }

    /// <summary>
    /// Emits a line break between sibling elements and takes one sequence number.
    /// </summary>
    private static void AddWhitespace(RenderTreeBuilder builder, int sequence)
    {
        builder.AddMarkupContent(sequence, "\r\n");
    }
}
