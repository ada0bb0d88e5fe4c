using System.ComponentModel.DataAnnotations;
using ObraZo.Orca.Helpers.Enum.Custom;
using ObraZo.Orca.Translation;
using ObraZo.Orca.ViewModels.General.Attachment;

namespace ObraZo.Orca.ViewModels.Custom.PortalLink
{
    /// <summary>
    /// A link to another portal shown on this one.
    /// </summary>
    public class PortalLinkViewModel
    {
        #region Properties

        public Guid Id { get; set; }

        [Required(ErrorMessageResourceType = typeof(SystemMessages), ErrorMessageResourceName = nameof(SystemMessages.Required))]
        public string Title { get; set; }

        [Required(ErrorMessageResourceType = typeof(SystemMessages), ErrorMessageResourceName = nameof(SystemMessages.Required))]
        public string Url { get; set; }

        public int Priority { get; set; }

        /// <summary>
        /// 0 is the editor's "choose" placeholder, so a link must be given a real part.
        /// </summary>
        [Range(1, byte.MaxValue, ErrorMessageResourceType = typeof(SystemMessages), ErrorMessageResourceName = nameof(SystemMessages.Required))]
        public PortalLinkPartType PartType { get; set; }

        public AttachmentData LogoAttachment { get; set; }

        public bool IsActive { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// A copy for an edit form, so the shown item stays as it was until the edit is saved.
        /// </summary>
        public PortalLinkViewModel Clone() => (PortalLinkViewModel)MemberwiseClone();

        #endregion
    }
}
