/*
 * Holds video gallery options: a comment flag, single-file video upload limits, cover photo limits
 * and detail-page flags.
 */
using ObraZo.Orca.Client.Infrastructure.Setting.Definitions;

namespace ObraZo.Orca.Client.Infrastructure.Setting.Portal
{
    public class VideoGallerySettings
    {
        #region Properties

        public bool EnableComment { get; set; }

        public SingleFileAttachmentSettings FileAttachment { get; set; }

        public SinglePhotoAttachmentSettings CoverAttachment { get; set; }

        public DetailViewPageOptions PageOptions { get; set; }

        #endregion
    }
}
