using ObraZo.Orca.Helpers.Enum.Auth;
using ObraZo.Orca.ViewModels.WorkFlow.WorkOrder;
using Microsoft.AspNetCore.Components;

namespace ObraZo.Orca.Client.Component.WorkFlow.WorkOrder;

/// <summary>
/// The work orders of one item for the portal's staff: who did each step and when, who checked it
/// and whom it was sent to; a row opens to its details, shown as ViewerUserType may see them.
/// </summary>
public partial class WorkOrderHistoryList3
{
    [Parameter]
    public List<WorkOrderViewModel> HistoryWorkOrderItems { get; set; }

    [Parameter]
    public GeneralUserTypeEnum ViewerUserType { get; set; }

    private Guid selectedId = Guid.Empty;

    /// <summary>
    /// Opens a row, or closes it when it is the open one.
    /// </summary>
    protected void ShowData(Guid id)
    {
        selectedId = selectedId == id ? Guid.Empty : id;
    }
}
