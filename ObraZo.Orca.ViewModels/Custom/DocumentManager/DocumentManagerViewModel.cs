using System.ComponentModel.DataAnnotations;
using ObraZo.Orca.Helpers.Enum.Custom;
using ObraZo.Orca.Translation;
using ObraZo.Orca.ViewModels.General.Attachment;

namespace ObraZo.Orca.ViewModels.Custom.DocumentManager
{
    /// <summary>
    /// A document of one kind (PartType) with its file.
    /// </summary>
    public class DocumentManagerViewModel
    {
        #region Properties

        public Guid Id { get; set; }

        public DocumentManagerEnum PartType { get; set; }

        [Required(ErrorMessageResourceType = typeof(SystemMessages), ErrorMessageResourceName = nameof(SystemMessages.Required))]
        [MaxLength(128)]
        public string Title { get; set; }

        [MaxLength(256)]
        public string Description { get; set; }

        [Required(ErrorMessageResourceType = typeof(SystemMessages), ErrorMessageResourceName = nameof(SystemMessages.Required))]
        public AttachmentData FileAttachment { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// A copy for an edit form, so the shown item stays as it was until the edit is saved.
        /// </summary>
        public DocumentManagerViewModel Clone() => (DocumentManagerViewModel)MemberwiseClone();

        #endregion
    }
}
