/*
 * Holds the single-photo upload settings for the portal landing.
 */
using ObraZo.Orca.Client.Infrastructure.Setting.Definitions;

namespace ObraZo.Orca.Client.Infrastructure.Setting.Portal
{
    public class PortalLandingSettings
    {
        #region Properties

        public SinglePhotoAttachmentSettings PhotoAttachment { get; set; }

        #endregion
    }
}
