/*
 * Application settings contract that exposes only the portal landing-page settings.
 */
using ObraZo.Orca.Client.Infrastructure.Setting.Definitions;
using ObraZo.Orca.Client.Infrastructure.Setting.Portal;

namespace ObraZo.Orca.Client.Infrastructure.Setting
{
	public interface IWebAppSetting
	{
		public PortalLandingSettings PortalLandingSettings { get; set; }
	}
}
