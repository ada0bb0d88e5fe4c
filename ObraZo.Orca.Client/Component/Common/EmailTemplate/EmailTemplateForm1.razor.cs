/*
 * Shows one e-mail template read-only or lets the user create or edit one, building all its markup
 * in C# render-tree code. The parent supplies DataItem and FormMode, and the form answers through
 * callbacks: DataItemChanged when the item is cleared, OnItemDeleting with the id to delete,
 * OnModeChanged after each switch, and OnValidSubmit with the edited item. ChangeFormMode, reached
 * through ChangeMode and HandleChangeMode, sets FormMode and prepares EditorDataItem for the new
 * mode. BuildRenderTree then draws either the view or an EditForm. Assigning DataItem starts a
 * background lookup of its layout so the view can show the layout title.
 */
using ObraZo.Orca.Assistant;
using ObraZo.Orca.Client.Services.Common;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Helpers.Enum.Common;
using ObraZo.Orca.UI.Common.EnumDefintion;
using ObraZo.Orca.ViewModels.Common.EmailMessage;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using ObraZo.Orca.UI.Components.Button;
using ObraZo.Orca.UI.Components.DropDown;
using ObraZo.Orca.Translation;
using ObraZo.Orca.UI.Components.Container;
using ObraZo.Orca.UI.Components.Input;
using ObraZo.Orca.Client.Infrastructure.Toast;

namespace ObraZo.Orca.Client.Component.Common.EmailTemplate;

/// <summary>
/// Code-built form component for one e-mail template. View mode shows DataItem read-only, while Insert
/// and Edit modes work on a separate EditorDataItem that is handed out only through OnValidSubmit.
/// </summary>
public class EmailTemplateForm1 : ComponentBase
{
    [Inject] private IJSRuntime JSRuntime { get; set; }
    [Inject] private EmailLayoutService EmailLayoutService { get; set; }
    [Inject] private WebAppSetting WebAppSetting { get; set; }
    [Inject] private IToastService ToastService { get; set; }

    [Parameter] public string IndexNavigateUrl { get; set; } = "";

    /// <summary>
    /// Backing store for DataItem. Writing it directly skips the layout lookup in the property
    /// setter, so ParentModel would not follow the new item.
    /// </summary>
    public EmailTemplateViewModel dataItem;

    [Parameter]
    public EmailTemplateViewModel DataItem
    {
        get { return dataItem; }
        set
        {
            dataItem = value;
            // A null item clears ParentModel at once, and a non-null one starts the lookup below.
            // The setter runs on every assignment, including the null ones made by ResetDataItem
            // and DeleteData.
            if (value != null)
            {
                // The lookup runs in the background so the setter returns at once. Until it
                // completes, the view's layout field renders ParentModel?.Title from the previous
                // state, or nothing if ParentModel is null.
                Task.Run(async () =>
                {
                    ParentModel = await EmailLayoutService.GetByIdAsync(DataItem.EmailLayoutId);
                    // The framework is not tracking this change through any event, so the form
                    // re-renders itself to show the fetched layout title.
                    StateHasChanged();
                });
            }
            else
            {
                ParentModel = null;
            }
        }
    }

    /// <summary>
    /// Set by the parent, but ChangeFormMode also writes it locally. The parent learns of local
    /// switches only through OnModeChanged.
    /// </summary>
    [Parameter] public FormEditorModeEnum FormMode { get; set; } = FormEditorModeEnum.View;
    [Parameter] public EventCallback<FormEditorModeEnum> OnModeChanged { get; set; }
    /// <summary>
    /// Raised by DeleteData with the shown item's id. The form deletes nothing itself.
    /// </summary>
    [Parameter] public EventCallback<Guid> OnItemDeleting { get; set; }
    /// <summary>
    /// Raised by ResetDataItem with null, which lets a parent bound to DataItem drop its selection.
    /// </summary>
    [Parameter] public EventCallback<EmailTemplateViewModel> DataItemChanged { get; set; }
    /// <summary>
    /// Receives EditorDataItem only after DataAnnotations validation passes. DataItem is not
    /// assigned anywhere on this path.
    /// </summary>
    [Parameter] public EventCallback<EmailTemplateViewModel> OnValidSubmit { get; set; }

    /// <summary>
    /// Options for the layout dropdown, loaded once in OnInitializedAsync and not reloaded
    /// afterwards.
    /// </summary>
    private IList<EmailLayoutViewModel> emailLayoutList { get; set; }
    /// <summary>
    /// The model the EditForm binds to: null in View mode, a fresh item in Insert mode, and the
    /// result of DataItem.Clone() in Edit mode.
    /// </summary>
    private EmailTemplateViewModel EditorDataItem { get; set; }
    /// <summary>
    /// Layout of the current DataItem. Only its Title is used, in the view.
    /// </summary>
    private EmailLayoutViewModel ParentModel { get; set; }

    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();
        emailLayoutList = await EmailLayoutService.GetAsync();
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // This runs after every render, not only the first, because editor inputs appear only
        // after a switch to Insert or Edit. They must be picked up by the script at that point.
        await JSRuntime.InvokeVoidAsync("initRequired");
    }

    /// <summary>
    /// Goes through the DataItem setter, so ParentModel is cleared as well, and then notifies the
    /// parent. With DataItem and EditorDataItem both null, the next render draws nothing.
    /// </summary>
    protected async Task ResetDataItem()
    {
        DataItem = null;
        await DataItemChanged.InvokeAsync(DataItem);
    }

    /// <summary>
    /// The Delete button evaluates DataItem.Id at click time, before this method clears DataItem.
    /// The parent therefore still gets the shown item's Guid, even though DataItem is already null
    /// when OnItemDeleting fires.
    /// </summary>
    protected async Task DeleteData(System.Guid selectedId)
    {
        DataItem = null;
        await OnItemDeleting.InvokeAsync(selectedId);
    }

    // One Page Editor: ==============================

    private async Task HandleValidSubmit()
    {
        // The mode is not changed here. Leaving Insert or Edit after a save is done by the parent,
        // for example by calling ChangeMode(View).
        await OnValidSubmit.InvokeAsync(EditorDataItem);
    }

    /// <summary>
    /// از طریق کامپوننت والد انجام می شود FormMode اینجا صرفا موارد لازم برآی آماده سازی
    /// جهت نمایش به حالت جدید
    /// </summary>
    /// <param name="newMode"></param>
    /// <returns></returns>
    protected async Task HandleChangeMode(FormEditorModeEnum newMode)
    {
        // Used by the view's Edit button. It shares ChangeFormMode with the public ChangeMode.
        await ChangeFormMode(newMode);
    }

    // Multi Use ======================= --------------------------------> 

    /// <summary>
    /// زمانی می باشد که ما بخواهیم مودال یا صفحه یا فرم به حالت های مختلف باز شود FormMode این پروسیجر تعبیه شده برای هندل کردن تغییر وضعیت مودال یا صفحه یا فرم فعلی که طبق
    /// Reset, Edit, New این مودال می تواند در حالت های مختلف باز شود
    /// </summary>
    /// <param name="newMode"></param>
    /// <returns></returns>
    public async Task ChangeMode(FormEditorModeEnum newMode)
    {
        // Public so a parent holding a component reference can switch the form, for example
        // ChangeMode(Insert) to start a new template.
        await ChangeFormMode(newMode);
    }

    /// <summary>
    /// زمانی می باشد که ما بخواهیم مودال یا صفحه یا فرم به حالت های مختلف باز شود FormMode این پروسیجر تعبیه شده برای هندل کردن تغییر وضعیت مودال یا صفحه یا فرم فعلی که طبق
    /// Reset, Edit, New این مودال می تواند در حالت های مختلف باز شود
    /// </summary>
    /// <param name="newMode"></param>
    /// <returns></returns>
    private async Task ChangeFormMode(FormEditorModeEnum newMode)
    {
        // FormMode is written before the switch so the render requested below already uses the new
        // mode.
        FormMode = newMode;
        switch (newMode)
        {
            // Reset
            case FormEditorModeEnum.View:
                // Dropping the editor object discards unsaved input, which is how the editor's
                // Cancel button throws changes away.
                EditorDataItem = null;
                break;
            // New
            case FormEditorModeEnum.Insert:
                {
                    EditorDataItem = new EmailTemplateViewModel();
                    // A new template starts with an empty account Guid and the application's
                    // default language. Its other fields keep the view model's defaults.
                    EditorDataItem.EmailAccount = Guid.Empty;
                    EditorDataItem.LanguageId = WebAppSetting.GeneralSettings.DefaultLanguageId;
                    break;
                }
            case FormEditorModeEnum.Edit:
                {
                    // Requires a non-null DataItem. The form binds to the object Clone returns,
                    // and that object is what OnValidSubmit later hands to the parent.
                    EditorDataItem = DataItem.Clone();
                    break;
                }
        }

        // Called by the parent through a reference: the parent's re-render passes no changed
        // parameter, so the form redraws itself for the new mode.
        StateHasChanged();
        // Lets the parent store the new mode and keep its own FormMode parameter in step.
        await OnModeChanged.InvokeAsync(newMode);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Nothing is drawn when there is neither an item to show nor one being edited, for example
        // after ResetDataItem.
        if (DataItem == null && EditorDataItem == null)
        {
            return;
        }

        // View mode renders DataItem read-only. Insert and Edit both render the EditForm over
        // EditorDataItem.
        if (FormMode == FormEditorModeEnum.View)
        {
            builder.OpenComponent<AvContainer>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)BuildViewContent);
            builder.CloseComponent();
            return;
        }

        // Sequences 2 to 6 continue after the View branch's 0 and 1, so the two branches never
        // share a number within this method.
        builder.OpenComponent<EditForm>(2);
        builder.AddAttribute(3, "Model", EditorDataItem);
        builder.AddAttribute(4, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, HandleValidSubmit));
        // An invalid submit only shows a localized error toast. The per-field messages come from
        // the ValidationMessage components that CloseEditorField adds.
        builder.AddAttribute(5, "OnInvalidSubmit", EventCallback.Factory.Create<EditContext>(this, () =>
        {
            ToastService.ShowError(SystemMessages.Message9004, "", null);
        }));
        // The EditContext argument is ignored. EditForm cascades that context to the
        // DataAnnotationsValidator and ValidationMessage components built inside.
        builder.AddAttribute(6, "ChildContent", (RenderFragment<EditContext>)(context => BuildEditContent));
        builder.CloseComponent();
    }

    private void BuildViewContent(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "row");
        // Each AddViewField call takes one outer sequence number and opens a region, so the
        // field's inner numbers restart at 0. The layout field stays blank until the background
        // lookup in the DataItem setter finishes.
        AddViewField(builder, 2, "col-12 col-sm-6", "OwnerRole", DataDictionary.EmailLayout, "form-control", ParentModel?.Title);
        AddViewField(builder, 3, "col-12 col-sm-6", "ManegerRole", DataDictionary.TemplateName, "form-control ltrtext", DataItem.TemplateName);
        builder.CloseElement();

        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "row");
        AddViewField(builder, 6, "col-12 col-sm-6", "ManegerRole", DataDictionary.LayoutType, "form-control ltrtext", DataItem.TemplateType);
        // Only the subject field passes false for spaced, so it is drawn without the mb-3 wrapper.
        AddViewField(builder, 7, "col-12 col-sm-6", "Title", DataDictionary.EmailSubject, "form-control", DataItem.EmailSubject, false);
        builder.CloseElement();

        builder.OpenElement(8, "div");
        builder.AddAttribute(9, "class", "row");
        AddViewField(builder, 10, "col-12 col-sm-6", "Description", DataDictionary.EmailBCC, "form-control", DataItem.BCC);
        AddViewField(builder, 11, "col-12 col-sm-6", "Description", DataDictionary.DelaySend, "form-control", DataItem.DelaySend);
        builder.CloseElement();

        builder.OpenElement(12, "div");
        builder.AddAttribute(13, "class", "row");
        // The body is added as text content, so any HTML it contains is shown literally rather
        // than rendered.
        AddViewField(builder, 14, "col-12 col-sm-12", "Description", DataDictionary.EmailBody, "form-control", DataItem.EmailBody);
        builder.CloseElement();

        builder.OpenElement(15, "div");
        builder.AddAttribute(16, "class", "row");
        builder.OpenElement(17, "div");
        builder.AddAttribute(18, "class", "col-12");
        builder.OpenElement(19, "label");
        builder.AddContent(20, DataDictionary.IsActive);
        builder.CloseElement();
        builder.OpenElement(21, "div");
        builder.AddAttribute(22, "class", "form-control");
        builder.OpenComponent<AvInputCheckToggle>(23);
        // Disabled in view mode, so the toggle only mirrors DataItem.IsActive.
        builder.AddAttribute(24, "Disabled", true);
        builder.AddAttribute(25, "Value", DataItem.IsActive);
        builder.AddAttribute(26, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => { DataItem.IsActive = value; }));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(27, "div");
        builder.AddAttribute(28, "class", "box-command");
        builder.OpenComponent<AvEditButton>(29);
        // Edit builds EditorDataItem from DataItem through HandleChangeMode. Delete and Cancel
        // both leave DataItem null.
        builder.AddAttribute(30, "OnClick", EventCallback.Factory.Create<EventArgs>(this, () => HandleChangeMode(FormEditorModeEnum.Edit)));
        builder.CloseComponent();
        builder.OpenComponent<AvDeleteButton>(31);
        builder.AddAttribute(32, "OnClick", EventCallback.Factory.Create<EventArgs>(this, () => DeleteData(DataItem.Id)));
        builder.CloseComponent();
        builder.OpenComponent<AvCancelButton>(33);
        builder.AddAttribute(34, "OnClick", EventCallback.Factory.Create<EventArgs>(this, () => ResetDataItem()));
        builder.CloseComponent();
        builder.CloseElement();
    }

    /// <summary>
    /// Emits a column div holding a label and a value div, optionally wrapped in an mb-3 div. The
    /// region keeps sequences 0 to 9 local, so every call can reuse them without clashing with the
    /// caller's numbers.
    /// </summary>
    private static void AddViewField(RenderTreeBuilder builder, int sequence, string columnClass, string labelFor, string label, string valueClass, object value, bool spaced = true)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", columnClass);
        if (spaced)
        {
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "mb-3");
        }
        builder.OpenElement(4, "label");
        builder.AddAttribute(5, "for", labelFor);
        builder.AddContent(6, label);
        builder.CloseElement();
        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", valueClass);
        // The value is added as object content: null renders nothing, and non-strings such as the
        // int DelaySend appear in their string form.
        builder.AddContent(9, value);
        builder.CloseElement();
        // This close must stay under the same condition as the open above, or the element nesting
        // would be unbalanced.
        if (spaced)
        {
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// Attaches DataAnnotations validation to the EditForm's context. That validation decides
    /// between OnValidSubmit and OnInvalidSubmit and feeds the per-field messages.
    /// </summary>
    private void BuildEditContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<DataAnnotationsValidator>(0);
        builder.CloseComponent();
        builder.OpenComponent<AvContainer>(1);
        builder.AddAttribute(2, "ChildContent", (RenderFragment)BuildEditorFields);
        builder.CloseComponent();
    }

    private void BuildEditorFields(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "brand-color-set1 p-1");
        builder.OpenElement(2, "h3");
        builder.AddAttribute(3, "class", "h4");
        // The heading is the only part that differs between the two editor modes. Any mode other
        // than Edit gets the Insert title.
        builder.AddContent(4, FormMode == FormEditorModeEnum.Edit ? DataDictionary.ComponentModeEdit : DataDictionary.ComponentModeInsert);
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "p-2");

        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "row");

        // Each field sits in its own region, so helper sequences 0 to 6 and 30 to 33 and component
        // numbers 10 to 17 can repeat from field to field.
        builder.OpenRegion(9);
        OpenEditorField(builder, "col-12 col-sm-6", "OwnerRoleId", DataDictionary.EmailLayout);
        // Marks as selected the option whose Id equals EditorDataItem.EmailLayoutId. That value is
        // read at render time, so a new choice is reflected on the next render.
        RenderFragment<EmailLayoutViewModel> layoutTemplate = emailLayout => itemBuilder =>
        {
            itemBuilder.OpenElement(0, "option");
            itemBuilder.AddAttribute(1, "value", emailLayout.Id);
            itemBuilder.AddAttribute(2, "selected", emailLayout.Id == EditorDataItem.EmailLayoutId);
            itemBuilder.AddContent(3, emailLayout.Title);
            itemBuilder.CloseElement();
        };
        builder.OpenComponent<AvDropdown<EmailLayoutViewModel, Guid>>(10);
        builder.AddAttribute(11, "Id", "OwnerRoleId");
        builder.AddAttribute(12, "DataItems", emailLayoutList);
        builder.AddAttribute(13, "FirstItemText", DataDictionary.Choose);
        builder.AddAttribute(14, "IsRequired", true);
        builder.AddAttribute(15, "SelectedValue", EditorDataItem.EmailLayoutId);
        // Together with SelectedValue, this makes a hand-built two-way binding. Because the
        // EventCallback is created with this as receiver, the form re-renders after the Guid is
        // written.
        builder.AddAttribute(16, "SelectedValueChanged", EventCallback.Factory.Create<Guid>(this, value => { EditorDataItem.EmailLayoutId = value; }));
        builder.AddAttribute(17, "ItemTemplate", layoutTemplate);
        builder.CloseComponent();
        // The expression names the bound property, so this ValidationMessage shows only the errors
        // for EmailLayoutId.
        CloseEditorField(builder, () => EditorDataItem.EmailLayoutId);
        builder.CloseRegion();

        builder.OpenRegion(18);
        OpenEditorField(builder, "col-12 col-md-6", "TemplateName", DataDictionary.TemplateName);
        builder.OpenComponent<AvInputText>(10);
        builder.AddAttribute(11, "Id", "TemplateName");
        // IsRequired is looked up on EditorDataItem by property name as a string. Renaming
        // TemplateName in the view model means changing this string too.
        builder.AddAttribute(12, "IsRequired", DataAnnotationExtension.GetRequiredFrom(EditorDataItem, "TemplateName"));
        builder.AddAttribute(13, "MaxLength", 32);
        builder.AddAttribute(14, "Value", EditorDataItem.TemplateName);
        builder.AddAttribute(15, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { EditorDataItem.TemplateName = value; }));
        builder.CloseComponent();
        CloseEditorField(builder, () => EditorDataItem.TemplateName);
        builder.CloseRegion();

        builder.CloseElement();

        builder.OpenElement(19, "div");
        builder.AddAttribute(20, "class", "row");

        builder.OpenRegion(21);
        OpenEditorField(builder, "col-12 col-md-6", "LayoutType", DataDictionary.LayoutType);
        builder.OpenComponent<AvEnumDropdown<EmailTemplateEnum, byte>>(10);
        builder.AddAttribute(11, "FirstItemValue", "0");
        builder.AddAttribute(12, "FirstItemText", DataDictionary.Choose);
        builder.AddAttribute(13, "SelectedValue", EditorDataItem.TemplateType);
        builder.AddAttribute(14, "SelectedValueChanged", EventCallback.Factory.Create<EmailTemplateEnum>(this, value => { EditorDataItem.TemplateType = value; }));
        builder.CloseComponent();
        CloseEditorField(builder, () => EditorDataItem.TemplateType);
        builder.CloseRegion();

        builder.OpenRegion(22);
        OpenEditorField(builder, "col-12 col-md-6", "EmailSubject", DataDictionary.EmailSubject);
        builder.OpenComponent<AvInputText>(10);
        builder.AddAttribute(11, "Id", "EmailSubject");
        builder.AddAttribute(12, "IsRequired", DataAnnotationExtension.GetRequiredFrom(EditorDataItem, "EmailSubject"));
        builder.AddAttribute(13, "MaxLength", 256);
        builder.AddAttribute(14, "Value", EditorDataItem.EmailSubject);
        builder.AddAttribute(15, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { EditorDataItem.EmailSubject = value; }));
        builder.CloseComponent();
        CloseEditorField(builder, () => EditorDataItem.EmailSubject);
        builder.CloseRegion();

        builder.CloseElement();

        builder.OpenElement(23, "div");
        builder.AddAttribute(24, "class", "row");

        builder.OpenRegion(25);
        OpenEditorField(builder, "col-12 col-md-6", "EmailBCC", DataDictionary.EmailBCC);
        builder.OpenComponent<AvInputText>(10);
        builder.AddAttribute(11, "Id", "EmailBCC");
        // Unlike the name and subject fields, BCC gets no IsRequired attribute.
        builder.AddAttribute(12, "MaxLength", 128);
        builder.AddAttribute(13, "Value", EditorDataItem.BCC);
        builder.AddAttribute(14, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { EditorDataItem.BCC = value; }));
        builder.CloseComponent();
        CloseEditorField(builder, () => EditorDataItem.BCC);
        builder.CloseRegion();

        builder.OpenRegion(26);
        OpenEditorField(builder, "col-12 col-sm-6", "DelaySend", DataDictionary.DelaySend);
        builder.OpenComponent<AvInputNumber<int>>(10);
        builder.AddAttribute(11, "Id", "DelaySend");
        builder.AddAttribute(12, "MaxLength", (byte)4);
        builder.AddAttribute(13, "Value", EditorDataItem.DelaySend);
        builder.AddAttribute(14, "ValueChanged", EventCallback.Factory.Create<int>(this, value => { EditorDataItem.DelaySend = value; }));
        builder.CloseComponent();
        CloseEditorField(builder, () => EditorDataItem.DelaySend);
        builder.CloseRegion();

        builder.CloseElement();

        builder.OpenElement(27, "div");
        builder.AddAttribute(28, "class", "row");

        builder.OpenRegion(29);
        OpenEditorField(builder, "col-12 col-md-12", "MessageBody", DataDictionary.EmailBody);
        builder.OpenComponent<AvInputTextArea>(10);
        builder.AddAttribute(11, "Id", "MessageBody");
        // The body gets neither a MaxLength nor an IsRequired attribute.
        builder.AddAttribute(12, "Value", EditorDataItem.EmailBody);
        builder.AddAttribute(13, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { EditorDataItem.EmailBody = value; }));
        builder.CloseComponent();
        CloseEditorField(builder, () => EditorDataItem.EmailBody);
        builder.CloseRegion();

        builder.CloseElement();

        builder.OpenElement(30, "div");
        builder.AddAttribute(31, "class", "row");
        builder.OpenElement(32, "div");
        builder.AddAttribute(33, "class", "col-12 col-md-3");
        builder.OpenElement(34, "div");
        builder.AddAttribute(35, "class", "mb-3");
        builder.OpenElement(36, "label");
        builder.AddContent(37, DataDictionary.IsActive);
        builder.CloseElement();
        builder.OpenElement(38, "div");
        builder.AddAttribute(39, "class", "form-control");
        // Unlike the view toggle, this one is enabled and writes straight into EditorDataItem.
        builder.OpenComponent<AvInputCheckToggle>(40);
        builder.AddAttribute(41, "DataOn", DataDictionary.Yes);
        builder.AddAttribute(42, "DataOff", DataDictionary.No);
        builder.AddAttribute(43, "Value", EditorDataItem.IsActive);
        builder.AddAttribute(44, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => { EditorDataItem.IsActive = value; }));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(45, "div");
        builder.AddAttribute(46, "class", "box-command");
        // No click handler is attached here. This form's only save path is the EditForm's
        // OnValidSubmit, which runs HandleValidSubmit.
        builder.OpenComponent<AvSaveButton>(47);
        builder.AddAttribute(48, "SaveMode", FormMode);
        builder.CloseComponent();
        builder.OpenComponent<AvCancelButton>(49);
        // Returning to View drops EditorDataItem and so discards the edits. DataItem is not
        // touched.
        builder.AddAttribute(50, "OnClick", EventCallback.Factory.Create<EventArgs>(this, () => ChangeMode(FormEditorModeEnum.View)));
        builder.CloseComponent();
        builder.CloseElement();

        builder.CloseElement();
    }

    /// <summary>
    /// Opens the column div and the mb-3 div and leaves both open for the input the caller adds
    /// next. Its sequences 0 to 6 rely on the caller's surrounding region.
    /// </summary>
    private static void OpenEditorField(RenderTreeBuilder builder, string columnClass, string labelFor, string label)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", columnClass);
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "mb-3");
        builder.OpenElement(4, "label");
        builder.AddAttribute(5, "for", labelFor);
        builder.AddContent(6, label);
        builder.CloseElement();
    }

    /// <summary>
    /// Adds the validation message for field, then closes its own div and the two divs
    /// OpenEditorField left open: three CloseElement calls in all. It must be paired with
    /// OpenEditorField inside the same region.
    /// </summary>
    private static void CloseEditorField<TValue>(RenderTreeBuilder builder, Expression<Func<TValue>> field)
    {
        builder.OpenElement(30, "div");
        builder.AddAttribute(31, "class", "form-control-validation");
        // TValue is inferred from the lambda, for example Guid for EmailLayoutId and int for
        // DelaySend, so ValidationMessage gets the property's own type.
        builder.OpenComponent<ValidationMessage<TValue>>(32);
        builder.AddAttribute(33, "For", field);
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }
}
