using System.ComponentModel.DataAnnotations;

namespace ObraZo.Orca.Helpers.Enum.Custom
{
    /// <summary>
    /// None is "not stated"; forms leave it out of their choices.
    /// </summary>
    public enum EnglishLanguageLevelEnum : byte
    {
        [Display(Name = "Not stated")]
        None = 0,

        [Display(Name = "Elementary")]
        Elementary = 1,

        [Display(Name = "Intermediate")]
        Intermediate = 2,

        [Display(Name = "Advanced")]
        Advanced = 3
    }
}
