/*
 * Renders an icon-only anchor, with Title used as its tooltip. Its class string is rebuilt on
 * every render from CssClass, the optional Theme and Size, using SkinHelper to map these to
 * Bootstrap button suffixes. NavigationUrl, OnLinkClick and LinkType control where the link goes
 * and whether it opens a new tab.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using ObraZo.Orca.UI.Common.EnumDefintion;
using ObraZo.Orca.UI.Common.Skin;

namespace ObraZo.Orca.UI.Components.Link
{
	public class AvIconLink : ComponentBase
	{
		[Parameter]
		public string CssClass { get; set; } = "";

		[Parameter]
		public string IconCssClass { get; set; }

		[Parameter]
		public string NavigationUrl { get; set; }

		[Parameter]
		public string Title { get; set; }

		[Parameter]
		public ThemeTypeEnum? Theme { get; set; }

		[Parameter]
		public SizeEnum Size { get; set; }

		[Parameter]
		public OpenLinkTypeEnum LinkType { get; set; }

		[Parameter]
		public EventCallback OnLinkClick { get; set; }

		private string linkCssClass = "";

		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			int Sequence = 0;
			// Reset from CssClass on every render so the theme and size suffixes appended below do
			// not pile up across renders.
			linkCssClass = CssClass;

			if (Theme is not null)
			{
				// A null Theme adds no btn classes. When a theme is given, the result is "btn
				// btn-" plus the class that SkinHelper returns for it.
				linkCssClass += " btn btn-" + Common.Skin.SkinHelper.GetThemeClassByThemeType(Theme.Value);
			}
			// The size suffix is added whenever Size is not Medium, even when no Theme was given.
			if (Size != SizeEnum.Medium)
			{
				linkCssClass += " btn-" + Common.Skin.SkinHelper.GetSizeClassBySizeType(Size);
			}
			builder.OpenElement(++Sequence, "a");

			builder.AddAttribute(++Sequence, "href", NavigationUrl);
			builder.AddAttribute(++Sequence, "onclick", EventCallback.Factory.Create(this, OnLinkClick));
			if (string.IsNullOrWhiteSpace(linkCssClass) is false)
			{
				// Trim removes the leading space left when CssClass is empty and a theme or size
				// was appended.
				builder.AddAttribute(++Sequence, "class", linkCssClass.Trim());
			}
			if (LinkType == OpenLinkTypeEnum.NewTab)
			{
				builder.AddAttribute(++Sequence, "target", "_blank");
			}
			// The title attribute is always written, since this link has no visible text.
			builder.AddAttribute(++Sequence, "title", Title);

			if (string.IsNullOrWhiteSpace(IconCssClass) is false)
			{
				builder.OpenElement(++Sequence, "i");
				builder.AddAttribute(++Sequence, "class", IconCssClass);
				builder.CloseElement();
			}

			builder.CloseElement();
		}
	}
}
