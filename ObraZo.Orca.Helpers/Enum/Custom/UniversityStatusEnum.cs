using System.ComponentModel.DataAnnotations;

namespace ObraZo.Orca.Helpers.Enum.Custom
{
    /// <summary>
    /// Where a university's registration request stands; a new request is Pending.
    /// </summary>
    public enum UniversityStatusEnum
    {
        [Display(Name = "Pending")]
        Pending = 0,

        [Display(Name = "Confirmed")]
        Confirmed = 1,

        [Display(Name = "Rejected")]
        Rejected = 2
    }
}
