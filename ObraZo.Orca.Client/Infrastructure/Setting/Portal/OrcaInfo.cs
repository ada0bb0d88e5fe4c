/*
 * Holds release information as plain values: a version string, two publish date strings and a
 * publish number.
 */
using ObraZo.Orca.Client.Infrastructure.Setting.Definitions;

namespace ObraZo.Orca.Client.Infrastructure.Setting.Portal
{
    public class OrcaInfo
    {
        #region Properties

        public string Version { get; set; }
        public string PublishDate { get; set; }
        public string PublishDatePersian { get; set; }
        public int PublishNo { get; set; }

        #endregion
    }
}
