using System.ComponentModel.DataAnnotations;

namespace ObraZo.Orca.Helpers.Enum.General
{
    /// <summary>
    /// Where a landing part shows; 0 is "none" and is left out of the editor's choices.
    /// </summary>
    public enum PortalLandingPartTypeEnum : byte
    {
        [Display(Name = "None")]
        None = 0,

        [Display(Name = "Banner")]
        Banner = 1
    }
}
