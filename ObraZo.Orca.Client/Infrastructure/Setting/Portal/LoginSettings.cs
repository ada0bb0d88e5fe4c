/*
 * Holds one flag for the login view.
 */
namespace ObraZo.Orca.Client.Infrastructure.Setting.Portal
{
    public class LoginSettings
    {
        public bool ShowSingupInLogin { get; set; }
    }
}
