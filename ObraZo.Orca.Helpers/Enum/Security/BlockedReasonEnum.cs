using System.ComponentModel.DataAnnotations;

namespace ObraZo.Orca.Helpers.Enum.Security
{
    /// <summary>
    /// Why an IP range is blocked.
    /// </summary>
    public enum BlockedReasonEnum : byte
    {
        [Display(Name = "Spam")]
        Spam = 1,
        [Display(Name = "Attack")]
        Attack = 2,
        [Display(Name = "Abuse")]
        Abuse = 3,
        [Display(Name = "Other")]
        Other = 4
    }
}
