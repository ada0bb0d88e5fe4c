using System.ComponentModel.DataAnnotations;

namespace ObraZo.Orca.Helpers.Enum.WorkFlow
{
    /// <summary>
    /// What was done with a work order: started (Drafting), sent on to a next step (Accept), sent
    /// back to an earlier step (Reject), or closed (Done, Expired).
    /// </summary>
    public enum WorkOrderStatusEnum : byte
    {
        [Display(Name = "Started")]
        Drafting = 0,
        [Display(Name = "Sent on")]
        Accept = 1,
        [Display(Name = "Sent back")]
        Reject = 2,
        [Display(Name = "Closed")]
        Done = 3,
        [Display(Name = "Expired")]
        Expired = 4
    }
}
