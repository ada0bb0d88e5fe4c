using ObraZo.Orca.ViewModels.WorkFlow.WorkOrder;
using Microsoft.AspNetCore.Components;

namespace ObraZo.Orca.Client.Component.WorkFlow.WorkOrder;

/// <summary>
/// Narrows the loaded work orders by title and starter name (ignoring case); empty fields match
/// every work order. The result goes back to the page, which keeps DataItems whole.
/// </summary>
public partial class WorkOrderFilter1
{
    [Parameter]
    public List<WorkOrderViewModel> DataItems { get; set; }
    [Parameter]
    public EventCallback<List<WorkOrderViewModel>> FilteredData { get; set; }

    private string title;
    private string starterName;

    protected async Task Filter()
    {
        if (DataItems == null)
        {
            return;
        }

        var result = DataItems
            .Where(x => Matches(x.Title, title) && Matches(x.StarterName, starterName))
            .ToList();
        await FilteredData.InvokeAsync(result);
    }

    private static bool Matches(string value, string part)
        => string.IsNullOrWhiteSpace(part) || (value ?? "").Contains(part.Trim(), StringComparison.OrdinalIgnoreCase);
}
