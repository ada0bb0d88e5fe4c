/*
 * Holds the single-file upload settings for the document manager.
 */
using ObraZo.Orca.Client.Infrastructure.Setting.Definitions;

namespace ObraZo.Orca.Client.Infrastructure.Setting.Portal
{
    public class DocumentManagerSettings
    {
        #region Properties

        public SingleFileAttachmentSettings FileAttachment { get; set; }

        #endregion
    }
}
