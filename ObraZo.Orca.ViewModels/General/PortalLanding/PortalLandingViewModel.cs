using ObraZo.Orca.Helpers.Enum.General;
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

        public string Title { get; set; }

        public string Description { get; set; }

        public string ColorCode { get; set; }

        public string TargetURL { get; set; }

        public bool IsActive { get; set; }

        public PortalLandingPartTypeEnum PortallandingType { get; set; }

        public AttachmentData PhotoAttachment { get; set; }

        #endregion
    }
}
