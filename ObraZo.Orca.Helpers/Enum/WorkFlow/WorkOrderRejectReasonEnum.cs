using System.ComponentModel.DataAnnotations;

namespace ObraZo.Orca.Helpers.Enum.WorkFlow
{
    /// <summary>
    /// Why a work order was sent back; Unknown means no reason was chosen.
    /// </summary>
    public enum WorkOrderRejectReasonEnum : byte
    {
        [Display(Name = "Unknown")]
        Unknown = 0,
        [Display(Name = "Incomplete information")]
        IncompleteInformation = 1,
        [Display(Name = "Incorrect information")]
        IncorrectInformation = 2,
        [Display(Name = "Missing attachment")]
        MissingAttachment = 3,
        [Display(Name = "Other")]
        Other = 4
    }
}
