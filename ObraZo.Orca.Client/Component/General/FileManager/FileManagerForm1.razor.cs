/*
 * Code-behind for a Blazor form that shows, inserts or edits one file manager item. The parent
 * supplies the item and categories, then switches modes through ChangeMode or the form's own
 * controls. Insert and Edit set up a working copy and its EditContext, which HandleSubmit
 * validates before passing the copy to OnValidSubmit. The form must be in Insert or Edit mode
 * before submitting, because only those modes create editContext.
 */
using ObraZo.Orca.Assistant;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.Client.Services.General;
using ObraZo.Orca.Helpers.Enum.General;
using ObraZo.Orca.UI.Common.EnumDefintion;
using ObraZo.Orca.ViewModels.General.Attachment;
using ObraZo.Orca.ViewModels.General.Category;
using ObraZo.Orca.ViewModels.General.FileManager;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.JSInterop;

namespace ObraZo.Orca.Client.Component.General.FileManager;

public partial class FileManagerForm1
{
    [Inject] private IJSRuntime JSRuntime { get; set; } = null!;

    [Inject] private CategoryService CategoryService { get; set; } = null!;

    [Inject] private WebAppSetting WebAppSetting { get; set; } = null!;

    [Inject] private IToastService ToastService { get; set; } = null!;

    [Parameter] public FormEditorModeEnum FormMode { get; set; } = FormEditorModeEnum.View;

    [Parameter] public FileManagerViewModel? DataItem { get; set; }

    [Parameter] public EventCallback<FormEditorModeEnum> OnModeChanged { get; set; }

    [Parameter] public EventCallback<Guid> OnItemDeleting { get; set; }

    [Parameter] public EventCallback<FileManagerViewModel?> DataItemChanged { get; set; }
    [Parameter] public IList<CategoryViewModel> CategoryList { get; set; } = null!;

    [Parameter] public EventCallback<FileManagerViewModel> OnValidSubmit { get; set; }

    private EditContext editContext { get; set; } = null!;
    private FileManagerViewModel editorDataItem { get; set; } = null!;


    private AttachmentData fileAttachment { get; set; } = null!;


    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // This runs after every render, not only the first, so "initRequired" is invoked each time
        // the form redraws.
        await JSRuntime.InvokeVoidAsync("initRequired");
    }

    protected async Task ResetDataItem()
    {
        DataItem = null;
        // Raising DataItemChanged lets a two-way binding in the parent clear its own item too.
        await DataItemChanged.InvokeAsync(DataItem);
    }

    protected async Task DeleteData(Guid selectedId)
    {
        DataItem = null;
        await OnItemDeleting.InvokeAsync(selectedId);
    }

    protected async Task HandleSubmit()
    {
        // An attachment is copied only when one was picked and its status is not Unchanged.
        // Otherwise the working copy keeps whatever FileAttachment it already had.
        if (fileAttachment is not null && fileAttachment.Status != AttachmentStatusEnum.Unchanged)
        {
            editorDataItem.FileAttachment = fileAttachment;

        }

        // Validation runs on the EditContext bound to editorDataItem, which was created when the
        // mode changed.
        if (editContext.Validate())
        {
            await OnValidSubmit.InvokeAsync(editorDataItem);
        }
        else
        {
            ToastService.ShowError(Translation.SystemMessages.Message9004);
        }
    }

    protected async Task HandleChangeMode(FormEditorModeEnum newMode)
    {
        await ChangeFormMode(newMode);
    }

    /// <summary>
    /// Public so the parent can switch modes through a component reference, while HandleChangeMode
    /// serves the form's own markup.
    /// </summary>
    public async Task ChangeMode(FormEditorModeEnum newMode)
    {
        await ChangeFormMode(newMode);
    }

    private async Task ChangeFormMode(FormEditorModeEnum newMode)
    {
        FormMode = newMode;
        // A file picked for the previous item must not be saved onto the next one.
        fileAttachment = null!;
        switch (newMode)
        {
            case FormEditorModeEnum.View:
                // editContext is kept here. Because editorDataItem becomes null, the
                // StateHasChanged call below is skipped.
                editorDataItem = null!;
                break;
            case FormEditorModeEnum.Insert:
                editorDataItem = new FileManagerViewModel();
                editContext = new EditContext(editorDataItem);
                break;
            case FormEditorModeEnum.Edit:
                // Editing a clone leaves the parent's item unchanged until a valid submit.
                // DataItem must not be null in Edit mode.
                editorDataItem = DataItem!.Clone();
                editContext = new EditContext(editorDataItem);

                break;
        }

        // Called by the parent through a reference: the parent's re-render passes no changed
        // parameter, so the form redraws itself to open the editor. Leaving it waits for the
        // parent's render, which passes the saved item (the submitted one has no category yet).
        if (editorDataItem is not null)
            StateHasChanged();
        // The parent is notified only after the local editor state has been reset.
        await OnModeChanged.InvokeAsync(newMode);
    }
}
