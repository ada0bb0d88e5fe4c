/*
 * Code-behind for a Blazor role form: the parent passes in DataItem and the current mode and gets
 * change, delete, submit and cancel callbacks. Both mode-change entry points go through
 * ChangeFormMode, which sets FormMode, chooses EditorDataItem and then raises OnModeChanged.
 * Submitting sends DataItem to the parent through OnValidSubmit.
 */
using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.UI.Common.EnumDefintion;
using ObraZo.Orca.ViewModels.Auth;
using ObraZo.Orca.ViewModels.Base;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.JSInterop;

namespace ObraZo.Orca.Client.Component.Auth.Role;

public partial class RoleForm1 : ComponentBase
{
    #region Injections

    [Inject] private IJSRuntime JSRuntime { get; set; }

    [Inject] private IToastService ToastService { get; set; }

    #endregion

    #region Parameters

    [Parameter] public string IndexNavigateUrl { set; get; } = "";
    [Parameter] public FormEditorModeEnum FormMode { get; set; }

    [Parameter] public OrcaRoleViewModel DataItem { get; set; } = null;
    [Parameter] public OrcaRoleViewModel EditorDataItem { set; get; }
    [Parameter] public EventCallback<FormEditorModeEnum> OnModeChanged { get; set; }

    [Parameter] public EventCallback<Guid> OnItemDeleting { get; set; }
    
    [Parameter] public EventCallback<OrcaRoleViewModel> DataItemChanged { get; set; }

    [Parameter] public EventCallback<OrcaRoleViewModel> OnValidSubmit { get; set; }

    [Parameter] public EventCallback OnCancel { get; set; }

    #endregion

    #region LifecycleMethods

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // firstRender is not checked, so the "initRequired" script runs after every render and
        // must cope with repeated calls.
        await JSRuntime.InvokeVoidAsync("initRequired");
    }

    #endregion

    #region CustomMethods

    protected async Task ResetDataItem()
    {
        DataItem = null;
        // Sending null through DataItemChanged lets a parent bound to DataItem see the cleared
        // value too.
        await DataItemChanged.InvokeAsync(DataItem);
    }

    protected async Task DeleteData(Guid selectedId)
    {
        // The id comes in as an argument, so clearing DataItem first does not lose which role is
        // being deleted.
        DataItem = null;
        await OnItemDeleting.InvokeAsync(selectedId);
    }

    protected async Task HandleValidSubmit()
    {
        // The parent receives DataItem, so in Insert mode the empty role that ChangeFormMode
        // placed in EditorDataItem is replaced here.
        EditorDataItem = DataItem;
        await OnValidSubmit.InvokeAsync(EditorDataItem);
    }

    protected async Task HandleChangeMode(FormEditorModeEnum newMode)
    {
        await ChangeFormMode(newMode);
    }

    // عمومی است تا در جاهای دیگر هم قابل استفاده باشد
    public async Task ChangeMode(FormEditorModeEnum newMode)
    {
        await ChangeFormMode(newMode);
    }

    /// <summary>
    /// Sets the mode, then picks the editor item, then notifies the parent. None clears the editor
    /// item, insert starts from a new empty role, and edit reuses DataItem.
    /// </summary>
    private async Task ChangeFormMode(FormEditorModeEnum newMode)
    {
        FormMode = newMode;

        // Any mode value other than these three leaves EditorDataItem as it was.
        switch (newMode)
        {
            case FormEditorModeEnum.None:
                EditorDataItem = null;
                break;
            case FormEditorModeEnum.Insert:
                EditorDataItem = new OrcaRoleViewModel();
                break;
            case FormEditorModeEnum.Edit:
                EditorDataItem = DataItem;
                break;
        }

        // Raised last, so the parent's handler already sees the new FormMode and EditorDataItem.
        await OnModeChanged.InvokeAsync(newMode);
    }


    #endregion
}
