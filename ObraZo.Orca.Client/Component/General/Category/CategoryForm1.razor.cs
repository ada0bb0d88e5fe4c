/*
 * Shows one category either as read-only details or as an insert/edit form, with the whole UI
 * built by hand through RenderTreeBuilder. The parent supplies DataItem and calls ChangeMode
 * through a component reference. ChangeFormMode then prepares a working copy in EditorDataItem and
 * loads the languages, the root categories for the chosen part type and the children of the chosen
 * parent, before redrawing and raising OnModeChanged. Dropdown changes update selectedPartType and
 * selectedParentId, which drive the parent list and the child table. Those two values are written
 * into the working copy only at submit, where only changed photo attachments are kept before
 * OnValidSubmit hands the item to the parent.
 */
using System.Linq.Expressions;
using ObraZo.Orca.Assistant;
using ObraZo.Orca.Client.Component.Core.Attachment;
using ObraZo.Orca.Client.Services.General;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.Helpers.Enum.General;
using ObraZo.Orca.UI.Common.EnumDefintion;
using ObraZo.Orca.UI.Components.Button;
using ObraZo.Orca.UI.Components.ColorPicker;
using ObraZo.Orca.UI.Components.Container;
using ObraZo.Orca.UI.Components.DropDown;
using ObraZo.Orca.UI.Components.Input;
using ObraZo.Orca.UI.Components.RichText;
using ObraZo.Orca.UI.Components.Table;
using ObraZo.Orca.Translation;
using ObraZo.Orca.ViewModels.General.Attachment;
using ObraZo.Orca.ViewModels.General.Category;
using ObraZo.Orca.ViewModels.General.Language;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using Tewr.Blazor.FileReader;
using Blazored.Video;

namespace ObraZo.Orca.Client.Component.General.Category;

public class CategoryForm1 : ComponentBase
{
    [Inject]
    private IJSRuntime JSRuntime { get; set; }
    [Inject]
    private CategoryService CategoryService { get; set; }
    [Inject]
    private LanguageService LanguageService { get; set; }
    [Inject]
    private WebAppSetting WebAppSetting { get; set; }
    [Inject]
    private IToastService ToastService { get; set; }

    /// <summary>
    /// Current display mode: None renders the read-only details, Edit and Insert render the form.
    /// ChangeFormMode also overwrites it from inside the component.
    /// </summary>
    [Parameter]
    public FormEditorModeEnum FormMode { get; set; }

    [Parameter]
    public CategoryViewModel DataItem { get; set; }
    [Parameter]
    public EventCallback<FormEditorModeEnum> OnModeChanged { get; set; }
    [Parameter]
    public EventCallback<Guid> OnItemDeleting { get; set; }
    [Parameter]
    public EventCallback<CategoryViewModel> DataItemChanged { get; set; }
    [Parameter]
    public IList<CategoryViewModel> CategoryList { get; set; }
    /// <summary>
    /// Part type and parent id given by the parent are read only when entering Insert mode, as
    /// defaults for the new item. Edit mode takes them from the cloned DataItem instead.
    /// </summary>
    [Parameter]
    public CategoryPartTypeEnum PartType { get; set; }
    [Parameter]
    public EventCallback<CategoryPartTypeEnum> PartTypeChanged { get; set; }
    [Parameter]
    public Guid ParentId { get; set; }
    [Parameter]
    public EventCallback<Guid> ParentIdChanged { get; set; }
    [Parameter]
    public EventCallback<CategoryViewModel> OnValidSubmit { get; set; }
    /// <summary>
    /// Working copy bound to the form; null in None mode, a fresh item on Insert and a clone of
    /// DataItem on Edit.
    /// </summary>
    private CategoryViewModel EditorDataItem { get; set; }
    private IList<LanguageViewModel> LanguageList;
    /// <summary>
    /// Last list reported by the attachment picker, or null when the picker has not reported since
    /// the mode changed or the form was last submitted.
    /// </summary>
    private IList<AttachmentData> photoAttachments { get; set; }
    /// <summary>
    /// Part type chosen in the form; copied into EditorDataItem at submit and used to load root
    /// categories and to decide whether the attachment picker is shown.
    /// </summary>
    private CategoryPartTypeEnum selectedPartType = CategoryPartTypeEnum.None;
    private IList<CategoryViewModel> RootCategories;
    /// <summary>
    /// Parent chosen in the form, where Guid.Empty stands for no parent. It is turned back into a
    /// null ParentID at submit.
    /// </summary>
    private Guid selectedParentId = Guid.Empty;
    /// <summary>
    /// Sub-categories of selectedParentId, listed in a table under the parent dropdown when
    /// non-empty.
    /// </summary>
    private IList<CategoryViewModel> CategoryChilds;

    /// <summary>
    /// Seeds the selections from DataItem only once, at first initialization. Later changes to the
    /// DataItem parameter do not update them here; ChangeFormMode does that.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();
        if (DataItem != null)
        {
            selectedPartType = DataItem.PartType;
            if (DataItem.ParentID != null)
            {
                selectedParentId = DataItem.ParentID.Value;
            }
        }
    }
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // Runs after every render, not only the first, because firstRender is not checked, so the
        // JS function is invoked again each time fields are redrawn.
        await JSRuntime.InvokeVoidAsync("initRequired");
    }

    /// <summary>
    /// Public entry point for a parent holding a reference to this component; it does the same work
    /// as the protected HandleChangeMode used by the buttons.
    /// </summary>
    public async Task ChangeMode(FormEditorModeEnum newMode)
    {
        await ChangeFormMode(newMode);
    }

    #region event handler
    /// <summary>
    /// Clears the shown item and reports null through DataItemChanged, so a two-way bound parent
    /// drops its selection. After the re-render, BuildRenderTree draws nothing if no editor copy
    /// exists either.
    /// </summary>
    protected async Task ResetDataItem()
    {
        DataItem = null;
        await DataItemChanged.InvokeAsync(DataItem);
    }
    /// <summary>
    /// Clears DataItem locally and passes the id on to the parent, which handles the deletion. The
    /// caller reads DataItem.Id before this runs, so the id survives the clearing.
    /// </summary>
    protected async Task DeleteData(Guid selectedId)
    {
        DataItem = null;
        await OnItemDeleting.InvokeAsync(selectedId);
    }
    /// <summary>
    /// Raised by the language dropdown once its items are bound; on Insert it preselects the
    /// default language from the web app settings. Edit keeps the cloned item's language.
    /// </summary>
    protected void LanguageDataBound()
    {
        if (FormMode == FormEditorModeEnum.Insert)
        {
            EditorDataItem.LanguageId = WebAppSetting.GeneralSettings.DefaultLanguageId;
        }
    }
    /// <summary>
    /// Builds the item to submit from the working copy plus the form-only selections. When
    /// photoAttachments is null, the copy's PhotoAttachments is left as it is.
    /// </summary>
    protected async Task HandleValidSubmit()
    {
        if (photoAttachments != null)
        {
            // Keeps only attachments whose Status is not Unchanged. For example, three reported
            // attachments of which two are Unchanged give a one-item list.
            IList<AttachmentData> changedAttachments = new List<AttachmentData>();
            foreach (AttachmentData attachItem in photoAttachments)
            {
                if (attachItem.Status != AttachmentStatusEnum.Unchanged)
                {
                    changedAttachments.Add(attachItem);
                }
            }

            // With no changed attachment, PhotoAttachments ends up null rather than an empty list.
            // The list is created only when there is something to add to it.
            EditorDataItem.PhotoAttachments = null;
            if (changedAttachments.Count > 0)
            {
                EditorDataItem.PhotoAttachments = new List<AttachmentData>();
            }

            foreach (AttachmentData attachItem in changedAttachments)
            {
                EditorDataItem.PhotoAttachments.Add(attachItem);
            }
        }
        // Guid.Empty, used by the parent dropdown's placeholder and by ChangeFormMode for a
        // missing parent, is stored as a null ParentID.
        EditorDataItem.ParentID = selectedParentId == Guid.Empty ? null : selectedParentId;
        EditorDataItem.PartType = selectedPartType;
        await OnValidSubmit.InvokeAsync(EditorDataItem);
        // Cleared after the callback, so a second submit without new picker changes does not
        // resend the same attachments.
        photoAttachments = null;
    }
    protected async Task HandleChangeMode(FormEditorModeEnum newMode)
    {
        await ChangeFormMode(newMode);
    }
    /// <summary>
    /// Handles a new part type from the dropdown, and is also called by ChangeFormMode on Edit with
    /// the cloned item's type.
    /// </summary>
    protected async Task HandlePartTypeChanged(CategoryPartTypeEnum e)
    {
        selectedPartType = e;
        EditorDataItem.PartType = selectedPartType;

        // Root categories depend on the part type, so the parent dropdown's items are reloaded for
        // each change.
        RootCategories = await CategoryService.GetRootCategoriesAsync(selectedPartType);
        // On Insert the chosen parent is cleared, because it was picked from the previous type's
        // roots. On Edit the current parent is kept.
        if (this.FormMode == FormEditorModeEnum.Insert)
        {
            selectedParentId = Guid.Empty;
        }

        // Child categories are refreshed for whatever parent remains selected, and then the parent
        // component is told the new type.
        await GetChildCategory();
        await this.PartTypeChanged.InvokeAsync(selectedPartType);
    }

    /// <summary>
    /// A Guid's string form always parses back, so the stored value equals e. The placeholder
    /// option carries Guid.Empty, which means no parent.
    /// </summary>
    protected async Task FilterParentCategoryChanged(Guid e)
    {
        Guid parentCategoryId = Guid.Empty;
        Guid.TryParse(e.ToString(), out parentCategoryId);

        selectedParentId = parentCategoryId;
        await GetChildCategory();
    }
    #endregion

    #region private method
    /// <summary>
    /// Shared mode switch for ChangeMode and HandleChangeMode. It sets FormMode, prepares
    /// EditorDataItem, loads the dropdown data, redraws, then notifies the parent.
    /// </summary>
    private async Task ChangeFormMode(FormEditorModeEnum newMode)
    {
        FormMode = newMode;
        // Drops picker changes made in the previous mode so they cannot be submitted with a
        // different item.
        photoAttachments = null;
        switch (newMode)
        {
            case FormEditorModeEnum.None:
                this.EditorDataItem = null;
                break;
            case FormEditorModeEnum.Insert:
                {
                    this.EditorDataItem = new CategoryViewModel();
                    // The chained assignment sets both the new item's part type and
                    // selectedPartType from the PartType parameter.
                    this.EditorDataItem.PartType = selectedPartType = this.PartType;
                    // A parent passed in becomes the new item's parent; otherwise ParentID stays
                    // null and is replaced by Guid.Empty below.
                    if (ParentId != Guid.Empty)
                    {
                        this.EditorDataItem.ParentID = this.ParentId;
                    }
                }
                break;
            case FormEditorModeEnum.Edit:
                // Edits go to the object returned by Clone, not to DataItem. HandlePartTypeChanged
                // then loads roots and children for the clone's type with the current
                // selectedParentId, and the block below reloads them for the clone's own parent.
                this.EditorDataItem = this.DataItem.Clone();
                await HandlePartTypeChanged(EditorDataItem.PartType);
                break;
        }
        // Both editing modes need the language list, the root categories and the child table
        // before the form is drawn.
        if (newMode is FormEditorModeEnum.Edit or FormEditorModeEnum.Insert)
        {
            LanguageList = await this.LanguageService.GetAsync();
            RootCategories = await CategoryService.GetRootCategoriesAsync(selectedPartType);
            // A null ParentID is replaced by Guid.Empty so that .Value below cannot throw. For
            // example, a root category with no parent gives selectedParentId = Guid.Empty, and
            // submit turns that back into null.
            if (EditorDataItem.ParentID == null)
            {
                EditorDataItem.ParentID = Guid.Empty;
            }

            selectedParentId = EditorDataItem.ParentID.Value;
            await GetChildCategory();

            // The attachment part type is set only for new items; an edited item keeps what its
            // clone holds.
            if (FormMode == FormEditorModeEnum.Insert)
            {
                EditorDataItem.AttachmentPartType = AttachmentPartTypeEnum.Category;
            }
        }

        // Called by the parent through a reference: the parent's re-render passes no changed
        // parameter, so the form redraws itself for the new mode.
        StateHasChanged();
        // Raised after the redraw is requested, so the parent learns the new mode, including None
        // after cancel.
        await OnModeChanged.InvokeAsync(newMode);
    }

    /// <summary>
    /// Loads the sub-categories of selectedParentId, so callers must set that field first. It is
    /// also called when no parent is selected (Guid.Empty).
    /// </summary>
    async Task GetChildCategory()
    {
        CategoryChilds = await CategoryService.GetSubCategoriesAsync(selectedParentId);
    }
    #endregion

    #region rendering
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Nothing is drawn when there is neither an item to show nor one being edited, for example
        // after ResetDataItem or a delete in None mode.
        if (DataItem == null && EditorDataItem == null)
        {
            return;
        }

        // None mode reads DataItem directly. ChangeFormMode(None) nulls EditorDataItem, so
        // reaching this branch with no DataItem returns early above.
        if (FormMode == FormEditorModeEnum.None)
        {
            builder.OpenComponent<AvContainer>(0);
            // The RenderDetails method group is cast to RenderFragment so it can be passed as the
            // container's child content.
            builder.AddAttribute(1, "ChildContent", (RenderFragment)RenderDetails);
            builder.CloseComponent();
            return;
        }

        builder.OpenComponent<EditForm>(2);
        // The EditForm validates and submits the working copy, not DataItem.
        builder.AddAttribute(3, "Model", EditorDataItem);
        builder.AddAttribute(4, "enctype", "multipart/form-data");
        builder.AddAttribute(5, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, HandleValidSubmit));
        // On failed validation only a toast is shown; nothing is sent to the parent.
        builder.AddAttribute(6, "OnInvalidSubmit", EventCallback.Factory.Create<EditContext>(this, () =>
        {
            ToastService.ShowError(SystemMessages.Message9004, "", null);
        }));
        // The EditContext argument is ignored; the fields bind straight to EditorDataItem, and the
        // validators use the context cascaded by EditForm.
        builder.AddAttribute(7, "ChildContent", (RenderFragment<EditContext>)(context => RenderEditorContent));
        builder.CloseComponent();
    }

    /// <summary>
    /// Read-only view of DataItem. Each RenderReadOnlyField call runs inside its own region, so its
    /// sequence argument only needs to be unique among the siblings at this level.
    /// </summary>
    private void RenderDetails(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "row");
        RenderReadOnlyField(builder, 2, "Language", DataDictionary.Language, DataItem.Language.Name);
        builder.CloseElement();

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "row");
        RenderReadOnlyField(builder, 5, "PartType", DataDictionary.PartType, EnumUtility.GetDisplayName<CategoryPartTypeEnum>(DataItem.PartType));
        // The parent row is drawn only when the item has a loaded Parent.
        if (DataItem.Parent != null)
        {
            RenderReadOnlyField(builder, 6, "ParentID", DataDictionary.ParentID, DataItem.Parent.Title);
        }
        builder.CloseElement();

        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "row");
        RenderReadOnlyField(builder, 9, "Title", DataDictionary.Title, DataItem.Title);
        RenderReadOnlyField(builder, 10, "Title", DataDictionary.ColorCode, DataItem.ColorCode);
        builder.CloseElement();

        builder.OpenElement(11, "div");
        builder.AddAttribute(12, "class", "row");
        RenderReadOnlyField(builder, 13, "ItemPartType", DataDictionary.ItemPartType, DataItem.ItemPartType);
        RenderReadOnlyField(builder, 14, "ViewingPriority", DataDictionary.ViewingPriority, DataItem.ViewingPriority);
        builder.CloseElement();

        builder.OpenElement(15, "div");
        builder.AddAttribute(16, "class", "mb-3");
        builder.OpenElement(17, "label");
        builder.AddAttribute(18, "for", "Description");
        builder.AddContent(19, DataDictionary.Description);
        builder.CloseElement();
        builder.OpenElement(20, "div");
        builder.AddAttribute(21, "class", "form-control");
        builder.AddContent(22, (MarkupString)DataItem.Description);
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(23, "div");
        builder.AddAttribute(24, "class", "row");
        builder.OpenComponent<AttachmentPreviewList>(25);
        builder.AddAttribute(26, "DataItems", DataItem.PhotoAttachments);
        builder.AddAttribute(27, "ItemCssClass", "col-4 col-sm-2");
        builder.AddAttribute(28, "AttachmentLabel", DataDictionary.PhotosLabel);
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(29, "div");
        builder.AddAttribute(30, "class", "row");
        builder.OpenElement(31, "div");
        builder.AddAttribute(32, "class", "col-12 col-sm-6");
        builder.OpenElement(33, "div");
        builder.AddAttribute(34, "class", "mb-3");
        builder.OpenElement(35, "label");
        builder.AddContent(36, DataDictionary.IsActive);
        builder.CloseElement();
        builder.OpenComponent<AvInputCheckToggle>(37);
        builder.AddAttribute(38, "Value", DataItem.IsActive);
        builder.AddAttribute(39, "Disabled", true);
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(40, "div");
        builder.AddAttribute(41, "class", "box-command");
        builder.OpenComponent<AvEditButton>(42);
        // Edit switches this component into Edit mode, which clones the item shown here.
        builder.AddAttribute(43, "OnClick", EventCallback.Factory.Create<EventArgs>(this, () => HandleChangeMode(FormEditorModeEnum.Edit)));
        builder.CloseComponent();
        builder.OpenComponent<AvDeleteButton>(44);
        // DataItem.Id is read when the button is clicked, before DeleteData clears DataItem.
        builder.AddAttribute(45, "OnClick", EventCallback.Factory.Create<EventArgs>(this, () => DeleteData(DataItem.Id)));
        builder.CloseComponent();
        builder.OpenComponent<AvCancelButton>(46);
        builder.AddAttribute(47, "OnClick", EventCallback.Factory.Create<EventArgs>(this, () => ResetDataItem()));
        builder.CloseComponent();
        builder.CloseElement();
    }

    /// <summary>
    /// A DataAnnotationsValidator placed inside the EditForm checks the model's attributes on
    /// submit, and the ValidationMessage blocks display the results.
    /// </summary>
    private void RenderEditorContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<DataAnnotationsValidator>(0);
        builder.CloseComponent();
        builder.OpenComponent<AvContainer>(1);
        builder.AddAttribute(2, "ChildContent", (RenderFragment)RenderEditorFields);
        builder.CloseComponent();
    }

    /// <summary>
    /// Each field keeps a fixed sequence number even when a block is skipped, such as the child
    /// table or the attachment picker. This lets the diff match elements across renders.
    /// </summary>
    private void RenderEditorFields(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "brand-color-set1 p-1");
        builder.OpenElement(2, "h3");
        builder.AddAttribute(3, "class", "h4");
        // The heading shows the Edit caption only in Edit mode; every other mode reaching the form
        // shows the Insert caption.
        builder.AddContent(4, FormMode == FormEditorModeEnum.Edit ? DataDictionary.ComponentModeEdit : DataDictionary.ComponentModeInsert);
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "p-2");

        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "row");
        builder.OpenElement(9, "div");
        builder.AddAttribute(10, "class", "col-12 col-md-6");
        builder.OpenElement(11, "div");
        builder.AddAttribute(12, "class", "mb-3");
        builder.OpenElement(13, "label");
        builder.AddAttribute(14, "for", "Language");
        builder.AddContent(15, DataDictionary.Language);
        builder.CloseElement();
        builder.OpenComponent<AvDropdown<LanguageViewModel, Guid>>(16);
        builder.AddAttribute(17, "Id", "Language");
        builder.AddAttribute(18, "ShowLoading", true);
        builder.AddAttribute(19, "DataItems", LanguageList);
        builder.AddAttribute(20, "DataBound", EventCallback.Factory.Create(this, LanguageDataBound));
        // SelectedValueChanged writes straight into the working copy, and the option template
        // marks the matching language as selected.
        builder.AddAttribute(21, "SelectedValue", EditorDataItem.LanguageId);
        builder.AddAttribute(22, "SelectedValueChanged", EventCallback.Factory.Create<Guid>(this, value =>
        {
            EditorDataItem.LanguageId = value;
        }));
        builder.AddAttribute(23, "ItemTemplate", (RenderFragment<LanguageViewModel>)(language => optionBuilder =>
        {
            optionBuilder.OpenElement(0, "option");
            optionBuilder.AddAttribute(1, "value", language.Id);
            optionBuilder.AddAttribute(2, "selected", EditorDataItem.LanguageId == language.Id);
            optionBuilder.AddContent(3, language.NativeName);
            optionBuilder.CloseElement();
        }));
        builder.CloseComponent();
        RenderValidation(builder, 24, () => EditorDataItem.LanguageId);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(25, "div");
        builder.AddAttribute(26, "class", "row");
        builder.OpenElement(27, "div");
        builder.AddAttribute(28, "class", "col-12 col-md-6");
        builder.OpenElement(29, "div");
        builder.AddAttribute(30, "class", "mb-3");
        builder.OpenElement(31, "label");
        builder.AddAttribute(32, "for", "Language");
        builder.AddContent(33, DataDictionary.PartType);
        builder.CloseElement();
        // SelectedValueChanged goes through HandlePartTypeChanged, which keeps
        // EditorDataItem.PartType in step and reloads the parent list and children.
        builder.OpenComponent<AvEnumDropdown<CategoryPartTypeEnum, int>>(34);
        builder.AddAttribute(35, "SelectedValue", EditorDataItem.PartType);
        builder.AddAttribute(36, "ShowDefaultFirstItem", true);
        builder.AddAttribute(37, "RemoveValue", (int?)0);
        builder.AddAttribute(38, "SelectedValueChanged", EventCallback.Factory.Create<CategoryPartTypeEnum>(this, HandlePartTypeChanged));
        builder.CloseComponent();
        RenderValidation(builder, 39, () => EditorDataItem.PartType);
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(40, "div");
        builder.AddAttribute(41, "class", "col-12 col-md-6");
        builder.OpenElement(42, "div");
        builder.AddAttribute(43, "class", "mb-3");
        builder.OpenElement(44, "label");
        builder.AddAttribute(45, "for", "ParentID");
        builder.AddContent(46, DataDictionary.ParentID);
        builder.CloseElement();
        // The dropdown gets no SelectedValue; the current parent is marked by the selected
        // attribute in the item template instead. Choosing one updates only selectedParentId and
        // the child table.
        builder.OpenComponent<AvDropdown<CategoryViewModel, Guid>>(47);
        builder.AddAttribute(48, "Id", "ParentID");
        builder.AddAttribute(49, "ShowLoading", true);
        builder.AddAttribute(50, "DataItems", RootCategories);
        builder.AddAttribute(51, "SelectedValueChanged", EventCallback.Factory.Create<Guid>(this, FilterParentCategoryChanged));
        builder.AddAttribute(52, "FirstItemTemplate", (RenderFragment)(optionBuilder =>
        {
            optionBuilder.OpenElement(0, "option");
            optionBuilder.AddAttribute(1, "value", Guid.Empty.ToString());
            optionBuilder.AddAttribute(2, "selected", EditorDataItem.PartType == CategoryPartTypeEnum.None);
            optionBuilder.AddContent(3, DataDictionary.CategoryParentTitle);
            optionBuilder.CloseElement();
        }));
        builder.AddAttribute(53, "ItemTemplate", (RenderFragment<CategoryViewModel>)(category => optionBuilder =>
        {
            optionBuilder.OpenElement(0, "option");
            optionBuilder.AddAttribute(1, "value", category.Id);
            optionBuilder.AddAttribute(2, "selected", EditorDataItem.ParentID == category.Id);
            optionBuilder.AddContent(3, category.Title);
            optionBuilder.CloseElement();
        }));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        // The table appears only for a non-empty child list, with its row buttons hidden, so it is
        // a plain listing of the selected parent's sub-categories.
        if (CategoryChilds?.Count > 0)
        {
            builder.OpenComponent<AvTable<CategoryViewModel>>(54);
            builder.AddAttribute(55, "DataItems", CategoryChilds.ToList());
            builder.AddAttribute(56, "ShowDeleteButton", false);
            builder.AddAttribute(57, "ShowEditButton", false);
            builder.AddAttribute(58, "ShowViewButton", false);
            builder.AddAttribute(59, "HeaderTemplate", (RenderFragment)(headBuilder =>
            {
                headBuilder.OpenComponent<AvTableHead>(0);
                headBuilder.AddAttribute(1, "Text", DataDictionary.Title);
                headBuilder.CloseComponent();
                headBuilder.OpenComponent<AvTableHead>(2);
                headBuilder.AddAttribute(3, "Text", DataDictionary.Description);
                headBuilder.CloseComponent();
            }));
            builder.AddAttribute(60, "ItemTemplate", (RenderFragment<CategoryViewModel>)(category => rowBuilder =>
            {
                rowBuilder.OpenComponent<AvTableCol>(0);
                rowBuilder.AddAttribute(1, "Text", category.Title);
                rowBuilder.CloseComponent();
                rowBuilder.OpenComponent<AvTableCol>(2);
                rowBuilder.AddAttribute(3, "Text", category.Description);
                rowBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        builder.OpenElement(61, "div");
        builder.AddAttribute(62, "class", "row");
        builder.OpenElement(63, "div");
        builder.AddAttribute(64, "class", "col-12 col-md-6");
        builder.OpenElement(65, "div");
        builder.AddAttribute(66, "class", "mb-3");
        builder.OpenElement(67, "label");
        builder.AddAttribute(68, "for", "Title");
        builder.AddContent(69, DataDictionary.Title);
        builder.CloseElement();
        builder.OpenComponent<AvInputText>(70);
        builder.AddAttribute(71, "Id", "Title");
        // Whether Title is marked required is read from the data annotations on the edited model.
        builder.AddAttribute(72, "IsRequired", DataAnnotationExtension.GetRequiredFrom(EditorDataItem, "Title"));
        builder.AddAttribute(73, "MaxLength", 128);
        builder.AddAttribute(74, "Value", EditorDataItem.Title);
        builder.AddAttribute(75, "ValueChanged", EventCallback.Factory.Create<string>(this, value =>
        {
            EditorDataItem.Title = value;
        }));
        builder.CloseComponent();
        RenderValidation(builder, 76, () => EditorDataItem.Title);
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(77, "div");
        builder.AddAttribute(78, "class", "col-12 col-md-6");
        builder.OpenElement(79, "div");
        builder.AddAttribute(80, "class", "mb-3");
        builder.OpenElement(81, "label");
        builder.AddAttribute(82, "for", "Title");
        builder.AddContent(83, DataDictionary.ColorCode);
        builder.CloseElement();
        builder.OpenComponent<AvHtmlColorPicker>(84);
        builder.AddAttribute(85, "IsEnableTranspancy", true);
        builder.AddAttribute(86, "Value", EditorDataItem.ColorCode);
        builder.AddAttribute(87, "ValueChanged", EventCallback.Factory.Create<string>(this, value =>
        {
            EditorDataItem.ColorCode = value;
        }));
        builder.CloseComponent();
        RenderValidation(builder, 88, () => EditorDataItem.ColorCode);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(89, "div");
        builder.AddAttribute(90, "class", "row");
        builder.OpenElement(91, "div");
        builder.AddAttribute(92, "class", "col-12 col-md-6");
        builder.OpenElement(93, "div");
        builder.AddAttribute(94, "class", "mb-3");
        builder.OpenElement(95, "label");
        builder.AddAttribute(96, "for", "ItemPartType");
        builder.AddContent(97, DataDictionary.ItemPartType);
        builder.CloseElement();
        // ItemPartType and ViewingPriority are bound as ints, with input length capped at three
        // characters.
        builder.OpenComponent<AvInputNumber<int>>(98);
        builder.AddAttribute(99, "id", "ItemPartType");
        builder.AddAttribute(100, "MaxLength", (byte)3);
        builder.AddAttribute(101, "Value", EditorDataItem.ItemPartType);
        builder.AddAttribute(102, "ValueChanged", EventCallback.Factory.Create<int>(this, value =>
        {
            EditorDataItem.ItemPartType = value;
        }));
        builder.CloseComponent();
        RenderValidation(builder, 103, () => EditorDataItem.ItemPartType);
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(104, "div");
        builder.AddAttribute(105, "class", "col-12 col-md-6");
        builder.OpenElement(106, "div");
        builder.AddAttribute(107, "class", "mb-3");
        builder.OpenElement(108, "label");
        builder.AddAttribute(109, "for", "ViewingPriority");
        builder.AddContent(110, DataDictionary.ViewingPriority);
        builder.CloseElement();
        builder.OpenComponent<AvInputNumber<int>>(111);
        builder.AddAttribute(112, "id", "ViewingPriority");
        builder.AddAttribute(113, "MaxLength", (byte)3);
        builder.AddAttribute(114, "Value", EditorDataItem.ViewingPriority);
        builder.AddAttribute(115, "ValueChanged", EventCallback.Factory.Create<int>(this, value =>
        {
            EditorDataItem.ViewingPriority = value;
        }));
        builder.CloseComponent();
        RenderValidation(builder, 116, () => EditorDataItem.ViewingPriority);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(117, "div");
        builder.AddAttribute(118, "class", "mb-3");
        builder.OpenElement(119, "label");
        builder.AddAttribute(120, "for", "Description");
        builder.AddContent(121, DataDictionary.Description);
        builder.CloseElement();
        builder.OpenComponent<AvInputRichText>(122);
        builder.AddAttribute(123, "Id", "Description");
        builder.AddAttribute(124, "Value", EditorDataItem.Description);
        builder.AddAttribute(125, "ValueChanged", EventCallback.Factory.Create<string>(this, value =>
        {
            EditorDataItem.Description = value;
        }));
        builder.CloseComponent();
        RenderValidation(builder, 126, () => EditorDataItem.Description);
        builder.CloseElement();

        // The photo picker is offered only when the selected part type's numeric value exceeds
        // 1000, and it disappears as soon as the type is changed to a lower one.
        if ((int)selectedPartType > 1000)
        {
            builder.OpenComponent<InputListAttachment>(127);
            builder.AddAttribute(128, "CssClass", "col-12 col-sm-6");
            builder.AddAttribute(129, "DataItems", EditorDataItem?.PhotoAttachments);
            builder.AddAttribute(130, "Label", DataDictionary.PhotoAttachmentLabel);
            builder.AddAttribute(131, "SelectMessage", DataDictionary.SelectPhoto);
            builder.AddAttribute(132, "AttachmentSettings", WebAppSetting.CategorySettings.PhotoAttachment);
            builder.AddAttribute(133, "AttachmentType", AttachmentFileTypeEnum.Image);
            // The reported list is only stored here; HandleValidSubmit filters it and moves it
            // into the model at submit.
            builder.AddAttribute(134, "AttachmentListChanged", EventCallback.Factory.Create<List<AttachmentData>>(this, attachments =>
            {
                photoAttachments = attachments;
            }));
            // The picker is keyed by the attachment list instance, so a different list, such as a
            // new working copy's, gives a new component instance instead of reusing the old one's
            // state.
            builder.SetKey(EditorDataItem?.PhotoAttachments);
            builder.CloseComponent();
        }

        builder.OpenElement(135, "div");
        builder.AddAttribute(136, "class", "row");
        builder.OpenElement(137, "div");
        builder.AddAttribute(138, "class", "col-12 col-md-6");
        builder.OpenElement(139, "div");
        builder.AddAttribute(140, "class", "mb-3");
        builder.OpenElement(141, "label");
        builder.AddContent(142, DataDictionary.IsActive);
        builder.CloseElement();
        builder.OpenElement(143, "div");
        builder.AddAttribute(144, "class", "form-control");
        builder.OpenComponent<AvInputCheckToggle>(145);
        builder.AddAttribute(146, "Value", EditorDataItem.IsActive);
        builder.AddAttribute(147, "ValueChanged", EventCallback.Factory.Create<bool>(this, value =>
        {
            EditorDataItem.IsActive = value;
        }));
        builder.CloseComponent();
        builder.CloseElement();
        RenderValidation(builder, 148, () => EditorDataItem.IsActive);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(149, "div");
        builder.AddAttribute(150, "class", "box-command");
        builder.OpenComponent<AvSaveButton>(151);
        builder.AddAttribute(152, "SaveMode", FormMode);
        builder.CloseComponent();
        builder.OpenComponent<AvCancelButton>(153);
        // Cancel leaves the form through ChangeMode(None), which discards the working copy and
        // notifies the parent.
        builder.AddAttribute(154, "OnClick", EventCallback.Factory.Create<EventArgs>(this, () => ChangeMode(FormEditorModeEnum.None)));
        builder.CloseComponent();
        builder.CloseElement();

        builder.CloseElement();
    }

    /// <summary>
    /// Shared read-only field: a labelled div inside a half-width column. The region gives the
    /// helper its own sequence space, so its fixed numbers 0 to 9 do not clash between calls.
    /// </summary>
    private static void RenderReadOnlyField(RenderTreeBuilder builder, int sequence, string labelFor, string labelText, object value)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "col-12 col-sm-6");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "mb-3");
        builder.OpenElement(4, "label");
        builder.AddAttribute(5, "for", labelFor);
        builder.AddContent(6, labelText);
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
    /// Draws the validation message for the field named by the expression, wrapped in a region so
    /// the fixed inner numbers can be reused by every field.
    /// </summary>
    private static void RenderValidation<TValue>(RenderTreeBuilder builder, int sequence, Expression<Func<TValue>> field)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "form-control-validation");
        builder.OpenComponent<ValidationMessage<TValue>>(2);
        builder.AddAttribute(3, "For", field);
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseRegion();
    }
    #endregion
}
