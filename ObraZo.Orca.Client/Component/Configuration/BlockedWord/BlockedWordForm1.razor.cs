using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.UI.Common.EnumDefintion;
using ObraZo.Orca.ViewModels.Configuration.BlockedWord;
using Microsoft.AspNetCore.Components;

namespace ObraZo.Orca.Client.Component.Configuration.BlockedWord;

/// <summary>
/// One blocked word: shown read-only in View mode, edited on a copy in Insert and Edit modes.
/// </summary>
public partial class BlockedWordForm1 : ComponentBase
{
    [Inject] private IToastService ToastService { get; set; }

    [Parameter] public BlockedWordViewModel DataItem { get; set; }
    [Parameter] public EventCallback<FormEditorModeEnum> OnModeChanged { get; set; }
    [Parameter] public EventCallback<Guid> OnItemDeleting { get; set; }
    [Parameter] public EventCallback<BlockedWordViewModel> OnValidSubmit { get; set; }

    private FormEditorModeEnum FormMode { get; set; } = FormEditorModeEnum.View;

    private BlockedWordViewModel EditorDataItem { get; set; }

    /// <summary>
    /// The page switches to Edit before it hands over the item it fetched, so the editor copy is
    /// taken from the item when it arrives.
    /// </summary>
    protected override void OnParametersSet()
    {
        if (FormMode == FormEditorModeEnum.Edit && DataItem != null && DataItem.Id != EditorDataItem?.Id)
            EditorDataItem = DataItem.Clone();
    }

    public async Task ChangeMode(FormEditorModeEnum newMode)
    {
        FormMode = newMode;
        EditorDataItem = newMode switch
        {
            FormEditorModeEnum.Insert => new BlockedWordViewModel(),
            FormEditorModeEnum.Edit => DataItem?.Clone(),
            _ => null,
        };
        await OnModeChanged.InvokeAsync(newMode);
        StateHasChanged();
    }

    private async Task DeleteData(Guid selectedId)
    {
        DataItem = null;
        await OnItemDeleting.InvokeAsync(selectedId);
    }
}
