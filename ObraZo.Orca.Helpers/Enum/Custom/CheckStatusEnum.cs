using System.ComponentModel.DataAnnotations;

namespace ObraZo.Orca.Helpers.Enum.Custom
{
    /// <summary>
    /// A reviewer's check of an applicant.
    /// </summary>
    public enum CheckStatusEnum
    {
        [Display(Name = "Not checked")]
        DontChecked = 0,

        [Display(Name = "Confirmed")]
        Confirmed = 1,

        [Display(Name = "Rejected")]
        Rejected = 2
    }
}
