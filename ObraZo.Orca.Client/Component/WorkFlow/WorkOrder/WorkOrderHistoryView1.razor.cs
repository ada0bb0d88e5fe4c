using ObraZo.Orca.Helpers.Enum.Auth;
using ObraZo.Orca.ViewModels.WorkFlow.WorkOrder;
using Microsoft.AspNetCore.Components;

namespace ObraZo.Orca.Client.Component.WorkFlow.WorkOrder;

/// <summary>
/// The details of one work order of a history: its description, why it was sent back, the admin's
/// note (to admins only) and its files (to others only when the step makes them public).
/// </summary>
public partial class WorkOrderHistoryView1
{
    [Parameter]
    public WorkOrderViewModel HistoryWorkOrderItem { get; set; }

    [Parameter]
    public bool Visible { get; set; }

    [Parameter]
    public GeneralUserTypeEnum ViewerUserType { get; set; }

    private bool ShowAttachments
        => ViewerUserType is GeneralUserTypeEnum.Admin or GeneralUserTypeEnum.Staff
           || HistoryWorkOrderItem.ProcessTask?.IsAttachmentIsPublic == true;
}
