using System.ComponentModel.DataAnnotations;

namespace ObraZo.Orca.Helpers.Enum.General
{
    /// <summary>
    /// What a category groups; 0 is "none" and is left out of the editors' choices. Categories of
    /// the portal's own parts (above 1000) may carry photos.
    /// </summary>
    public enum CategoryPartTypeEnum
    {
        [Display(Name = "None")]
        None = 0,

        [Display(Name = "News")]
        News = 1,

        [Display(Name = "FAQ")]
        Faq = 2,

        [Display(Name = "Knowledge base")]
        KnowledgeBase = 3,

        [Display(Name = "About us")]
        AboutUs = 4,

        [Display(Name = "Privacy")]
        Privacy = 5,

        [Display(Name = "Terms")]
        Terms = 6,

        [Display(Name = "Program")]
        Program = 7,

        [Display(Name = "File manager")]
        FileManager = 8,

        [Display(Name = "Workflow activation")]
        WorkFlowActivation = 9,

        [Display(Name = "Guest message subjects")]
        GuestMessage = 11,

        [Display(Name = "Photo gallery")]
        Photo = 10,

        [Display(Name = "Office")]
        Office = 1001,

        [Display(Name = "Office field")]
        OfficeField = 1002,

        [Display(Name = "Office unit")]
        OfficeUnit = 1003
    }
}
