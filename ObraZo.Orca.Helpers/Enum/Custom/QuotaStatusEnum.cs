using System.ComponentModel.DataAnnotations;

namespace ObraZo.Orca.Helpers.Enum.Custom
{
    /// <summary>
    /// Where a university's quota request stands. NotDefine asks for quotas of any status; the
    /// API takes the status by its name in the my-quotas route.
    /// </summary>
    public enum QuotaStatusEnum
    {
        [Display(Name = "Any")]
        NotDefine = 0,

        [Display(Name = "Not checked")]
        DontChecked = 1,

        [Display(Name = "Approved")]
        Approve = 2,

        [Display(Name = "Rejected")]
        Reject = 3
    }
}
