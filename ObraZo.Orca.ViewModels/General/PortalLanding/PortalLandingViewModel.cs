using System.ComponentModel.DataAnnotations;
using ObraZo.Orca.Helpers.Enum.General;
using ObraZo.Orca.Translation;
using ObraZo.Orca.ViewModels.General.Attachment;

namespace ObraZo.Orca.ViewModels.General.PortalLanding
{
    /// <summary>
    /// A landing banner: text on a colour or photo background, linking to TargetURL.
    /// </summary>
    public class PortalLandingViewModel
    {
        #region Properties

        public Guid Id { get; set; }

        [Required(ErrorMessageResourceType = typeof(SystemMessages), ErrorMessageResourceName = nameof(SystemMessages.Required))]
        public string Title { get; set; }

        public string Description { get; set; }

        public string ColorCode { get; set; }

        public string TargetURL { get; set; }

        public bool IsActive { get; set; }

        public PortalLandingPartTypeEnum PortallandingType { get; set; }

        public AttachmentData PhotoAttachment { get; set; }

        public string StartViewDatePersian { get; set; }

        public string EndViewDateTimePersian { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// A copy for an edit form, so the shown item stays as it was until the edit is saved.
        /// </summary>
        public PortalLandingViewModel Clone() => (PortalLandingViewModel)MemberwiseClone();

        #endregion
    }
}
