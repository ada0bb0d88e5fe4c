using System.ComponentModel.DataAnnotations;

namespace ObraZo.Orca.Helpers.Enum.General
{
    /// <summary>
    /// What a sub-category's items are; stored as the category's ItemPartType number and named in
    /// the API's sub-categories route.
    /// </summary>
    public enum CategoryItemPartTypeEnum
    {
        [Display(Name = "None")]
        None = 0,

        [Display(Name = "Unit")]
        Unit = 1,

        [Display(Name = "Field of study")]
        FieldOfStudy = 2
    }
}
