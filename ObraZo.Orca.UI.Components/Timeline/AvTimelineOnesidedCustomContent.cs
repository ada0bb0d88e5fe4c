/*
 * Renders a one-sided timeline entry with the same themed wrapper and icon column as
 * AvTimelineOnesidedContent, but the body holds whatever ChildContent the caller supplies in place
 * of the title, data and date.
 */
using ObraZo.Orca.UI.Common.Skin;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ObraZo.Orca.UI.Components.Timeline
{
	public class AvTimelineOnesidedCustomContent : ComponentBase
	{
		private string themeCssClass = "";
		/// <summary>
		/// Theme style class
		/// </summary>
		[Parameter] public ThemeTypeEnum Theme { get; set; }
		/// <summary>
		/// Icon class icon name, icon fonnt, font awsome and others 
		/// </summary>
		[Parameter] public string? IconCssClass { get; set; }
	
		/// <summary>
		/// The body content of the event
		/// </summary>
		[Parameter] public RenderFragment? ChildContent { get; set; }
		/// <summary>
		/// As in AvTimelineOnesidedContent, the theme class is fixed at initialization.
		/// </summary>
		protected override void OnInitialized() => themeCssClass = SkinHelper.GetThemeClassByThemeType(Theme);

		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			builder.OpenElement(0, "div");
			builder.AddAttribute(1, "class", "av-tlosided-item " + themeCssClass);
			builder.OpenElement(2, "div");
			builder.AddAttribute(3, "class", "av-tlosided-icon");
			builder.OpenElement(4, "i");
			builder.AddAttribute(5, "class", IconCssClass);
			builder.CloseElement();
			builder.CloseElement();
			builder.AddMarkupContent(6, "\r\n\t");
			builder.OpenElement(7, "div");
			builder.AddAttribute(8, "class", "av-tlosided-body");
			builder.AddContent(9, ChildContent);
			builder.CloseElement();
			builder.CloseElement();
		}
	}
}
