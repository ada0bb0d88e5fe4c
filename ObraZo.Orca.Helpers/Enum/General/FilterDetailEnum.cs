using System.ComponentModel.DataAnnotations;

namespace ObraZo.Orca.Helpers.Enum.General
{
    /// <summary>
    /// Where a content search looks for its expression; 0 (not a member) means everywhere.
    /// </summary>
    public enum FilterDetailEnum : byte
    {
        [Display(Name = "In title")]
        Title = 1,

        [Display(Name = "In summary")]
        Summary = 2,

        [Display(Name = "In text")]
        Body = 3,

        [Display(Name = "In tags")]
        Tags = 4
    }
}
