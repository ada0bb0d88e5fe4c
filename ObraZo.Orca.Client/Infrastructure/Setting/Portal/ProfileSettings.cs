/*
 * Holds the single-photo upload settings for profiles.
 */
using ObraZo.Orca.Client.Infrastructure.Setting.Definitions;

namespace ObraZo.Orca.Client.Infrastructure.Setting.Portal
{
    public class ProfileSettings
    {
        #region Properties

        public SinglePhotoAttachmentSettings PhotoAttachment { get; set; }

        #endregion
    }
}
