using System.ComponentModel.DataAnnotations;

namespace ObraZo.Orca.Helpers.Enum.General
{
    /// <summary>
    /// Which page a slide belongs to.
    /// </summary>
    public enum SlideShowPartTypeEnum : byte
    {
        [Display(Name = "Home page")]
        HomePage = 1,

        [Display(Name = "Member panel")]
        MemberPanel = 2
    }
}
