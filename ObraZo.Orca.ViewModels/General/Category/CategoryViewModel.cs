using System.ComponentModel.DataAnnotations;
using ObraZo.Orca.Helpers.Enum.General;
using ObraZo.Orca.Translation;
using ObraZo.Orca.ViewModels.Base;
using ObraZo.Orca.ViewModels.General.Attachment;
using ObraZo.Orca.ViewModels.General.Language;

namespace ObraZo.Orca.ViewModels.General.Category
{
    /// <summary>
    /// A category of some part of the portal (PartType); a root category has no ParentID.
    /// </summary>
    public class CategoryViewModel : ViewModelSecuredWUser
    {
        #region Properties

        /// <summary>
        /// The short number public pages address the category by.
        /// </summary>
        public long IndexId { get; set; }

        public Guid LanguageId { get; set; }

        public LanguageViewModel Language { get; set; }

        public CategoryPartTypeEnum PartType { get; set; }

        public Guid? ParentID { get; set; }

        /// <summary>
        /// The parent category, filled by the API when it answers.
        /// </summary>
        public CategoryViewModel Parent { get; set; }

        [Required(ErrorMessageResourceType = typeof(SystemMessages), ErrorMessageResourceName = nameof(SystemMessages.Required))]
        public string Title { get; set; }

        public string ColorCode { get; set; }

        /// <summary>
        /// A CategoryItemPartTypeEnum value as its number.
        /// </summary>
        public int ItemPartType { get; set; }

        public int ViewingPriority { get; set; }

        public string Description { get; set; }

        public List<AttachmentData> PhotoAttachments { get; set; }

        public AttachmentPartTypeEnum AttachmentPartType { get; set; }

        public bool IsActive { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// A copy for an edit form, so the shown item stays as it was until the edit is saved.
        /// </summary>
        public CategoryViewModel Clone() => (CategoryViewModel)MemberwiseClone();

        #endregion
    }
}
