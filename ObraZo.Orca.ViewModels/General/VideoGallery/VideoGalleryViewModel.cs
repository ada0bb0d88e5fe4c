using System.ComponentModel.DataAnnotations;
using ObraZo.Orca.Translation;
using ObraZo.Orca.ViewModels.General.Attachment;
using ObraZo.Orca.ViewModels.General.Category;

namespace ObraZo.Orca.ViewModels.General.VideoGallery
{
    /// <summary>
    /// A video of one category: an uploaded file or, instead, an Aparat video id (WebLink), with a
    /// cover.
    /// </summary>
    public class VideoGalleryViewModel
    {
        #region Properties

        public Guid Id { get; set; }

        /// <summary>
        /// The short number public pages address the video by.
        /// </summary>
        public long IndexId { get; set; }

        public Guid CategoryId { get; set; }

        /// <summary>
        /// The video's category, filled by the API when it answers.
        /// </summary>
        public CategoryViewModel Category { get; set; }

        [Required(ErrorMessageResourceType = typeof(SystemMessages), ErrorMessageResourceName = nameof(SystemMessages.Required))]
        [MaxLength(128)]
        public string Title { get; set; }

        [MaxLength(256)]
        public string Description { get; set; }

        public string Tags { get; set; }

        public int ViewingPriority { get; set; }

        public string WebLink { get; set; }

        public AttachmentData FileAttachment { get; set; }

        [Required(ErrorMessageResourceType = typeof(SystemMessages), ErrorMessageResourceName = nameof(SystemMessages.Required))]
        public AttachmentData CoverAttachment { get; set; }

        public bool IsActive { get; set; }

        public string CreateDatePersian { get; set; }

        public int ViewCount { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// A copy for an edit form, so the shown item stays as it was until the edit is saved.
        /// </summary>
        public VideoGalleryViewModel Clone() => (VideoGalleryViewModel)MemberwiseClone();

        #endregion
    }
}
