using System.ComponentModel.DataAnnotations;
using ObraZo.Orca.Translation;
using ObraZo.Orca.ViewModels.General.Attachment;
using ObraZo.Orca.ViewModels.General.Category;

namespace ObraZo.Orca.ViewModels.General.PhotoGallery
{
    /// <summary>
    /// A photo album of one category: a cover and its photos.
    /// </summary>
    public class PhotoGalleryViewModel
    {
        #region Properties

        public Guid Id { get; set; }

        /// <summary>
        /// The short number public pages address the album by.
        /// </summary>
        public long IndexId { get; set; }

        public Guid CategoryId { get; set; }

        /// <summary>
        /// The album's category, filled by the API when it answers.
        /// </summary>
        public CategoryViewModel Category { get; set; }

        [Required(ErrorMessageResourceType = typeof(SystemMessages), ErrorMessageResourceName = nameof(SystemMessages.Required))]
        [MaxLength(128)]
        public string Title { get; set; }

        [MaxLength(256)]
        public string Description { get; set; }

        public string EventDatePersian { get; set; }

        public int ViewingPriority { get; set; }

        public string Tags { get; set; }

        public AttachmentData CoverAttachment { get; set; }

        /// <summary>
        /// On save, only the photos added or removed are sent; null keeps the album's photos.
        /// </summary>
        public List<AttachmentData> PhotoAttachments { get; set; }

        public bool IsActive { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// A copy for an edit form, so the shown item stays as it was until the edit is saved.
        /// </summary>
        public PhotoGalleryViewModel Clone() => (PhotoGalleryViewModel)MemberwiseClone();

        #endregion
    }
}
