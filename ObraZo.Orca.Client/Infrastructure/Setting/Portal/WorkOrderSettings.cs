/*
 * Holds the multiple-file upload settings for work orders.
 */
using ObraZo.Orca.Client.Infrastructure.Setting.Definitions;

namespace ObraZo.Orca.Client.Infrastructure.Setting.Portal
{
    public class WorkOrderSettings
    {
        #region Attachments

        public MultipleFileAttachmentSettings FileAttachments { get; set; }

        #endregion
    }
}
