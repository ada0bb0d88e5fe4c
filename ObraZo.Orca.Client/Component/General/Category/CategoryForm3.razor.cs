/*
 * A Blazor form that shows one category in view, insert or edit mode and hands saves, deletions
 * and mode changes back to its parent through callbacks. ChangeFormMode is the core: it builds
 * EditorDataItem as a working copy (new in Insert, a clone of DataItem in Edit, null in View),
 * loads languages and root categories, then raises OnModeChanged. HandlePartTypeChanged reloads
 * root categories and reports the new part type upward. On submit, only photos whose status is not
 * Unchanged are kept, the parent is replaced with the user's office loaded at initialisation, and
 * the item goes to OnValidSubmit.
 */
using ObraZo.Orca.Assistant;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.Client.Services.General;
using ObraZo.Orca.Helpers.Enum.General;
using ObraZo.Orca.Translation;
using ObraZo.Orca.UI.Common.EnumDefintion;
using ObraZo.Orca.ViewModels.General.Attachment;
using ObraZo.Orca.ViewModels.General.Category;
using ObraZo.Orca.ViewModels.General.Language;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using System.Runtime.CompilerServices;

namespace ObraZo.Orca.Client.Component.General.Category;
public partial class CategoryForm3
{
    [Inject] private IJSRuntime JSRuntime { get; set; }
    [Inject] private CategoryService CategoryService { get; set; }
    [Inject] private LanguageService LanguageService { get; set; }
    [Inject] private WebAppSetting WebAppSetting { get; set; }
    [Inject] private IToastService ToastService { get; set; }

    [Parameter] public FormEditorModeEnum FormMode { get; set; } = FormEditorModeEnum.View;
    [Parameter] public CategoryViewModel DataItem { get; set; }
    [Parameter] public EventCallback<FormEditorModeEnum> OnModeChanged { get; set; }
    [Parameter] public EventCallback<Guid> OnItemDeleting { get; set; }
    [Parameter] public EventCallback<CategoryViewModel> DataItemChanged { get; set; }
    [Parameter] public IList<CategoryViewModel> CategoryList { get; set; }
    [Parameter] public CategoryPartTypeEnum PartType { get; set; }
    [Parameter] public EventCallback<CategoryPartTypeEnum> PartTypeChanged { get; set; }
    [Parameter] public Guid ParentId { get; set; }
    [Parameter] public EventCallback<Guid> ParentIdChanged { get; set; }
    [Parameter] public EventCallback<CategoryViewModel> OnValidSubmit { get; set; }
    [Parameter] public bool IsUnit { get; set; }
    [Parameter] public bool IsMajor { get; set; }


    /// <summary>
    /// Guid.Empty means no parent is chosen; it is seeded from DataItem at start, cleared on a part
    /// type change during Insert, and set by ParentCategoryChanged.
    /// </summary>
    Guid selectedParentId = Guid.Empty;
    IList<LanguageViewModel> LanguageList;
    CategoryPartTypeEnum selectedPartType;
    IList<CategoryViewModel> RootCategories;
    IList<CategoryViewModel> CategoryChilds;
    /// <summary>
    /// Null in View mode, so every member that writes to it requires Insert or Edit mode first.
    /// </summary>
    CategoryViewModel EditorDataItem { get; set; }
    /// <summary>
    /// Replaced during initialisation; its Id becomes the ParentID of every submitted item.
    /// </summary>
    CategoryViewModel office = new CategoryViewModel();
    IList<AttachmentData> photoAttachments { get; set; }



    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();

        if (DataItem != null)
        {
            selectedPartType = DataItem.PartType;

            if (DataItem.ParentID.HasValue)
            {
                selectedParentId = DataItem.ParentID.Value;
            }
        }
        // Loaded after the DataItem fields are read; HandleValidSubmit depends on this value.
        office = await CategoryService.GetMyOfficeAsync();
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // firstRender is not checked, so the script function runs after every render, including
        // renders caused by a mode change.
        await JSRuntime.InvokeVoidAsync("initRequired");
    }

    public async Task ChangeMode(FormEditorModeEnum newMode)
    {
        await ChangeFormMode(newMode);
        // A page calling this may pass the same parameters again, which renders nothing by itself.
        StateHasChanged();
    }

    protected async Task ResetDataItem()
    {
        // The null is passed through the two-way binding callback so the parent's copy is cleared
        // too.
        DataItem = null;
        await DataItemChanged.InvokeAsync(DataItem);
    }
    protected async Task DeleteData(Guid selectedId)
    {
        DataItem = null;
        await OnItemDeleting.InvokeAsync(selectedId);
    }



    protected void LanguageDataBound()
    {
        // Throws if EditorDataItem is null, so it is only usable while editing or inserting.
        EditorDataItem.LanguageId = WebAppSetting.GeneralSettings.DefaultLanguageId;
    }
    protected async Task HandleValidSubmit()
    {
        // Example: with three photos, one of them Unchanged, two are sent; if all are Unchanged,
        // PhotoAttachments ends up null rather than an empty list. If photoAttachments is null,
        // the item's own list is left as it is.
        if (photoAttachments != null)
        {
            IList<AttachmentData> submitList = new List<AttachmentData>();
            foreach (var photo in photoAttachments)
            {
                if (photo.Status != AttachmentStatusEnum.Unchanged)
                {
                    submitList.Add(photo);
                }
            }

            EditorDataItem.PhotoAttachments = null;
            if (submitList.Count > 0)
                EditorDataItem.PhotoAttachments = new List<AttachmentData>();
            foreach (AttachmentData item in submitList)
            {
                EditorDataItem.PhotoAttachments.Add(item);
            }
        }

        // Always the office id, whatever selectedParentId holds.
        EditorDataItem.ParentID = office.Id;
        EditorDataItem.PartType = selectedPartType;
        //send data to save
        await OnValidSubmit.InvokeAsync(EditorDataItem);
        photoAttachments = null;
    }

    protected async Task HandleChangeMode(FormEditorModeEnum newMode)
    {
        await ChangeFormMode(newMode);
    }

    protected async Task HandlePartTypeChanged(CategoryPartTypeEnum e)
    {
        selectedPartType = e;
        // EditorDataItem must already exist; ChangeFormMode calls this only after assigning it.
        EditorDataItem.PartType = selectedPartType;

        RootCategories = await CategoryService.GetRootCategoriesAsync(selectedPartType);
        // Insert drops the chosen parent because it may belong to the previous part type, while
        // Edit keeps it.
        if (FormMode == FormEditorModeEnum.Insert)
        {
            selectedParentId = Guid.Empty;
        }

        await PartTypeChanged.InvokeAsync(selectedPartType);
    }

    protected void ParentCategoryChanged(Guid e)
    {
        selectedParentId = e;
    }

    async Task ChangeFormMode(FormEditorModeEnum newMode)
    {
        FormMode = newMode;

        switch (newMode)
        {
            case FormEditorModeEnum.View:
                // Requires EditorDataItem from an earlier Insert or Edit whose ParentID has a
                // value, otherwise the cast or the access throws.
                selectedParentId = (Guid)EditorDataItem.ParentID;
                EditorDataItem = null;
                break;
            case FormEditorModeEnum.Insert:
                EditorDataItem = new CategoryViewModel();
                // The HandlePartTypeChanged call below then sets both values to OfficeUnit.
                EditorDataItem.PartType = selectedPartType = PartType;
                if (ParentId != Guid.Empty)
                    EditorDataItem.ParentID = ParentId;
                LanguageList = await LanguageService.GetAsync();
                await HandlePartTypeChanged(CategoryPartTypeEnum.OfficeUnit);
                break;
            case FormEditorModeEnum.Edit:
                // A clone, so DataItem stays unchanged until the parent saves the submitted copy.
                // ParentID is copied back after root categories load.
                EditorDataItem = DataItem.Clone();
                await HandlePartTypeChanged(EditorDataItem.PartType);
                EditorDataItem.ParentID = DataItem.ParentID;
                break;
        }
        // Shared setup for Edit and Insert that runs after the mode-specific branch.
        switch (newMode)
        {
            case FormEditorModeEnum.Edit:
            case FormEditorModeEnum.Insert:
                LanguageList = await LanguageService.GetAsync();

                // In Insert, a DataItem that is still set overrides the ParentId parameter applied
                // earlier.
                if (DataItem != null)
                {
                    EditorDataItem.ParentID = DataItem.ParentID;
                    EditorDataItem.Parent = DataItem.Parent;
                }
                // A null parent becomes Guid.Empty, the same "no parent" value used by
                // selectedParentId.
                if (EditorDataItem.ParentID == null)
                    EditorDataItem.ParentID = Guid.Empty;

                // Only new items are tagged as category attachments.
                if (FormMode == FormEditorModeEnum.Insert)
                    EditorDataItem.AttachmentPartType = AttachmentPartTypeEnum.Category;
                break;
        }

        // Called by the parent through a reference: the parent's re-render passes no changed
        // parameter, so the form redraws itself for the new mode.
        StateHasChanged();
        // Raised after the redraw so the parent sees the form already in its new mode.
        await OnModeChanged.InvokeAsync(newMode);
    }
}
