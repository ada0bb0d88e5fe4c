using ObraZo.Orca.Assistant;
using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.Translation;
using ObraZo.Orca.UI.Common.EnumDefintion;
using ObraZo.Orca.ViewModels.Common.EmailMessage;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.JSInterop;

namespace ObraZo.Orca.Client.Component.Common.EmailLayout;

public partial class EmailLayoutForm1
{
    [Inject]
    private IJSRuntime JSRuntime { get; set; }

    [Inject]
    private IToastService ToastService { get; set; }

    #region services
    [Parameter]
    public EmailLayoutViewModel DataItem { get; set; }

    [Parameter]
    public FormEditorModeEnum FormMode { get; set; } = FormEditorModeEnum.View;
    [Parameter]
    public EventCallback<FormEditorModeEnum> OnModeChanged { get; set; }

    [Parameter]
    public EventCallback<Guid> OnItemDeleting { get; set; }

    [Parameter]
    public EventCallback<EmailLayoutViewModel> DataItemChanged { get; set; }

    [Parameter]
    public EventCallback<EmailLayoutViewModel> OnValidSubmit { get; set; }

    #endregion
    #region declatring


    #endregion

    #region properties

    private EmailLayoutViewModel EditorDataItem { get; set; }

    #endregion

    #region events

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // Runs after every render, not only the first, so fields added when the mode switches are
        // also set up.
        await JSRuntime.InvokeVoidAsync("initRequired");
    }

    #endregion

    #region methods

    #region data

    protected async Task ResetDataItem()
    {
        // Clearing DataItem hides the form, since the markup renders only while DataItem or
        // EditorDataItem is non-null.
        DataItem = null;
        await DataItemChanged.InvokeAsync(DataItem);
    }

    protected async Task DeleteData(Guid selectedId)
    {
        DataItem = null;
        await OnItemDeleting.InvokeAsync(selectedId);
    }

    private async Task HandleValidSubmit()
    {
        // Awaited, so the parent's handler has finished when this method completes.
        await OnValidSubmit.InvokeAsync(EditorDataItem);
    }

    #endregion

    #region modes

    protected async Task HandleChangeMode(FormEditorModeEnum newMode)
    {
        await ChangeFormMode(newMode);
    }

    public async Task ChangeMode(FormEditorModeEnum newMode)
    {
        await ChangeFormMode(newMode);
    }

    /// <summary>
    /// FormMode and EditorDataItem are set before OnModeChanged fires, so the parent sees the new
    /// mode with the editor copy already prepared.
    /// </summary>
    private async Task ChangeFormMode(FormEditorModeEnum newMode)
    {
        FormMode = newMode;

        switch (newMode)
        {
            case FormEditorModeEnum.View:
                EditorDataItem = null;
                break;
            case FormEditorModeEnum.Insert:
                EditorDataItem = new EmailLayoutViewModel();
                break;
            case FormEditorModeEnum.Edit:
                // Editing works on a clone, so DataItem stays unchanged until the parent handles
                // OnValidSubmit; cancelling back to View discards the edits. DataItem must not
                // be null here.
                EditorDataItem = DataItem.Clone();
                break;
            default:
                break;
        }

        // Called by the parent through a reference: the parent's re-render passes no changed
        // parameter, so the form redraws itself for the new mode.
        StateHasChanged();
        await OnModeChanged.InvokeAsync(newMode);
    }

    #endregion

    #region select additional data



    #endregion

    #endregion
}
