/*
 * Named CSS class strings for rounding, shadows, tables and data-item boxes, plus Bootstrap Icons
 * glyph classes, so components build class attributes from one place.
 */
namespace ObraZo.Orca.Client.Infrastructure.Constant
{
	public static class CssClassRules
	{
		/*Global*/
		public const string GlobalRound = "rounded";
		public const string GlobalShadow = "shadow-sm";

		/*Branded Theme*/
		public const string BrandedRound = "brd-deco1";
		/// <summary>
		/// An empty string adds no class when concatenated, so branded elements get no shadow
		/// class.
		/// </summary>
		public const string BrandedShadow = "";

		/*Table*/
		public const string TableClass = "table table-theme table-hover table-sm";

		public const string TableHeadClass = "thead-theme";
		public const string DataItemBoxClass = "av-data-item-content";

		public const string IconReturn = "bi-arrow-return-left";
		public const string IconRefresh = "bi-arrow-clockwise";
		public const string IconSendToPhone = "bi-phone-vibrate";
		public const string IconHome = "bi-house";
		public const string IconReject = "bi-x";
		public const string IconConfirm = "bi-check";
		/// <summary>
		/// Uses the same glyph as IconRefresh.
		/// </summary>
		public const string IconChangeQuotaRequest = "bi-arrow-clockwise";
		public const string IconEdit = "bi-pencil-fill";
		public const string IconLogin = "bi-box-arrow-in-left";

		public const string IconIntern = "";
	}
}
