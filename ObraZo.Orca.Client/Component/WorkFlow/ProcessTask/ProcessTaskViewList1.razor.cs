/*
 * Each button first stores the clicked row's index and reports it through SelectedIndexChanged,
 * then raises that action's callback with the row's id. The parent therefore already knows the
 * selected row when it handles the view, edit or delete.
 */
using ObraZo.Orca.ViewModels.WorkFlow.Process;
using Microsoft.AspNetCore.Components;

namespace ObraZo.Orca.Client.Component.WorkFlow.ProcessTask;

/// <summary>
/// The process tasks as a table, one row a step, with view, edit and delete buttons.
/// </summary>
public partial class ProcessTaskViewList1
{
    [Parameter]
    public List<ProcessTaskViewModel> DataItems { get; set; }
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
    /// <summary>
    /// The local value is set so this render shows it at once. The callback lets a parent bound to
    /// SelectedIndex keep the same value, so its next render does not put back the old one.
    /// </summary>
    private async Task ChangeSelectedIndex(int selectedIndex)
    {
        SelectedIndex = selectedIndex;
        await SelectedIndexChanged.InvokeAsync(SelectedIndex);
    }
}
