/*
 * Lists process actor rows handed in by the parent component and reports clicks on them back as
 * callbacks. Each view, delete or edit action first stores and announces the clicked row's index,
 * then raises its own callback with the row's Guid, so the parent gets the new index before it
 * handles the item.
 */
using ObraZo.Orca.ViewModels.WorkFlow.ProcessActor;
using Microsoft.AspNetCore.Components;

namespace ObraZo.Orca.Client.Component.WorkFlow.ProcessActor;

public partial class ProcessActorViewList1
{
    [Parameter]
    public List<ProcessActorViewModel> DataItems { get; set; }
    [Parameter]
    public EventCallback<Guid> OnSelectedItemIdChanged { get; set; }
    [Parameter]
    public EventCallback<Guid> OnItemDeleting { get; set; }
    [Parameter]
    public EventCallback<Guid> OnItemEdit { get; set; }
    [Parameter]
    public int SelectedIndex { get; set; }
    [Parameter]
    public EventCallback<int> SelectedIndexChanged { get; set; }


    protected async Task ViewData(Guid selectedId, int selectedIndex)
    {
        await ChangeSelectedIndex(selectedIndex);
        await OnSelectedItemIdChanged.InvokeAsync(selectedId);
    }
    protected async Task DeleteData(Guid selectedId, int selectedIndex)
    {
        await ChangeSelectedIndex(selectedIndex);
        await OnItemDeleting.InvokeAsync(selectedId);
    }
    protected async Task EditData(Guid selectedId, int selectedIndex)
    {
        await ChangeSelectedIndex(selectedIndex);
        await OnItemEdit.InvokeAsync(selectedId);
    }
    private async Task ChangeSelectedIndex(int selectedIndex)
    {
        // The local value is set first, so this component keeps the new index even when no parent
        // has bound the changed callback.
        SelectedIndex = selectedIndex;
        await SelectedIndexChanged.InvokeAsync(SelectedIndex);
    }

}
