using System.ComponentModel.DataAnnotations;

namespace ObraZo.Orca.Helpers.Enum.Custom
{
    /// <summary>
    /// The kind of university. The request form lists the kinds by name with none chosen, so the
    /// one named first alphabetically is 0, the value a new request starts with.
    /// </summary>
    public enum UniversityTypeEnum : byte
    {
        [Display(Name = "Governmental university")]
        Governmental = 0,

        [Display(Name = "Private university")]
        Private = 1,

        [Display(Name = "Technical and vocational university")]
        Vocational = 2
    }
}
