/*
 * Settings type carrying one settable SiteKey string.
 */
namespace ObraZo.Orca.Client.Infrastructure.Setting.Portal
{
    public class ReCapthchaSettings
    {
        #region Properties

        /// <summary>
        /// Stays null until assigned, since it has no initializer.
        /// </summary>
        public string SiteKey { get; set; }

        #endregion
    }
}
