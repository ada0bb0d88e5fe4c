using System.ComponentModel.DataAnnotations;

namespace ObraZo.Orca.Helpers.Enum.Custom
{
    /// <summary>
    /// Where an intern's internship stands; a newly registered intern is not checked yet.
    /// </summary>
    public enum InternStatusEnum
    {
        [Display(Name = "Not checked")]
        DontChecked = 0,

        [Display(Name = "In internship")]
        InInternProcess = 1,

        [Display(Name = "Internship completed")]
        CompletionOfInternship = 2,

        [Display(Name = "Rejected")]
        Reject = 3,

        [Display(Name = "Closed")]
        Closed = 4
    }
}
