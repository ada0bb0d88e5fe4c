/*
 * Holds photo gallery options: a default cover and its URL, list and detail URLs, a comment flag,
 * limits for gallery photos and cover uploads, and detail-page flags.
 */
using ObraZo.Orca.Client.Infrastructure.Setting.Definitions;

namespace ObraZo.Orca.Client.Infrastructure.Setting.Portal
{
    public class PhotoGallerySettings
    {
        #region Properties

        public bool ShowDefaultCover { get; set; }
        public string DefaultCoverUrl { get; set; }

        public string PageListUrl { get; set; }
        public string PageDetailUrl { get; set; }
        public bool EnableComment { get; set; }

        public MultiplePhotoAttachmentSettings PhotoAttachment { get; set; }

        public SinglePhotoAttachmentSettings CoverAttachment { get; set; }

        public DetailViewPageOptions PageOptions { get; set; }
        #endregion
    }
}
