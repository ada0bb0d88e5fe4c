/*
 * Edits one ContentViewModel as a Blazor form and reports results to its parent through callbacks.
 * ChangeFormMode must run before a submit, because it creates the working copy and the EditContext
 * that HandleSubmit validates. HandleSubmit copies only the attachments that changed onto the
 * working copy, validates it, sets its part types and raises OnValidSubmit. ResetDataItem and
 * DeleteData clear DataItem and hand control back to the parent. Categories load once, during
 * initialization.
 */
using ObraZo.Orca.Assistant;
using ObraZo.Orca.Client.Component.Core.Attachment;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.Client.Services.General;
using ObraZo.Orca.Helpers.Enum;
using ObraZo.Orca.Helpers.Enum.General;
using ObraZo.Orca.UI.Common.EnumDefintion;
using ObraZo.Orca.ViewModels.General.Attachment;
using ObraZo.Orca.ViewModels.General.Category;
using ObraZo.Orca.ViewModels.General.Content;
using ObraZo.Orca.Translation;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.JSInterop;

namespace ObraZo.Orca.Client.Component.General.Content;

public partial class ContentForm1 : ComponentBase
{
    #region Injectes

    [Inject]
    private IJSRuntime JSRuntime { get; set; }

    [Inject] private CategoryService CategoryService { get; set; }

    [Inject] private WebAppSetting WebAppSetting { get; set; }
    [Inject] public LanguageService LanguageService { get; set; }

    [Inject] private IToastService ToastService { get; set; }
    #endregion

    #region Parameters

    [Parameter] public ContentViewModel DataItem { get; set; }

    [Parameter] public FormEditorModeEnum FormMode { get; set; }

    [Parameter] public ContentPartTypeEnum PartType { get; set; }

    [Parameter] public EventCallback<FormEditorModeEnum> OnModeChanged { get; set; }

    [Parameter] public EventCallback<Guid> OnItemDeleting { get; set; }
    [Parameter] public EventCallback<ContentViewModel> DataItemChanged { get; set; }
    [Parameter] public EventCallback<ContentViewModel> OnValidSubmit { get; set; }
    #endregion




    #region Fields

    private EditContext editContext;
    /// <summary>
    /// Set only in ChangeFormMode: null for None, a new model for Insert, and DataItem.Clone() for
    /// Edit.
    /// </summary>
    private ContentViewModel EditorDataItem;

    /// <summary>
    /// Attachment state for the current edit; a null field sends nothing. All four fields are
    /// cleared on every mode change and after a valid submit.
    /// </summary>
    private IList<AttachmentData> photoAttachments { get; set; }
    private IList<AttachmentData> fileAttachments { get; set; }
    private AttachmentData coverAttachment { get; set; }
    private AttachmentData mediaAttachment { get; set; }

    private IList<CategoryViewModel> categoryList;


    #endregion

    #region Events

    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();
        // PartType is mapped to a category part type and read only here, so a later PartType
        // change does not reload the list.
        categoryList =
            await CategoryService.GetRootCategoriesAsync(EnumConverter.ContentPartTypeToCategoryPartType(PartType));
    }



    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // firstRender is not checked, so this call runs after every render.
        await JSRuntime.InvokeVoidAsync("initRequired");
    }

    #endregion

    #region Data Commands

    protected async Task ResetDataItem()
    {
        DataItem = null;
        // Passing the cleared value through DataItemChanged lets a two-way bound parent see the
        // reset.
        await DataItemChanged.InvokeAsync(DataItem);
    }
    protected async Task DeleteData(Guid selectedId)
    {
        DataItem = null;
        // Only the id goes to the parent, because DataItem is already cleared here.
        await OnItemDeleting.InvokeAsync(selectedId);
    }
    #endregion

    #region Editor Commands
    private async Task HandleSubmit()
    {
        if (photoAttachments != null)
        {
            // Only items whose status is not Unchanged are sent. For example, with three photos
            // and one Unchanged, two go out; if all are Unchanged, the property stays null rather
            // than becoming an empty list.
            var changedAttachments = new List<AttachmentData>();

            foreach (var item in photoAttachments)
            {
                if (item.Status != AttachmentStatusEnum.Unchanged) changedAttachments.Add(item);
            }

            EditorDataItem.PhotoAttachments = null;
            if (changedAttachments.Count > 0) EditorDataItem.PhotoAttachments = new List<AttachmentData>();
            foreach (var item in changedAttachments)
            {
                EditorDataItem.PhotoAttachments.Add(item);
            }

        }


        if (fileAttachments != null)
        {
            var changedAttachments = new List<AttachmentData>();

            foreach (var item in fileAttachments)
            {
                if (item.Status != AttachmentStatusEnum.Unchanged) changedAttachments.Add(item);
            }

            EditorDataItem.FileAttachments = null;
            if (changedAttachments.Count > 0) EditorDataItem.FileAttachments = new List<AttachmentData>();
            foreach (var item in changedAttachments)
            {
                EditorDataItem.FileAttachments.Add(item);
            }
        }



        // When the cover is unchanged, EditorDataItem keeps whatever cover it already had.
        if (coverAttachment != null && coverAttachment.Status != AttachmentStatusEnum.Unchanged)
        {
            EditorDataItem.CoverAttachment = coverAttachment;
        }

        if (mediaAttachment != null && mediaAttachment.Status != AttachmentStatusEnum.Unchanged)
        {
            EditorDataItem.MediaAttachment = mediaAttachment;
        }


        // Attachments are applied before validation, so a failed validation leaves them on
        // EditorDataItem and in the fields for the next try.
        if (editContext.Validate())
        {
            // Part types are set only after validation passes, just before the model goes to the
            // parent.
            EditorDataItem.PartType = PartType;
            EditorDataItem.AttachmentPartType = EnumConverter.ContentPartTypeToAttachmentPartType(PartType);

            await OnValidSubmit.InvokeAsync(EditorDataItem);

            // These fields are cleared only after the parent's handler has finished.
            photoAttachments = null;
            fileAttachments = null;
            coverAttachment = null;
            mediaAttachment = null;

        }
        else
        {
            // The form keeps its state after the error toast, so the user can correct the fields
            // and submit again.
            ToastService.ShowError(SystemMessages.Message9004);
        }

    }

    /// <summary>
    /// Used from this component, while the public ChangeMode lets a parent holding a reference
    /// switch modes; both share one path.
    /// </summary>
    protected async Task HandleChangeMode(FormEditorModeEnum newMode)
    {
        await ChangeFormMode(newMode);
    }

    public async Task ChangeMode(FormEditorModeEnum newMode)
    {
        await ChangeFormMode(newMode);
    }



    private async Task ChangeFormMode(FormEditorModeEnum newMode)
    {
        FormMode = newMode;
        photoAttachments = null;
        fileAttachments = null;
        coverAttachment = null;
        mediaAttachment = null;
        // None keeps the previous editContext. Edit needs DataItem to be set, because it clones
        // it.
        switch (newMode)
        {
            case FormEditorModeEnum.None:
                EditorDataItem = null;
                break;
            case FormEditorModeEnum.Insert:
                EditorDataItem = new ContentViewModel();
                editContext = new EditContext(EditorDataItem);
                break;
            case FormEditorModeEnum.Edit:
                EditorDataItem = DataItem.Clone();
                editContext = new EditContext(EditorDataItem);
                break;
        }

        // Called by the parent through a reference: the parent's re-render passes no changed
        // parameter, so the form redraws itself for the new mode.
        StateHasChanged();
        // The parent is notified after the form has queued its own redraw.
        await OnModeChanged.InvokeAsync(newMode);
    }
    #endregion
}
