using System.ComponentModel.DataAnnotations;

namespace ObraZo.Orca.Helpers.Enum.Custom
{
    /// <summary>
    /// The kind of a managed document; 0 is "none" and is left out of the type dropdowns.
    /// </summary>
    public enum DocumentManagerEnum : byte
    {
        [Display(Name = "None")]
        Default = 0,

        [Display(Name = "Regulations")]
        Regulations = 1,

        [Display(Name = "Forms")]
        Forms = 2,

        [Display(Name = "Internship guide")]
        InternshipGuide = 3
    }
}
