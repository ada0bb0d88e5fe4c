/*
 * Renders a Bootstrap dropdown: a toggle button showing an icon, and a ul menu holding an optional
 * header followed by ChildContent. The menu-item components render li elements that fit inside
 * this ul. The button and menu classes are computed once in OnInitialized from ButtonCssClass,
 * Theme, Size and DarkContent, and the render uses fixed sequence numbers.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using ObraZo.Orca.UI.Common.Skin;

namespace ObraZo.Orca.UI.Components.Menu
{
	public class AvContextMenu : ComponentBase
	{
		[Parameter]
		public RenderFragment ChildContent { get; set; }

		[Parameter]
		public SizeEnum Size { get; set; } = SizeEnum.Medium;

		[Parameter]
		public ThemeTypeEnum Theme { get; set; } = ThemeTypeEnum.Secondary;

		[Parameter]
		public bool DarkContent { get; set; }

		[Parameter]
		public string Header { get; set; }

		[Parameter]
		public string ButtonCssClass { get; set; }

		[Parameter]
		public bool Disabled { get; set; }

		[Parameter]
		public string Title { get; set; } = "context menu";

		[Parameter]
		public string CssClass { get; set; } = "d-inline-block";

		[Parameter]
		public string Icon { get; set; } = "bi-list";

		/// <summary>
		/// Computed once in OnInitialized, so later changes to Theme, Size or ButtonCssClass are
		/// not reflected in the button.
		/// </summary>
		private string btnClass = "";

		private string darkClass = "";

		protected override void OnInitialized()
		{
			// Medium adds no size class, because it is Bootstrap's default button size.
			string CurrentSizeCssClass = Size != SizeEnum.Medium ? " btn-" + Common.Skin.SkinHelper.GetSizeClassBySizeType(Size) : "";
			// A non-empty ButtonCssClass replaces both the theme class and the size class. With
			// the defaults (Secondary, Medium), the result is "btn-" plus the Secondary theme
			// class, with no size suffix.
			btnClass = string.IsNullOrEmpty(ButtonCssClass) is false ? ButtonCssClass : "btn-" + Common.Skin.SkinHelper.GetThemeClassByThemeType(Theme) + CurrentSizeCssClass;
			if (DarkContent is true)
			{
				// The leading space lets this be appended directly to "dropdown-menu".
				darkClass = " dropdown-menu-dark";
			}
		}

		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			builder.OpenElement(0, "div");
			builder.AddAttribute(1, "class", CssClass);

			builder.OpenElement(2, "button");
			// "btn " is always prefixed, so ButtonCssClass only needs to supply the variant
			// classes.
			builder.AddAttribute(3, "class", "btn " + btnClass);
			builder.AddAttribute(4, "title", Title);
			builder.AddAttribute(5, "type", "button");
			// Opening the menu relies on Bootstrap's script handling data-bs-toggle. This
			// component itself keeps no open or closed state.
			builder.AddAttribute(6, "data-bs-toggle", "dropdown");
			builder.AddAttribute(7, "aria-expanded", "false");
			// Blazor leaves out a boolean attribute when its value is false, so the button is
			// disabled only when Disabled is true.
			builder.AddAttribute(8, "disabled", Disabled);
			builder.OpenElement(9, "i");
			builder.AddAttribute(10, "class", Icon);
			builder.CloseElement();
			builder.CloseElement();

			builder.AddMarkupContent(11, "\r\n\t");

			builder.OpenElement(12, "ul");
			builder.AddAttribute(13, "class", "dropdown-menu" + darkClass);
			builder.AddAttribute(14, "role", "menu");
			// The header item, with sequence numbers 15 to 18, is written only when Header is
			// non-empty.
			if (string.IsNullOrEmpty(Header) is false)
			{
				builder.OpenElement(15, "li");
				builder.OpenElement(16, "h6");
				builder.AddAttribute(17, "class", "dropdown-header");
				builder.AddContent(18, Header);
				builder.CloseElement();
				builder.CloseElement();
			}
			builder.AddContent(19, ChildContent);
			builder.CloseElement();

			builder.CloseElement();
		}
	}
}
