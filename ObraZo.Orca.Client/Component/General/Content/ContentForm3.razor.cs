/*
 * Shows one content item either as a read-only view or as an edit form, and the current FormMode
 * picks which. Entering Insert or Edit through ChangeFormMode builds a working copy and a fresh
 * EditContext over it: an empty item for Insert, a clone of DataItem for Edit. Text, number and
 * toggle inputs write straight into that copy. The attachment inputs instead report into four
 * private fields, which HandleSubmit merges into the copy before it validates and passes the copy
 * to OnValidSubmit. Root categories for PartType are loaded once at initialization and feed the
 * category dropdown, and an empty result shows a warning above the form. The view-mode delete and
 * cancel buttons clear DataItem locally and leave the rest to the parent through callbacks.
 */
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Services.General;
using ObraZo.Orca.Helpers.Enum;
using ObraZo.Orca.Helpers.Enum.General;
using ObraZo.Orca.UI.Common.EnumDefintion;
using ObraZo.Orca.ViewModels.General.Attachment;
using ObraZo.Orca.ViewModels.General.Category;
using ObraZo.Orca.ViewModels.General.Content;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.JSInterop;
using System.Collections.Generic;
using ObraZo.Orca.Translation;
using System;
using System.Threading.Tasks;
using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.Assistant;
using ObraZo.Orca.Client.Component.Core.Attachment;
using ObraZo.Orca.UI.Common.Skin;
using ObraZo.Orca.UI.Components.Alert;
using ObraZo.Orca.UI.Components.Button;
using ObraZo.Orca.UI.Components.Container;
using ObraZo.Orca.UI.Components.DropDown;
using ObraZo.Orca.UI.Components.Input;
using ObraZo.Orca.UI.Components.RichText;
using ObraZo.Orca.UI.Components.Tag;
using Microsoft.AspNetCore.Components.Rendering;
using System.Linq.Expressions;

namespace ObraZo.Orca.Client.Component.General.Content;

public class ContentForm3 : ComponentBase
{
    [Inject] IJSRuntime JSRuntime { set; get; }
    [Inject] CategoryService CategoryService { set; get; }
    [Inject] WebAppSetting WebAppSetting { set; get; }
    [Inject] IToastService ToastService { set; get; }
    /// <summary>
    /// Each Enable flag is passed only as the Visible value of the matching attachment input in
    /// edit mode; view mode shows the cover, media and photo previews whatever these are set to.
    /// </summary>
    [Parameter] public bool EnableMediaAttachment { set; get; } = true;
    [Parameter] public bool EnableCoverAttachment { set; get; } = true;
    [Parameter] public bool EnablePhotoAttachment { set; get; } = true;
    [Parameter] public bool EnableFileAttachment { set; get; } = true;

    /// <summary>
    /// The item shown in view mode. Edit mode calls Clone on it, so it must be set before switching
    /// to Edit, and it is not changed by editing; the edited copy reaches the parent only through
    /// OnValidSubmit.
    /// </summary>
    [Parameter] public ContentViewModel DataItem { set; get; }
    /// <summary>
    /// Also assigned inside ChangeFormMode, so it holds the mode chosen here until the parent next
    /// sets parameters and replaces it.
    /// </summary>
    [Parameter] public FormEditorModeEnum FormMode { set; get; }
    /// <summary>
    /// Read in OnInitializedAsync to pick the category part type, so a later change does not reload
    /// the categories; at submit it is also stamped onto the edited copy.
    /// </summary>
    [Parameter] public ContentPartTypeEnum PartType { set; get; }

    /// <summary>
    /// Raised at the end of every mode change, after the working copy has been rebuilt.
    /// </summary>
    [Parameter] public EventCallback<FormEditorModeEnum> OnModeChanged { set; get; }
    /// <summary>
    /// Receives only the item's Id; nothing in this component deletes the item itself.
    /// </summary>
    [Parameter] public EventCallback<Guid> OnItemDeleting { set; get; }
    /// <summary>
    /// Raised with null when view mode is cancelled, which suits two-way binding of DataItem.
    /// </summary>
    [Parameter] public EventCallback<ContentViewModel> DataItemChanged { set; get; }
    /// <summary>
    /// Receives the working copy, never DataItem, and only after validation passed.
    /// </summary>
    [Parameter] public EventCallback<ContentViewModel> OnValidSubmit { set; get; }

    /// <summary>
    /// Rebuilt together with EditorDataItem on every Insert or Edit, so validation messages from an
    /// earlier session do not carry over. ValidationMessage For expressions must point at the same
    /// object this context was built over.
    /// </summary>
    private EditContext editContext;
    /// <summary>
    /// Working copy that the edit inputs bind to; it is null in None mode.
    /// </summary>
    private ContentViewModel EditorDataItem;
    /// <summary>
    /// Null until OnInitializedAsync finishes, because the first render can run before the await
    /// completes.
    /// </summary>
    IList<CategoryViewModel> categoryList;

    /// <summary>
    /// Whatever the attachment inputs last reported. Null means no report since the last mode
    /// change or successful submit, and then HandleSubmit leaves that part of the working copy as
    /// it is.
    /// </summary>
    private IList<AttachmentData> photoAttachments { get; set; }
    private IList<AttachmentData> fileAttachments { get; set; }
    private AttachmentData coverAttachment { get; set; }
    private AttachmentData mediaAttachment { get; set; }

    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();
        // The content part type is mapped to a category part type, and only root categories are
        // offered in the dropdown.
        categoryList = await CategoryService.GetRootCategoriesAsync(EnumConverter.ContentPartTypeToCategoryPartType(this.PartType));
    }
    /// <summary>
    /// firstRender is ignored, so the script runs after every render, including the one that brings
    /// in the edit inputs after a mode switch.
    /// </summary>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        await JSRuntime.InvokeVoidAsync("initRequired");
    }

    /// <summary>
    /// Clearing DataItem while in None mode, where EditorDataItem is also null, makes
    /// BuildRenderTree return early, so the view disappears.
    /// </summary>
    protected async Task ResetDataItem()
    {
        DataItem = null;
        await DataItemChanged.InvokeAsync(DataItem);
    }
    /// <summary>
    /// The Id is read by the button lambda at click time, before this clears DataItem, so the
    /// parent still gets the right Id.
    /// </summary>
    protected async Task DeleteData(Guid selectedId)
    {
        DataItem = null;
        await OnItemDeleting.InvokeAsync(selectedId);
    }
    /// <summary>
    /// Wired to EditForm OnSubmit rather than OnValidSubmit, so EditForm does not validate on its
    /// own; attachments are merged first and Validate is called here.
    /// </summary>
    private async Task HandleSubmit()
    {
        // Only attachments whose Status is not Unchanged are sent. Example: a reported list of
        // three photos with two Unchanged and one new gives a PhotoAttachments list holding just
        // the new one.
        if (photoAttachments != null)
        {
            // Check and fill photoAttachments in EditorDataItem
            IList<AttachmentData> photoAttachmentsTemp = new List<AttachmentData>();
            foreach (var attachment in photoAttachments)
                if (attachment.Status != AttachmentStatusEnum.Unchanged)
                    photoAttachmentsTemp.Add(attachment);

            // Cleared first, so when every reported item is Unchanged the copy carries null rather
            // than an empty list or the original photos.
            EditorDataItem.PhotoAttachments = null;
            if (photoAttachmentsTemp.Count > 0)
                EditorDataItem.PhotoAttachments = new();
            foreach (var attachment in photoAttachmentsTemp)
                EditorDataItem.PhotoAttachments.Add(attachment);
        }

        // Same filtering as photos: only changed files are kept, and null is used when there are
        // none.
        if (fileAttachments != null)
        {
            // Check and fill fileAttachments in EditorDataItem
            IList<AttachmentData> fileAttachmentsTemp = new List<AttachmentData>();
            foreach (var attachment in fileAttachments)
                if (attachment.Status != AttachmentStatusEnum.Unchanged)
                    fileAttachmentsTemp.Add(attachment);

            EditorDataItem.FileAttachments = null;
            if (fileAttachmentsTemp.Count > 0)
                EditorDataItem.FileAttachments = new();
            foreach (var attachment in fileAttachmentsTemp)
                EditorDataItem.FileAttachments.Add(attachment);
        }

        // Unlike the lists, an Unchanged or unreported cover leaves the copy's existing
        // CoverAttachment in place instead of clearing it.
        if (coverAttachment != null && coverAttachment.Status != AttachmentStatusEnum.Unchanged)
            EditorDataItem.CoverAttachment = coverAttachment;

        // Same rule as the cover: the media attachment is replaced only by a changed report.
        if (mediaAttachment != null && mediaAttachment.Status != AttachmentStatusEnum.Unchanged)
            EditorDataItem.MediaAttachment = mediaAttachment;


        // Runs the data annotation rules registered by the DataAnnotationsValidator in
        // BuildEditContent. On failure the merged attachments stay in the copy, the fields are
        // kept and a toast is shown.
        if (editContext.Validate())
        {
            // Stamped at submit so Insert copies, which start as new(), carry the part type too.
            EditorDataItem.PartType = PartType;
            EditorDataItem.AttachmentPartType = EnumConverter.ContentPartTypeToAttachmentPartType(PartType);

            await OnValidSubmit.InvokeAsync(EditorDataItem);

            // Cleared only after a valid submit, so a later submit does not merge the same reports
            // again; the form mode is left unchanged.
            photoAttachments = null;
            fileAttachments = null;
            coverAttachment = null;
            mediaAttachment = null;
        }
        else
            ToastService.ShowError(SystemMessages.Message9004);
    }

    /// <summary>
    /// Used by the view-mode Edit button; it has the same effect as ChangeMode.
    /// </summary>
    protected async Task HandleChangeMode(FormEditorModeEnum newMode)
    {
        await ChangeFormMode(newMode);
    }

    /// <summary>
    /// Public entry point for a parent holding a component reference.
    /// </summary>
    public async Task ChangeMode(FormEditorModeEnum newMode)
    {
        await ChangeFormMode(newMode);
    }

    /// <summary>
    /// Pending attachment reports are cleared before the copy is rebuilt, so reports from the
    /// previous session cannot be merged into the new copy.
    /// </summary>
    private async Task ChangeFormMode(FormEditorModeEnum newMode)
    {
        FormMode = newMode;
        photoAttachments = null;
        fileAttachments = null;
        coverAttachment = null;
        mediaAttachment = null;
        switch (newMode)
        {
            // None drops the copy; the last editContext is kept but is not rendered in this mode.
            case FormEditorModeEnum.None:
                EditorDataItem = null;
                break;
            case FormEditorModeEnum.Insert:
                // A new item starts with default values, so CategoryId is Guid.Empty and the
                // dropdown shows its first-item text.
                EditorDataItem = new();
                editContext = new EditContext(EditorDataItem);
                break;
            case FormEditorModeEnum.Edit:
                // Editing a clone lets Cancel discard all changes by returning to None, with
                // DataItem untouched.
                EditorDataItem = DataItem.Clone();
                editContext = new EditContext(EditorDataItem);
                break;
            // Any other enum value leaves the copy and context from the previous mode.
            default:
                break;
        }

        // Called by the parent through a reference: the parent's re-render passes no changed
        // parameter, so the form redraws itself for the new mode.
        StateHasChanged();
        // StateHasChanged only queues a render, so the parent is notified before this component
        // has redrawn.
        await OnModeChanged.InvokeAsync(newMode);
    }

    /// <summary>
    /// Builds the tree by hand, and the sequence numbers are fixed per source position, which the
    /// diffing relies on; they must stay literal constants and not be computed. The category
    /// warning does not stop rendering, so the view or form still appears below it.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // With null-conditional access, a not-yet-loaded list gives null, which is not equal to 0,
        // so the warning shows only after loading returns an empty list.
        if (categoryList?.Count == 0)
        {
            builder.OpenComponent<AvAlert>(0);
            builder.AddAttribute(1, "Title", SystemMessages.Message2004Title);
            builder.AddAttribute(2, "Theme", (ThemeTypeEnum?)ThemeTypeEnum.Warning);
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(alert => alert.AddContent(0, SystemMessages.Message2004)));
            builder.CloseComponent();
        }

        // Insert mode still renders when DataItem is null, because EditorDataItem is set.
        if (DataItem == null && EditorDataItem == null)
            return;

        // BuildViewContent reads members of DataItem and DataItem.Category, so this branch needs
        // both to be set.
        if (FormMode == FormEditorModeEnum.None)
        {
            builder.OpenComponent<AvContainer>(4);
            builder.AddAttribute(5, "ChildContent", (RenderFragment)BuildViewContent);
            builder.CloseComponent();
            return;
        }

        // Bound by EditContext rather than Model, so the context built in ChangeFormMode, and its
        // validation state, is the one used.
        builder.OpenComponent<EditForm>(6);
        builder.AddAttribute(7, "EditContext", editContext);
        builder.AddAttribute(8, "enctype", "multipart/form-data");
        builder.AddAttribute(9, "OnSubmit", EventCallback.Factory.Create<EditContext>(this, HandleSubmit));
        // The EditContext argument passed to the fragment is ignored; the fields bind to
        // EditorDataItem directly.
        builder.AddAttribute(10, "ChildContent", (RenderFragment<EditContext>)(context => BuildEditContent));
        builder.CloseComponent();
    }

    /// <summary>
    /// Read-only display of DataItem using divs styled like form controls. It is a separate
    /// fragment, so its sequence numbers start again from 0.
    /// </summary>
    private void BuildViewContent(RenderTreeBuilder builder)
    {
        // Category
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "row");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "col-12 col-sm-6");
        builder.OpenElement(4, "label");
        builder.AddAttribute(5, "for", "name");
        builder.AddContent(6, DataDictionary.Category);
        builder.CloseElement();
        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "form-control");
        builder.AddContent(9, DataItem.Category.Title);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        // Title
        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "class", "row");
        builder.OpenElement(12, "div");
        builder.AddAttribute(13, "class", "col-12");
        builder.OpenElement(14, "div");
        builder.AddAttribute(15, "class", "mb-3");
        builder.OpenElement(16, "label");
        builder.AddAttribute(17, "for", "name");
        builder.AddContent(18, DataDictionary.Title);
        builder.CloseElement();
        builder.OpenElement(19, "div");
        builder.AddAttribute(20, "class", "form-control");
        builder.AddContent(21, DataItem.Title);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        // Summary
        builder.OpenElement(22, "div");
        builder.AddAttribute(23, "class", "mb-3");
        builder.OpenElement(24, "label");
        builder.AddAttribute(25, "for", "name");
        builder.AddContent(26, DataDictionary.Summary);
        builder.CloseElement();
        builder.OpenElement(27, "div");
        builder.AddAttribute(28, "class", "form-control");
        builder.AddContent(29, DataItem.Summary);
        builder.CloseElement();
        builder.CloseElement();

        // Body
        builder.OpenElement(30, "div");
        builder.AddAttribute(31, "class", "mb-3");
        builder.OpenElement(32, "label");
        builder.AddAttribute(33, "for", "name");
        builder.AddContent(34, DataDictionary.Body);
        builder.CloseElement();
        builder.OpenElement(35, "div");
        builder.AddAttribute(36, "class", "form-control");
        // Cast to MarkupString, so Body is inserted as HTML markup rather than encoded text.
        builder.AddContent(37, (MarkupString)DataItem.Body);
        builder.CloseElement();
        builder.CloseElement();

        // Viewing priority
        builder.OpenElement(38, "div");
        builder.AddAttribute(39, "class", "row");
        builder.OpenElement(40, "div");
        builder.AddAttribute(41, "class", "col-12 col-md-6");
        builder.OpenElement(42, "div");
        builder.AddAttribute(43, "class", "mb-3");
        builder.OpenElement(44, "label");
        builder.AddAttribute(45, "for", "name");
        builder.AddContent(46, DataDictionary.ViewingPriority);
        builder.CloseElement();
        builder.OpenElement(47, "div");
        builder.AddAttribute(48, "class", "form-control");
        builder.AddContent(49, DataItem.ViewingPriority);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        // Tags
        builder.OpenElement(50, "div");
        builder.AddAttribute(51, "class", "mb-3");
        builder.OpenElement(52, "label");
        builder.AddAttribute(53, "for", "name");
        builder.AddContent(54, DataDictionary.Tags);
        builder.CloseElement();
        builder.OpenComponent<AvTagView>(55);
        builder.AddAttribute(56, "DataItem", DataItem.Tags);
        builder.AddAttribute(57, "CssClass", "form-control");
        builder.CloseComponent();
        builder.CloseElement();

        // Cover and media
        builder.OpenElement(58, "div");
        builder.AddAttribute(59, "class", "row");
        builder.OpenComponent<AttachmentPreviewItem>(60);
        builder.AddAttribute(61, "DataItem", DataItem.CoverAttachment);
        builder.AddAttribute(62, "ItemCssClass", "col-8 col-sm-4");
        builder.AddAttribute(63, "AttachmentLabel", DataDictionary.CoverLabel);
        builder.CloseComponent();
        builder.OpenComponent<AttachmentPreviewItem>(64);
        builder.AddAttribute(65, "DataItem", DataItem.MediaAttachment);
        builder.AddAttribute(66, "ItemCssClass", "col-4 col-sm-2");
        builder.AddAttribute(67, "AttachmentLabel", DataDictionary.MediaLabel);
        builder.CloseComponent();
        builder.CloseElement();

        // Photos
        builder.OpenElement(68, "div");
        builder.AddAttribute(69, "class", "row");
        builder.OpenComponent<AttachmentPreviewList>(70);
        builder.AddAttribute(71, "DataItems", DataItem.PhotoAttachments);
        builder.AddAttribute(72, "ItemCssClass", "col-4 col-sm-2");
        builder.AddAttribute(73, "AttachmentLabel", DataDictionary.PhotosLabel);
        builder.CloseComponent();
        builder.CloseElement();

        // Active flag
        builder.OpenElement(74, "div");
        builder.AddAttribute(75, "class", "row");
        builder.OpenElement(76, "div");
        builder.AddAttribute(77, "class", "col-12 col-md-6");
        builder.OpenElement(78, "div");
        builder.AddAttribute(79, "class", "form-control");
        builder.OpenComponent<AvInputCheckToggle>(80);
        // Disabled and given no ValueChanged, so the toggle only displays the flag.
        builder.AddAttribute(81, "Value", DataItem.IsActive);
        builder.AddAttribute(82, "Disabled", true);
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        // Commands
        builder.OpenElement(83, "div");
        builder.AddAttribute(84, "class", "box-command");
        builder.OpenComponent<AvEditButton>(85);
        // Goes through ChangeFormMode, which clones DataItem into the working copy.
        builder.AddAttribute(86, "OnClick", EventCallback.Factory.Create<EventArgs>(this, () => HandleChangeMode(FormEditorModeEnum.Edit)));
        builder.CloseComponent();
        builder.OpenComponent<AvDeleteButton>(87);
        builder.AddAttribute(88, "OnClick", EventCallback.Factory.Create<EventArgs>(this, () => DeleteData(DataItem.Id)));
        builder.CloseComponent();
        builder.OpenComponent<AvCancelButton>(89);
        // Cancel in view mode drops the item altogether rather than changing the mode.
        builder.AddAttribute(90, "OnClick", EventCallback.Factory.Create<EventArgs>(this, () => ResetDataItem()));
        builder.CloseComponent();
        builder.CloseElement();
    }

    /// <summary>
    /// The validator has to sit inside the EditForm to attach to its cascaded EditContext; without
    /// it, Validate in HandleSubmit would check no data annotation rules.
    /// </summary>
    private void BuildEditContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<DataAnnotationsValidator>(0);
        builder.CloseComponent();
        builder.OpenComponent<AvContainer>(1);
        builder.AddAttribute(2, "ChildContent", (RenderFragment)BuildEditFields);
        builder.CloseComponent();
    }

    /// <summary>
    /// Each input takes its Value from EditorDataItem and writes back in its ValueChanged handler,
    /// a hand-written form of two-way binding. This needs EditorDataItem to be non-null, which
    /// holds in Insert and Edit.
    /// </summary>
    private void BuildEditFields(RenderTreeBuilder builder)
    {
        // Header
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "brand-color-set1 p-1");
        builder.OpenElement(2, "h3");
        builder.AddAttribute(3, "class", "h4");
        // Any mode other than Edit shows the insert heading.
        builder.AddContent(4, FormMode == FormEditorModeEnum.Edit ? DataDictionary.ComponentModeEdit : DataDictionary.ComponentModeInsert);
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "p-2");

        // Category
        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "row");
        builder.OpenElement(9, "div");
        builder.AddAttribute(10, "class", "col-12 col-md-6");
        builder.OpenElement(11, "div");
        builder.AddAttribute(12, "class", "mb-3");
        builder.OpenElement(13, "label");
        builder.AddAttribute(14, "for", "Category");
        builder.AddContent(15, DataDictionary.Category);
        builder.CloseElement();
        // Required is fixed to true here, while Title reads its required flag from the model's
        // annotations.
        builder.OpenComponent<AvDropdown<CategoryViewModel, Guid>>(16);
        builder.AddAttribute(17, "Id", "Category");
        builder.AddAttribute(18, "DataItems", categoryList);
        builder.AddAttribute(19, "FirstItemText", DataDictionary.SelectCategory);
        builder.AddAttribute(20, "IsRequired", true);
        builder.AddAttribute(21, "SelectedValue", EditorDataItem.CategoryId);
        builder.AddAttribute(22, "SelectedValueChanged", EventCallback.Factory.Create<Guid>(this, value => { EditorDataItem.CategoryId = value; }));
        // Marks an option as selected when its Id equals the copy's CategoryId, so an edited item
        // opens with its category chosen.
        builder.AddAttribute(23, "ItemTemplate", (RenderFragment<CategoryViewModel>)(category => option =>
        {
            option.OpenElement(0, "option");
            option.AddAttribute(1, "value", category.Id);
            option.AddAttribute(2, "selected", category.Id == EditorDataItem.CategoryId);
            option.AddContent(3, category.Title);
            option.CloseElement();
        }));
        builder.CloseComponent();
        builder.OpenElement(24, "div");
        builder.AddAttribute(25, "class", "form-control-validation");
        builder.OpenComponent<ValidationMessage<Guid>>(26);
        // The expression must name a property of the same object editContext wraps. ChangeFormMode
        // always replaces the context together with EditorDataItem, which keeps the two matching.
        builder.AddAttribute(27, "For", (Expression<Func<Guid>>)(() => EditorDataItem.CategoryId));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        // Title
        builder.OpenElement(28, "div");
        builder.AddAttribute(29, "class", "mb-3");
        builder.OpenElement(30, "label");
        builder.AddAttribute(31, "for", "Title");
        builder.AddContent(32, DataDictionary.Title);
        builder.CloseElement();
        builder.OpenComponent<AvInputText>(33);
        builder.AddAttribute(34, "Id", "Title");
        // Looks up the required annotation by property name, so the string must match the Title
        // property exactly.
        builder.AddAttribute(35, "IsRequired", DataAnnotationExtension.GetRequiredFrom(EditorDataItem, "Title"));
        // Input length limits are set in the UI: 64 characters for Title and 512 for Summary.
        builder.AddAttribute(36, "MaxLength", 64);
        builder.AddAttribute(37, "Value", EditorDataItem.Title);
        builder.AddAttribute(38, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { EditorDataItem.Title = value; }));
        builder.CloseComponent();
        builder.OpenElement(39, "div");
        builder.AddAttribute(40, "class", "form-control-validation");
        builder.OpenComponent<ValidationMessage<string>>(41);
        builder.AddAttribute(42, "For", (Expression<Func<string>>)(() => EditorDataItem.Title));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();

        // Summary
        builder.OpenElement(43, "div");
        builder.AddAttribute(44, "class", "mb-3");
        builder.OpenElement(45, "label");
        builder.AddAttribute(46, "for", "Summary");
        builder.AddContent(47, DataDictionary.Summary);
        builder.CloseElement();
        builder.OpenComponent<AvInputTextArea>(48);
        builder.AddAttribute(49, "Id", "Summary");
        builder.AddAttribute(50, "MaxLength", 512);
        builder.AddAttribute(51, "Value", EditorDataItem.Summary);
        builder.AddAttribute(52, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { EditorDataItem.Summary = value; }));
        builder.CloseComponent();
        builder.OpenElement(53, "div");
        builder.AddAttribute(54, "class", "form-control-validation");
        builder.OpenComponent<ValidationMessage<string>>(55);
        builder.AddAttribute(56, "For", (Expression<Func<string>>)(() => EditorDataItem.Summary));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();

        // Body
        builder.OpenElement(57, "div");
        builder.AddAttribute(58, "class", "mb-3");
        builder.OpenElement(59, "label");
        builder.AddAttribute(60, "for", "Body");
        builder.AddContent(61, DataDictionary.Body);
        builder.CloseElement();
        builder.OpenComponent<AvInputRichText>(62);
        builder.AddAttribute(63, "Id", "Body");
        builder.AddAttribute(64, "Value", EditorDataItem.Body);
        builder.AddAttribute(65, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { EditorDataItem.Body = value; }));
        builder.CloseComponent();
        builder.OpenElement(66, "div");
        builder.AddAttribute(67, "class", "form-control-validation");
        builder.OpenComponent<ValidationMessage<string>>(68);
        builder.AddAttribute(69, "For", (Expression<Func<string>>)(() => EditorDataItem.Body));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();

        // Tags
        builder.OpenElement(70, "div");
        builder.AddAttribute(71, "class", "mb-3");
        builder.OpenComponent<AvTagEditor>(72);
        // Tags travel as a single string in both directions.
        builder.AddAttribute(73, "TagsData", EditorDataItem.Tags);
        builder.AddAttribute(74, "TagsDataChanged", EventCallback.Factory.Create<string>(this, value => { EditorDataItem.Tags = value; }));
        builder.CloseComponent();
        builder.OpenElement(75, "div");
        builder.AddAttribute(76, "class", "form-control-validation");
        builder.OpenComponent<ValidationMessage<string>>(77);
        builder.AddAttribute(78, "For", (Expression<Func<string>>)(() => EditorDataItem.Tags));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();

        // Cover and media attachments
        builder.OpenElement(79, "div");
        builder.AddAttribute(80, "class", "row");
        // Shows the copy's current cover, but a new selection goes only to coverAttachment until
        // submit merges it.
        builder.OpenComponent<InputItemAttachment>(81);
        builder.AddAttribute(82, "CssClass", "col-md-8");
        builder.AddAttribute(83, "Visible", EnableCoverAttachment);
        builder.AddAttribute(84, "DataItem", EditorDataItem?.CoverAttachment);
        builder.AddAttribute(85, "Label", DataDictionary.CoverAttachmentLabel);
        builder.AddAttribute(86, "SelectMessage", DataDictionary.SelectCover);
        builder.AddAttribute(87, "AttachmentSettings", WebAppSetting.ContentSettings.CoverAttachment);
        builder.AddAttribute(88, "AttachmentType", AttachmentFileTypeEnum.Cover);
        builder.AddAttribute(89, "AttachmentItemChanged", EventCallback.Factory.Create<AttachmentData>(this, item => { coverAttachment = item; }));
        // Keyed on the attachment object, so a new working copy or a cover replaced at submit
        // makes Blazor rebuild the input instead of reusing its internal state.
        builder.SetKey(EditorDataItem?.CoverAttachment);
        builder.CloseComponent();
        builder.OpenComponent<InputItemAttachment>(90);
        builder.AddAttribute(91, "CssClass", "col-md-4");
        builder.AddAttribute(92, "Visible", EnableMediaAttachment);
        builder.AddAttribute(93, "DataItem", EditorDataItem?.MediaAttachment);
        builder.AddAttribute(94, "Label", DataDictionary.MediaAttachmentLabel);
        builder.AddAttribute(95, "SelectMessage", DataDictionary.SelectMedia);
        builder.AddAttribute(96, "AttachmentSettings", WebAppSetting.ContentSettings.MediaAttachment);
        builder.AddAttribute(97, "AttachmentType", AttachmentFileTypeEnum.Media);
        builder.AddAttribute(98, "AttachmentItemChanged", EventCallback.Factory.Create<AttachmentData>(this, item => { mediaAttachment = item; }));
        builder.SetKey(EditorDataItem?.MediaAttachment);
        builder.CloseComponent();
        builder.CloseElement();

        // Photo attachments
        builder.OpenComponent<InputListAttachment>(99);
        builder.AddAttribute(100, "Visible", EnablePhotoAttachment);
        builder.AddAttribute(101, "DataItems", EditorDataItem?.PhotoAttachments);
        builder.AddAttribute(102, "Label", DataDictionary.PhotoAttachmentLabel);
        builder.AddAttribute(103, "SelectMessage", DataDictionary.SelectPhoto);
        builder.AddAttribute(104, "AttachmentSettings", WebAppSetting.ContentSettings.PhotoAttachment);
        builder.AddAttribute(105, "AttachmentType", AttachmentFileTypeEnum.Image);
        builder.AddAttribute(106, "AttachmentListChanged", EventCallback.Factory.Create<List<AttachmentData>>(this, items => { photoAttachments = items; }));
        // After a submit replaces PhotoAttachments with the filtered list or null, the key changes
        // and the list input is rebuilt.
        builder.SetKey(EditorDataItem?.PhotoAttachments);
        builder.CloseComponent();

        // File attachments
        builder.OpenComponent<InputListAttachment>(107);
        builder.AddAttribute(108, "Visible", EnableFileAttachment);
        builder.AddAttribute(109, "DataItems", EditorDataItem?.FileAttachments);
        builder.AddAttribute(110, "Label", DataDictionary.FileAttachmentLabel);
        builder.AddAttribute(111, "SelectMessage", DataDictionary.SelectFile);
        builder.AddAttribute(112, "AttachmentSettings", WebAppSetting.ContentSettings.FileAttachment);
        builder.AddAttribute(113, "AttachmentType", AttachmentFileTypeEnum.File);
        builder.AddAttribute(114, "AttachmentListChanged", EventCallback.Factory.Create<List<AttachmentData>>(this, items => { fileAttachments = items; }));
        // Keyed the same way as the photo list, so the file list input is rebuilt after its list
        // is replaced.
        builder.SetKey(EditorDataItem?.FileAttachments);
        builder.CloseComponent();

        // Viewing priority
        builder.OpenElement(115, "div");
        builder.AddAttribute(116, "class", "row");
        builder.OpenElement(117, "div");
        builder.AddAttribute(118, "class", "col-12 col-md-6");
        builder.OpenElement(119, "div");
        builder.AddAttribute(120, "class", "mb-3");
        builder.OpenElement(121, "label");
        builder.AddAttribute(122, "for", "ViewingPriority");
        builder.AddContent(123, DataDictionary.ViewingPriority);
        builder.CloseElement();
        builder.OpenComponent<AvInputNumber<int>>(124);
        builder.AddAttribute(125, "IsShowWordNumber", false);
        builder.AddAttribute(126, "Value", EditorDataItem.ViewingPriority);
        builder.AddAttribute(127, "ValueChanged", EventCallback.Factory.Create<int>(this, value => { EditorDataItem.ViewingPriority = value; }));
        builder.CloseComponent();
        builder.OpenElement(128, "div");
        builder.AddAttribute(129, "class", "form-control-validation");
        builder.OpenComponent<ValidationMessage<int>>(130);
        builder.AddAttribute(131, "For", (Expression<Func<int>>)(() => EditorDataItem.ViewingPriority));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        // Active flag
        builder.OpenElement(132, "div");
        builder.AddAttribute(133, "class", "row");
        builder.OpenElement(134, "div");
        builder.AddAttribute(135, "class", "col-12 col-md-6");
        builder.OpenElement(136, "div");
        builder.AddAttribute(137, "class", "mb-3");
        builder.OpenElement(138, "label");
        builder.AddContent(139, DataDictionary.IsActive);
        builder.CloseElement();
        builder.OpenElement(140, "div");
        builder.AddAttribute(141, "class", "form-control");
        builder.OpenComponent<AvInputCheckToggle>(142);
        builder.AddAttribute(143, "Value", EditorDataItem.IsActive);
        builder.AddAttribute(144, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => { EditorDataItem.IsActive = value; }));
        builder.CloseComponent();
        builder.CloseElement();
        builder.OpenElement(145, "div");
        builder.AddAttribute(146, "class", "form-control-validation");
        builder.OpenComponent<ValidationMessage<bool>>(147);
        builder.AddAttribute(148, "For", (Expression<Func<bool>>)(() => EditorDataItem.IsActive));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        // Commands
        builder.OpenElement(149, "div");
        builder.AddAttribute(150, "class", "box-command");
        // Given no click handler here; HandleSubmit runs only through the EditForm OnSubmit.
        builder.OpenComponent<AvSaveButton>(151);
        builder.AddAttribute(152, "SaveMode", FormMode);
        builder.CloseComponent();
        builder.OpenComponent<AvCancelButton>(153);
        // Returning to None discards the copy, so the view shows DataItem unchanged. After an
        // Insert with no DataItem, nothing is rendered at all.
        builder.AddAttribute(154, "OnClick", EventCallback.Factory.Create<EventArgs>(this, () => ChangeMode(FormEditorModeEnum.None)));
        builder.CloseComponent();
        builder.CloseElement();

        // Closes the padded wrapper opened right after the header.
        builder.CloseElement();
    }
}
