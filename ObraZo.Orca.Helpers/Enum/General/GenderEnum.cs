using System.ComponentModel.DataAnnotations;

namespace ObraZo.Orca.Helpers.Enum.General
{
    /// <summary>
    /// None is "not stated"; forms leave it out of their choices.
    /// </summary>
    public enum GenderEnum : byte
    {
        [Display(Name = "Not stated")]
        None = 0,

        [Display(Name = "Male")]
        Male = 1,

        [Display(Name = "Female")]
        Female = 2
    }
}
