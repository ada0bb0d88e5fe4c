/*
 * Holds the photo upload settings for categories, allowing several photos.
 */
using ObraZo.Orca.Client.Infrastructure.Setting.Definitions;

namespace ObraZo.Orca.Client.Infrastructure.Setting.Portal
{
    public class CategorySettings
    {
        #region Photo Attachment

        public MultiplePhotoAttachmentSettings PhotoAttachment { get; set; }

        #endregion
    }
}
