/*
 * Holds the single-file upload settings for portal link logos.
 */
using ObraZo.Orca.Client.Infrastructure.Setting.Definitions;

namespace ObraZo.Orca.Client.Infrastructure.Setting.Portal
{
    public class PortalLinkSettings
    {
        #region Properties

        public SingleFileAttachmentSettings LogoAttachment { get; set; }

        #endregion
    }
}
