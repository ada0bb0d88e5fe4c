using ObraZo.Orca.ViewModels.WorkFlow.WorkOrder;
using Microsoft.AspNetCore.Components;

namespace ObraZo.Orca.Client.Component.WorkFlow.WorkOrder;

/// <summary>
/// The work orders of one item as its member sees them: each step's status as the process names
/// it for the member, its date, and the files of steps whose attachments are public. Staff names
/// and notes stay out.
/// </summary>
public partial class WorkOrderHistoryList4
{
    [Parameter]
    public List<WorkOrderViewModel> HistoryWorkOrderItems { get; set; }
}
