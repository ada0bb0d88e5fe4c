/*
 * Gathers every client settings section in one object. The logger provider and GuestPage receive
 * it by injection, and WebApiLogger reads its GeneralSettings for the API address and logging
 * switches. Any section may be null if it is never assigned.
 */
using ObraZo.Orca.Client.Infrastructure.Setting.Portal;

namespace ObraZo.Orca.Client.Infrastructure.Setting
{
    public class WebAppSetting
    {
        #region Properties

        public CategorySettings CategorySettings { get; set; }
        public ContentPartsSettings ContentPartsSettings { get; set; }
        public ContentSettings ContentSettings { get; set; }

        public DocumentManagerSettings DocumentManagerSettings { get; set; }
        public FileManagerSettings FileManagerSettings { get; set; }
        public GeneralAttachment GeneralAttachment { get; set; }
        /// <summary>
        /// Must be set before a WebApiLogger is constructed, because the constructor and IsEnabled
        /// dereference it.
        /// </summary>
        public GeneralSettings GeneralSettings { get; set; }
        public LoginSettings LoginSettings { get; set; }

        public OrcaInfo OrcaInfo { get; set; }

        public OrganizationChartSettings OrganizationChartSettings { get; set; }
        public PhotoGallerySettings PhotoGallerySettings { get; set; }
        public PortalLandingSettings PortalLandingSettings { get; set; }
        public PortalLinkSettings PortalLinkSettings { get; set; }
        public ProfileSettings ProfileSettings { get; set; }
        /// <summary>
        /// The reCAPTCHA site key only: this object is held by the browser client, so the secret
        /// key stays with the API that verifies the tokens.
        /// </summary>
        public ReCapthchaSettings ReCapthchaSettings { get; set; }
        public SkinSettings SkinSettings { get; set; }
        public SlideShowSettings SlideShowSettings { get; set; }
        public VideoGallerySettings VideoGallerySettings { get; set; }
        public WorkOrderSettings WorkOrderSettings { get; set; }

        #endregion
    }
}
