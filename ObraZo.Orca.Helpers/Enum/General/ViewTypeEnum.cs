using System.ComponentModel.DataAnnotations;

namespace ObraZo.Orca.Helpers.Enum.General
{
    /// <summary>
    /// Where a slide shows: in the carousel, or as the banner above or below beside it.
    /// </summary>
    public enum ViewTypeEnum : byte
    {
        [Display(Name = "Slide")]
        Slide = 1,

        [Display(Name = "Top banner")]
        TopStatic = 2,

        [Display(Name = "Bottom banner")]
        BottomStatic = 3
    }
}
