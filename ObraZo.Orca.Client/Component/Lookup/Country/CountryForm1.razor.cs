/*
 * Drives an editor form for one country record that switches among view, insert and edit modes.
 * ChangeFormMode handles mode changes, whether they come from the form's own controls or from a
 * parent holding a reference. For insert and edit it builds a fresh EditContext over a separate
 * editor item, and HandleSubmit validates that item before passing it to the parent. Delete and
 * reset clear DataItem and report through callbacks, and after every render JavaScript is asked to
 * run initRequired.
 */
#region Using

using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Services.General;
using ObraZo.Orca.Client.Services.Lookup;
using ObraZo.Orca.Translation;
using ObraZo.Orca.UI.Common.EnumDefintion;
using ObraZo.Orca.UI.Components.Button;
using ObraZo.Orca.UI.Components.Container;
using ObraZo.Orca.UI.Components.Input;
using ObraZo.Orca.ViewModels.Lookup.Country;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.JSInterop;
using ObraZo.Orca.Client.Infrastructure.Toast;

#endregion

namespace ObraZo.Orca.Client.Component.Lookup.Country;
public partial class CountryForm1 : ComponentBase
{
    [Inject] private IJSRuntime JSRuntime { get; set; }
    [Inject] private WebAppSetting WebAppSetting { get; set; }
    [Inject] public LanguageService LanguageService { get; set; }
    [Inject] public CountryService CountryService { get; set; }
    [Inject] private IToastService ToastService { get; set; }


    [Parameter] public CountryViewModel DataItem { get; set; }
    [Parameter] public FormEditorModeEnum FormMode { get; set; } = FormEditorModeEnum.View;
    [Parameter] public EventCallback<FormEditorModeEnum> OnModeChanged { get; set; }
    [Parameter] public EventCallback<Guid> OnItemDeleting { get; set; }
    [Parameter] public EventCallback<CountryViewModel> DataItemChanged { get; set; }
    [Parameter] public EventCallback<CountryViewModel> OnValidSubmit { get; set; }

    /// <summary>
    /// HandleSubmit validates through this, so Insert or Edit mode must have been entered first to
    /// create it.
    /// </summary>
    private EditContext editContext;
    /// <summary>
    /// Working copy bound to the editor: null in View, a new model in Insert, a clone of DataItem
    /// in Edit.
    /// </summary>
    private CountryViewModel? EditorDataItem;



    protected async Task ResetDataItem()
    {
        DataItem = null;
        // Raising DataItemChanged with null lets a parent bound to DataItem drop its selection as
        // well.
        await DataItemChanged.InvokeAsync(DataItem);
    }


    protected async Task DeleteData(Guid selectedId)
    {
        DataItem = null;
        // The id is passed on because DataItem is already null when the parent handles the event.
        await OnItemDeleting.InvokeAsync(selectedId);
    }


    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        await JSRuntime.InvokeVoidAsync("initRequired");
    }
    async Task HandleSubmit()
    {
        // Only a valid item reaches the parent; on failure a toast is shown and nothing is
        // submitted.
        var result = editContext.Validate();

        if (result)
        {
            await OnValidSubmit.InvokeAsync(EditorDataItem);
        }
        else
        {
            ToastService.ShowError(SystemMessages.Message9004);
        }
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
        switch (newMode)
        {
            case FormEditorModeEnum.View:
                EditorDataItem = null;
                break;

            case FormEditorModeEnum.Insert:
                EditorDataItem = new CountryViewModel();
                editContext = new EditContext(EditorDataItem);
                break;

            case FormEditorModeEnum.Edit:
                // Edit needs a non-null DataItem; edits go to the clone, not to DataItem itself.
                EditorDataItem = DataItem.Clone();
                editContext = new EditContext(EditorDataItem);
                break;
        }
        // Called by the parent through a reference: the parent's re-render passes no changed
        // parameter, so the form redraws itself for the new mode.
        StateHasChanged();
        // Raised after the redraw, so the parent learns a mode the form already shows.
        await OnModeChanged.InvokeAsync(newMode);
    }



}
