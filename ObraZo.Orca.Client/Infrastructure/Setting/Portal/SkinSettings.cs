/*
 * Holds the default theme name for progress display.
 */
namespace ObraZo.Orca.Client.Infrastructure.Setting.Portal
{
    public class SkinSettings
    {
        #region Properties

        public string ProgressDefaultTheme { get; set; }

        #endregion
    }
}
