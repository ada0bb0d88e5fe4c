using ObraZo.Orca.ViewModels.WorkFlow.WorkOrder;
using Microsoft.AspNetCore.Components;

namespace ObraZo.Orca.Client.Component.WorkFlow.WorkOrder;

/// <summary>
/// The work orders waiting for their next step, one row each; its view button opens one.
/// </summary>
public partial class WorkOrderList
{
    [Parameter]
    public List<WorkOrderViewModel> DataItems { get; set; }
    [Parameter]
    public EventCallback<Guid> OnSelectedItemIdChanged { get; set; }
    [Parameter]
    public int SelectedIndex { get; set; }
    [Parameter]
    public EventCallback<int> SelectedIndexChanged { get; set; }

    protected async Task ViewData(Guid selectedId, int selectedIndex)
    {
        SelectedIndex = selectedIndex;
        await SelectedIndexChanged.InvokeAsync(SelectedIndex);
        await OnSelectedItemIdChanged.InvokeAsync(selectedId);
    }
}
