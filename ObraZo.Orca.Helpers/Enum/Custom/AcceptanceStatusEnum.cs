using System.ComponentModel.DataAnnotations;

namespace ObraZo.Orca.Helpers.Enum.Custom
{
    /// <summary>
    /// Whether an applicant is accepted, as a check decides it.
    /// </summary>
    public enum AcceptanceStatusEnum
    {
        [Display(Name = "Pending")]
        Pending = 0,

        [Display(Name = "Accepted")]
        Accepted = 1,

        [Display(Name = "Not accepted")]
        NotAccepted = 2
    }
}
