using System.ComponentModel.DataAnnotations;
using ObraZo.Orca.Helpers.Enum.General;
using ObraZo.Orca.Translation;
using ObraZo.Orca.ViewModels.General.Attachment;
using ObraZo.Orca.ViewModels.General.Category;

namespace ObraZo.Orca.ViewModels.General.Content
{
    /// <summary>
    /// A content item (an about-us text, a knowledge-base article, ...) of one PartType, filed under
    /// a category.
    /// </summary>
    public class ContentViewModel
    {
        #region Properties

        public Guid Id { get; set; }

        /// <summary>
        /// The short number public pages address the item by.
        /// </summary>
        public long IndexId { get; set; }

        public ContentPartTypeEnum PartType { get; set; }

        public Guid CategoryId { get; set; }

        /// <summary>
        /// The item's category, filled by the API when it answers.
        /// </summary>
        public CategoryViewModel Category { get; set; }

        [Required(ErrorMessageResourceType = typeof(SystemMessages), ErrorMessageResourceName = nameof(SystemMessages.Required))]
        public string Title { get; set; }

        public string Summary { get; set; }

        public string Body { get; set; }

        public string Tags { get; set; }

        public string ContentDatePersian { get; set; }

        public string CreateDatePersian { get; set; }

        public int ViewCount { get; set; }

        public int ViewingPriority { get; set; }

        public string ReferenceTitle { get; set; }

        public string ReferenceUrl { get; set; }

        public AttachmentData CoverAttachment { get; set; }

        public AttachmentData MediaAttachment { get; set; }

        public List<AttachmentData> PhotoAttachments { get; set; }

        public List<AttachmentData> FileAttachments { get; set; }

        public AttachmentPartTypeEnum AttachmentPartType { get; set; }

        public bool IsActive { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// A copy for an edit form, so the shown item stays as it was until the edit is saved.
        /// </summary>
        public ContentViewModel Clone() => (ContentViewModel)MemberwiseClone();

        #endregion
    }
}
