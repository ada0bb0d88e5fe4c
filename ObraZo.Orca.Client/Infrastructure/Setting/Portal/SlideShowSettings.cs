/*
 * Holds the single-photo upload settings for slide-show items.
 */
using ObraZo.Orca.Client.Infrastructure.Setting.Definitions;

namespace ObraZo.Orca.Client.Infrastructure.Setting.Portal
{
    public class SlideShowSettings
    {
        #region Properties

        public SinglePhotoAttachmentSettings PhotoAttachment { get; set; }

        #endregion
    }
}
