namespace ObraZo.Orca.ViewModels.General.AppInfo
{
    /// <summary>
    /// Information about the running application as the API reports it.
    /// </summary>
    public class AppInfoViewModel
    {
    }
}
