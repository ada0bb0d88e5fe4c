/*
 * Edits a document on a copy of DataItem, so the parent's item changes only when it takes the copy
 * from OnValidSubmit. ChangeMode must run first: it sets the mode, drops any pending file, and for
 * Insert or Edit builds the copy and the EditContext that HandleSubmit validates. HandleSubmit
 * merges a changed file into the copy, then either passes the copy up or shows an error toast.
 */
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.Helpers.Enum.Custom;
using ObraZo.Orca.Helpers.Enum.General;
using ObraZo.Orca.Translation;
using ObraZo.Orca.UI.Common.EnumDefintion;
using ObraZo.Orca.ViewModels.Custom.DocumentManager;
using ObraZo.Orca.ViewModels.General.Attachment;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;

namespace ObraZo.Orca.Client.Component.Custom.DocumentManager;

/// <summary>
/// Shows a document (mode None) or edits it (Insert, Edit); a new document takes the type the page
/// has selected.
/// </summary>
public partial class DocumentManagerForm1
{
    [Inject] private WebAppSetting WebAppSetting { get; set; } = null!;

    [Inject] private IToastService ToastService { get; set; } = null!;

    [Parameter] public FormEditorModeEnum FormMode { get; set; }

    [Parameter] public DocumentManagerViewModel? DataItem { get; set; }

    [Parameter] public DocumentManagerEnum SelectedDocumentManager { get; set; }

    [Parameter] public EventCallback<FormEditorModeEnum> OnModeChanged { get; set; }

    [Parameter] public EventCallback<Guid> OnItemDeleting { get; set; }

    [Parameter] public EventCallback<DocumentManagerViewModel?> DataItemChanged { get; set; }

    [Parameter] public EventCallback<DocumentManagerViewModel> OnValidSubmit { get; set; }

    private EditContext editContext = null!;
    private DocumentManagerViewModel editorDataItem = null!;
    private AttachmentData? fileAttachment;

    protected async Task ResetDataItem()
    {
        DataItem = null;
        // The DataItem plus DataItemChanged pair follows Blazor's two-way binding convention, so
        // the parent's bound value is cleared too.
        await DataItemChanged.InvokeAsync(DataItem);
    }

    protected async Task DeleteData(Guid selectedId)
    {
        DataItem = null;
        await OnItemDeleting.InvokeAsync(selectedId);
    }

    protected async Task HandleSubmit()
    {
        // The input reports every change; an untouched file stays as the edited copy holds it.
        if (fileAttachment is not null && fileAttachment.Status != AttachmentStatusEnum.Unchanged)
        {
            // A file marked Deleted removes the attachment; any other changed status replaces it
            // with the new one.
            editorDataItem.FileAttachment = fileAttachment.Status == AttachmentStatusEnum.Deleted ? null : fileAttachment;
        }

        if (editContext.Validate())
        {
            await OnValidSubmit.InvokeAsync(editorDataItem);
        }
        else
        {
            ToastService.ShowError(SystemMessages.Message9004);
        }
    }

    public async Task ChangeMode(FormEditorModeEnum newMode)
    {
        FormMode = newMode;
        // Cleared on every mode change so a file picked during an earlier edit is not saved with
        // the next one.
        fileAttachment = null;
        switch (newMode)
        {
            case FormEditorModeEnum.None:
                // In None mode only the copy is dropped; the previous EditContext is left as it
                // was.
                editorDataItem = null!;
                break;
            case FormEditorModeEnum.Insert:
                editorDataItem = new DocumentManagerViewModel { PartType = SelectedDocumentManager };
                editContext = new EditContext(editorDataItem);
                break;
            case FormEditorModeEnum.Edit:
                // Edit needs a non-null DataItem; cloning it lets a cancelled edit leave the
                // parent's item unchanged.
                editorDataItem = DataItem!.Clone();
                editContext = new EditContext(editorDataItem);
                break;
        }

        // Called by the parent through a reference: the parent's re-render passes no changed
        // parameter, so the form redraws itself for the new mode.
        StateHasChanged();
        await OnModeChanged.InvokeAsync(newMode);
    }
}
