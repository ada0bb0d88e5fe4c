using System.ComponentModel.DataAnnotations;
using ObraZo.Orca.Translation;
using ObraZo.Orca.ViewModels.General.Attachment;
using ObraZo.Orca.ViewModels.General.Category;

namespace ObraZo.Orca.ViewModels.General.FileManager
{
    /// <summary>
    /// A file kept for the portal's pages, filed under a category; IndexId is the code pages refer
    /// to it by.
    /// </summary>
    public class FileManagerViewModel
    {
        #region Properties

        public Guid Id { get; set; }

        public long IndexId { get; set; }

        public Guid CategoryId { get; set; }

        /// <summary>
        /// The file's category, filled by the API when it answers.
        /// </summary>
        public CategoryViewModel Category { get; set; }

        [Required(ErrorMessageResourceType = typeof(SystemMessages), ErrorMessageResourceName = nameof(SystemMessages.Required))]
        [MaxLength(64)]
        public string Title { get; set; }

        public string Description { get; set; }

        [Required(ErrorMessageResourceType = typeof(SystemMessages), ErrorMessageResourceName = nameof(SystemMessages.Required))]
        public AttachmentData FileAttachment { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// A copy for an edit form, so the shown item stays as it was until the edit is saved.
        /// </summary>
        public FileManagerViewModel Clone() => (FileManagerViewModel)MemberwiseClone();

        #endregion
    }
}
