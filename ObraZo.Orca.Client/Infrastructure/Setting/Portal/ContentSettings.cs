/*
 * Holds content-page settings: default cover and media images, list and detail URLs, a comment
 * flag and upload limits for photos, files, cover and media. The two methods build a default image
 * path for a content part type.
 */
using ObraZo.Orca.Client.Infrastructure.Setting.Definitions;
using ObraZo.Orca.Helpers.Enum.General;

namespace ObraZo.Orca.Client.Infrastructure.Setting.Portal
{
    public class ContentSettings
    {
        #region Properties

        public bool ShowDefaultCover { get; set; }
        public string DefaultCoverUrl { get; set; }
        public bool ShowDefaultMedia { get; set; }
        public string DefaultMediaUrl { get; set; }

        public string PageListUrl { get; set; }
        public string PageDetailUrl { get; set; }
        public bool EnableComment { get; set; }

        public MultiplePhotoAttachmentSettings PhotoAttachment { get; set; }
        public MultipleFileAttachmentSettings FileAttachment { get; set; }

        public SinglePhotoAttachmentSettings CoverAttachment { get; set; }
        public SinglePhotoAttachmentSettings MediaAttachment { get; set; }

        #endregion

        #region Methods

        public string GetDefaultMediaUrl(ContentPartTypeEnum partType)
        {
            // The name of partType is lowercased with current-culture rules and replaces every
            // "[PARTTYPE]" in the template. For a member named News, "[PARTTYPE]/x.png" becomes
            // "news/x.png". The match is case-sensitive, and a null template throws
            // NullReferenceException.
            return DefaultMediaUrl.Replace("[PARTTYPE]", partType.ToString().ToLower());
        }
        public string GetDefaultCoverUrl(ContentPartTypeEnum partType)
        {
            return DefaultCoverUrl.Replace("[PARTTYPE]", partType.ToString().ToLower());
        }

        #endregion
    }
}
