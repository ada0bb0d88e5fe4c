using System.ComponentModel.DataAnnotations;

namespace ObraZo.Orca.Helpers.Enum.General
{
    /// <summary>
    /// Whom a question concerns; 0 is the editor's "choose" placeholder.
    /// </summary>
    public enum FAQPartTypeEnum : byte
    {
        [Display(Name = "General")]
        General = 1,

        [Display(Name = "Students")]
        Student = 2,

        [Display(Name = "Universities")]
        University = 3
    }
}
