/*
 * Holds options for the organization chart: a comment flag, a single-photo upload limit and
 * detail-page flags.
 */
using ObraZo.Orca.Client.Infrastructure.Setting.Definitions;

namespace ObraZo.Orca.Client.Infrastructure.Setting.Portal
{
    public class OrganizationChartSettings
    {
        #region Properties

        public bool EnableComment { get; set; }

        public SinglePhotoAttachmentSettings PhotoAttachment { get; set; }

        public DetailViewPageOptions PageOptions { get; set; }

        #endregion
    }
}
