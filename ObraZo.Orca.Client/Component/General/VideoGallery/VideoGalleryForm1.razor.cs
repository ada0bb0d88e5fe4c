/*
 * Runs a video gallery editor that switches between view, insert and edit modes. It works on a
 * separate working item, so the bound item stays untouched until a valid submit. Every mode change
 * goes through ChangeFormMode, which rebuilds the working item and its EditContext and drops any
 * picked files. The video upload and the web link exclude each other through two flags. On submit,
 * picked files are copied onto the working item, the EditContext validates it, and both flags are
 * reset.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ObraZo.Orca.Assistant;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.Client.Services.General;
using ObraZo.Orca.Helpers.Enum.General;
using ObraZo.Orca.Translation;
using ObraZo.Orca.UI.Common.EnumDefintion;
using ObraZo.Orca.ViewModels.General.Attachment;
using ObraZo.Orca.ViewModels.General.VideoGallery;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using ObraZo.Orca.ViewModels.General.Category;

namespace ObraZo.Orca.Client.Component.General.VideoGallery;

public partial class VideoGalleryForm1 : ComponentBase
{

    #region Fields

    /// <summary>
    /// Rebuilt for each new working item in Insert and Edit modes; HandleSubmit validates through
    /// it.
    /// </summary>
    EditContext? editContext;

    /// <summary>
    /// Both flags start true, so an item with neither a link nor a file offers both inputs.
    /// </summary>
    private bool isAttachmentEnabled = true;
    private bool isWeblinkEnabled = true;

    #endregion


    #region Injected Services

    [Inject] private CategoryService CategoryService { get; set; }
    [Inject]
    private WebAppSetting WebAppSetting { get; set; }
    [Inject] private IToastService ToastService { get; set; } = default!;

    #endregion
    #region Properties
    [Parameter]
    public FormEditorModeEnum FormMode { get; set; } = FormEditorModeEnum.View;


    [Parameter]
    public VideoGalleryViewModel DataItem { get; set; }

    [Parameter]
    public EventCallback<FormEditorModeEnum> OnModeChanged { get; set; }

    [Parameter]
    public EventCallback<Guid> OnItemDeleting { get; set; }

    [Parameter]
    public EventCallback<VideoGalleryViewModel> DataItemChanged { get; set; }

    [Parameter]
    public EventCallback<VideoGalleryViewModel> OnValidSubmit { get; set; }


    /// <summary>
    /// A fresh instance in Insert, a clone of DataItem in Edit, and null in View.
    /// </summary>
    private VideoGalleryViewModel EditorDataItem { get; set; }

    private IList<CategoryViewModel> categoryList { get; set; }

    /// <summary>
    /// Null means nothing was picked, so HandleSubmit leaves the item's existing attachment as it
    /// is.
    /// </summary>
    private AttachmentData videoAttachment;
    private AttachmentData coverAttachment;

    #endregion

    #region Events

    protected override async Task OnInitializedAsync()
    {
        categoryList = await CategoryService.GetRootCategoriesAsync(CategoryPartTypeEnum.News);
        if (DataItem?.FileAttachment != null)
        {
            // Seeds the picked video from the incoming item, so an existing file with data
            // disables the web link from the start.
            HandleAttachmentValidation(DataItem.FileAttachment);
        }
    }

    protected async Task ResetDataItem()
    {
        DataItem = null;
        // Pushes the cleared item to the parent through the two-way binding callback.
        await DataItemChanged.InvokeAsync(DataItem);
    }

    protected async Task DeleteData(Guid selectedId)
    {
        DataItem = null;
        await OnItemDeleting.InvokeAsync(selectedId);
    }

    #endregion

    #region Methods


    protected async Task HandleSubmit()
    {

        #region Validate Attachment
        if (isAttachmentEnabled)
        {
            if (videoAttachment != null)
            {
                // Cleared first so that a file marked Deleted removes the attachment while any
                // other status replaces it; the whole step is skipped while a web link has
                // disabled uploads.
                EditorDataItem.FileAttachment = null;
                if (videoAttachment.Status != AttachmentStatusEnum.Deleted)
                {
                    EditorDataItem.FileAttachment = videoAttachment;
                }
            }
        }
        if (coverAttachment != null)
        {
            EditorDataItem.CoverAttachment = null;
            if (coverAttachment.Status != AttachmentStatusEnum.Deleted)
            {
                EditorDataItem.CoverAttachment = coverAttachment;
            }
        }

        #endregion

        // The flags are reset on both outcomes so the inputs are usable again after a failed
        // submit.
        if (editContext.Validate())
        {
            SetUploaderStatus();
            await OnValidSubmit.InvokeAsync(EditorDataItem);
        }
        else
        {
            SetUploaderStatus();
            ToastService.ShowError(SystemMessages.Message9004);
        }

    }

    protected void HandleAttachmentValidation(AttachmentData attachmentData)
    {
        videoAttachment = attachmentData;
        // A null attachment or one whose Data is "" keeps the link enabled; any non-empty Data
        // disables it.
        isWeblinkEnabled = videoAttachment == null ||
                           string.IsNullOrEmpty(attachmentData.Data);
    }
    protected void HandleWebLinkChanged(string value)
    {
        EditorDataItem.WebLink = value;
        // Typing "x" disables uploads; clearing the link back to "" enables them again.
        isAttachmentEnabled = string.IsNullOrEmpty(value);
    }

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
        // Files picked for the previous item must not be saved onto the next one.
        videoAttachment = null;
        coverAttachment = null;
        switch (newMode)
        {
            case FormEditorModeEnum.View:
                EditorDataItem = null;
                break;
            case FormEditorModeEnum.Insert:
                EditorDataItem = new();
                editContext = new EditContext(EditorDataItem);
                // Only Insert resets the flags; Edit keeps the ones set from the existing item.
                SetUploaderStatus();
                break;
            case FormEditorModeEnum.Edit:
                // Cloned so that edits reach DataItem only through OnValidSubmit.
                EditorDataItem = DataItem.Clone();
                editContext = new EditContext(EditorDataItem);
                break;

        }
        // Called by the parent through a reference: the parent's re-render passes no changed
        // parameter, so the form redraws itself for the new mode.
        StateHasChanged();
        await OnModeChanged.InvokeAsync(newMode);
    }
    private void SetUploaderStatus()
    {
        isAttachmentEnabled = true;
        isWeblinkEnabled = true;
    }


    #endregion
}
