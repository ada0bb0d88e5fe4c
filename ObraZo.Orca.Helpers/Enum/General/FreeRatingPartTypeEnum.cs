using System.ComponentModel.DataAnnotations;

namespace ObraZo.Orca.Helpers.Enum.General
{
    /// <summary>
    /// The kind of item a rating is given to; sent to the API as its number.
    /// </summary>
    public enum FreeRatingPartTypeEnum : byte
    {
        [Display(Name = "None")]
        None = 0,
        [Display(Name = "News")]
        NewsTable = 1,
        [Display(Name = "Article")]
        ArticleTable = 2,
        [Display(Name = "Knowledge base")]
        KnowlegeBaseTable = 3,
        [Display(Name = "Photo gallery")]
        PhotoGallery = 4,
        [Display(Name = "Video gallery")]
        VideoGallery = 5
    }
}
