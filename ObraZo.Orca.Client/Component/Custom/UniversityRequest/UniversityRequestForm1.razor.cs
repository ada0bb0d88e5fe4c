/*
 * Code-behind for a Blazor form that shows, creates or edits a university request and hands each
 * user action to its parent through event callbacks. Changing mode sets FormMode and prepares a
 * working copy: none for view, a new empty model for insert, or a clone of DataItem for edit.
 * Insert and edit also get a fresh EditContext, and the parent is notified of the new mode.
 * Submitting validates that context and then either passes the working copy to the parent or shows
 * an error toast.
 */
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;
using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.Helpers.Enum.Custom;
using ObraZo.Orca.UI.Common;
using ObraZo.Orca.ViewModels.Custom.UniversityRequest;

using ObraZo.Orca.Assistant;
using ObraZo.Orca.Helpers.Enum;
using ObraZo.Orca.Translation;
using ObraZo.Orca.UI.Common.EnumDefintion;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using ObraZo.Orca.UI.Common.Skin;
using System;

namespace ObraZo.Orca.Client.Component.Custom.UniversityRequest;

public partial class UniversityRequestForm1
{
    [Inject] public IToastService ToastService { get; set; }
    /// <summary>
    /// The copy the form edits. It is null in view mode, and edit mode works on a clone instead of
    /// DataItem itself.
    /// </summary>
    private UniversityRequestViewModel EditorDataItem { get; set; }
    /// <summary>
    /// Only insert and edit mode create this, so HandleSubmit needs one of those modes to have been
    /// entered first.
    /// </summary>
    private EditContext editContext;

    [Parameter] public UniversityRequestViewModel DataItem { get; set; }
    [Parameter] public FormEditorModeEnum FormMode {set; get; }
    [Parameter] public EventCallback<FormEditorModeEnum> OnModeChanged { get; set; }
    [Parameter] public EventCallback<UniversityRequestViewModel> OnValidSubmit { get; set; }
    [Parameter] public EventCallback<Guid> OnItemDeleting { get; set; }
    [Parameter] public EventCallback OnConfirmUniversity { get; set; }
    [Parameter] public EventCallback<UniversityRequestViewModel> OnDataItemChanged { get; set; }
    [Parameter] public EventCallback OnRejectUniversity { get; set; }

    /// <summary>
    /// Public so a parent holding a reference to this component can switch its mode.
    /// </summary>
    public async Task ChangeMode(FormEditorModeEnum newMode)
    {
        await ChangeFormMode(newMode);
    }

    private async Task ChangeFormMode(FormEditorModeEnum newMode)
    {
        // Change form mode
        FormMode = newMode;

        // Detect required entities and fill formDataItem
        switch (newMode)
        {
            case FormEditorModeEnum.View:
                // Don't need to formDataItem in view mode
                EditorDataItem = null;
                break;
            case FormEditorModeEnum.Insert:
                EditorDataItem = new UniversityRequestViewModel()
                {
                };
                editContext = new EditContext(EditorDataItem);
                break;
            case FormEditorModeEnum.Edit:
                // DataItem must be set before switching to edit mode.
                EditorDataItem = DataItem.Clone();
                editContext = new EditContext(EditorDataItem);
                break;
        }
        // Notify parents
        await OnModeChanged.InvokeAsync(newMode);
    }

    protected async Task HandleSubmit()
    {
        // True model context state is valid
        if (editContext.Validate())
        {
            await OnValidSubmit.InvokeAsync(EditorDataItem);
        }
        else
        {
            // State is invalid
            ToastService.ShowError(SystemMessages.Message9004, "", null);
        }
    }

    protected async Task HandleChangeMode(FormEditorModeEnum newMode)
    {
        await ChangeFormMode(newMode);
    }

    protected async Task ResetDataItem()
    {
        DataItem = null;
        await OnDataItemChanged.InvokeAsync(DataItem);
    }

    protected async Task DeleteData(Guid selectedId)
    {
        // DataItem is cleared before the parent is told which id to delete.
        DataItem = null;
        await OnItemDeleting.InvokeAsync(selectedId);
    }

    protected async Task ShowConfirmationModal()
    {
        await OnConfirmUniversity.InvokeAsync();
    }

    protected async Task ShowRejectModal()
    {
        await OnRejectUniversity.InvokeAsync();
    }
}
