/*
 * Holds upload limits for attachment fields as plain settings objects with no logic. The single
 * and multiple variants differ by a Count of allowed files. The photo variants add a maximum
 * width, thumbnail options and a watermark flag. Section settings classes reuse these types for
 * each of their upload fields.
 */
namespace ObraZo.Orca.Client.Infrastructure.Setting.Definitions
{
    public class SingleFileAttachmentSettings : ISingleAttachmentSettings
    {
        #region Properties
        public string AcceptFormat { get; set; }

        public int MaxFileSize { get; set; }

        #endregion
    }

    public class MultipleFileAttachmentSettings : IMultipleAttachmentSettings
    {
        #region Properties
        /// <summary>
        /// A byte, so the count ranges from 0 to 255.
        /// </summary>
        public byte Count { get; set; }

        public string AcceptFormat { get; set; }

        public int MaxFileSize { get; set; }

        #endregion
    }

    public class SinglePhotoAttachmentSettings : ISingleAttachmentSettings, IPhotoAttachmentSettings
    {
        #region Properties
        public string AcceptFormat { get; set; }

        public int MaxFileSize { get; set; }
        /// <summary>
        /// Present only on the photo variants, together with the thumbnail and watermark options
        /// below.
        /// </summary>
        public int MaxPhotoWidth { get; set; }

        #region Thumbnail
        public bool CreateThumbnail { get; set; }
        public int ThumbnailWidth { get; set; }
        public int ThumbnailHeight { get; set; }
        #endregion

        #region Watermark

        public bool Watermark { get; set; }

        #endregion

        #endregion
    }

    public class MultiplePhotoAttachmentSettings : IMultipleAttachmentSettings, IPhotoAttachmentSettings
    {
        #region Properties
        /// <summary>
        /// A byte, so the count ranges from 0 to 255.
        /// </summary>
        public byte Count { get; set; }

        public string AcceptFormat { get; set; }

        public int MaxFileSize { get; set; }
        public int MaxPhotoWidth { get; set; }

        #region Thumbnail
        public bool CreateThumbnail { get; set; }
        public int ThumbnailWidth { get; set; }
        public int ThumbnailHeight { get; set; }
        #endregion

        #region Watermark

        public bool Watermark { get; set; }

        #endregion

        #endregion
    }
}
