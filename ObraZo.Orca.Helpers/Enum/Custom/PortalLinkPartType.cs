using System.ComponentModel.DataAnnotations;

namespace ObraZo.Orca.Helpers.Enum.Custom
{
    /// <summary>
    /// Whose portal a link leads to; 0 is the editor's "choose" placeholder.
    /// </summary>
    public enum PortalLinkPartType : byte
    {
        [Display(Name = "University")]
        University = 1,

        [Display(Name = "Organization")]
        Organization = 2
    }
}
