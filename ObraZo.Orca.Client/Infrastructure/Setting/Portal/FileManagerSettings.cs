/*
 * Holds the single-file upload settings for the file manager.
 */
using ObraZo.Orca.Client.Infrastructure.Setting.Definitions;

namespace ObraZo.Orca.Client.Infrastructure.Setting.Portal
{
    public class FileManagerSettings
    {
        #region Properties

        public SingleFileAttachmentSettings FileAttachment { get; set; }

        #endregion
    }
}
