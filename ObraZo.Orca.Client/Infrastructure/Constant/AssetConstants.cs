/*
 * Image paths for icons, auth screens, error pages, loading animations, logos and portal pages,
 * kept in one place so components reference constants instead of repeating strings.
 */
namespace ObraZo.Orca.Client.Infrastructure.Constant
{
	public static class AssetConstants
	{
		/// <summary>
		/// This path and the loading paths have no leading slash, so they resolve against the
		/// page's base address; the others start at the site root.
		/// </summary>
		public const string IconSmallFolder = "img/filetypes/small/folder.png";
		public const string AvatarDefaultUrl = "/img/general/Auth/avatar-default.png";

		/// <summary>
		/// AuthSignUp, AuthLogin and AuthLogout all point at the same image, so replacing that file
		/// changes all three screens.
		/// </summary>
		public const string AuthSignUp = "/img/general/Auth/login.png";

		public const string AuthLogin = "/img/general/Auth/login.png";

		public const string AuthLogout = "/img/general/Auth/login.png";

		public const string Error403 = "/img/general/Error/403.png";
		public const string Error401 = "/img/general/Error/401.png";
		public const string Error404 = "/img/general/Error/404.png";
		public const string Error500 = "/img/general/Error/500.png";

		/*Loading     */
		public const string LoadingLineWaiting = "img/general/waiting/line-waiting.gif";
		public const string LoadingMelbenexLogo = "img/general/waiting/aryaloading.gif";

		/*Logo         */
		public const string ObraZoWeblogo = "/img/general/Logo/melbenex-vallator-weblogo.gif";

		public const string loginSample= "/img/Portal/general/loginsample.png";
		public const string UniversityRequest= "/img/Portal/general/universityRequest.png";
		public const string FollowUp= "/img/Portal/general/followUp.png";
		public const string ENamadLogo = "/img/Portal/General/enamad.png";
	

		public const string PortalLogoUrl = "/img/Portal/Logo/internship-logo.png";

		public const string Welcome = "/img/Portal/default/Welcome.jpg";
		public const string AboutUs = "/img/Portal/General/AboutUs.jpg";
		public const string Information = "/img/Portal/General/Informtion.jpg";




	}
}
