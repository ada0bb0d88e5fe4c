/*
 * Renders one entry of a one-sided timeline: a themed wrapper with an icon column and a body
 * holding the Label as a badge title, the Data text through AvTextView and the Date as a subtitle.
 */
using ObraZo.Orca.UI.Common.Skin;
using ObraZo.Orca.UI.Components.Viewer;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ObraZo.Orca.UI.Components.Timeline
{
	public class AvTimelineOnesidedContent : ComponentBase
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
		/// The title of the event
		/// </summary>
		[Parameter] public string? Label { get; set; }
		/// <summary>
		/// The description of the event
		/// </summary>
		[Parameter] public string? Data { get; set; }
		/// <summary>
		/// The event date
		/// </summary>
		[Parameter] public string? Date { get; set; }

		/// <summary>
		/// The theme class is worked out once, in OnInitialized, so a Theme value changed by the
		/// parent after that does not change the rendered class.
		/// </summary>
		protected override void OnInitialized()=> themeCssClass = SkinHelper.GetThemeClassByThemeType(Theme);	

		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			builder.OpenElement(0, "div");
			builder.AddAttribute(1, "class", "av-tlosided-item " + themeCssClass);
			builder.OpenElement(2, "div");
			builder.AddAttribute(3, "class", "av-tlosided-icon");
			// The icon element is emitted even when IconCssClass is not set.
			builder.OpenElement(4, "i");
			builder.AddAttribute(5, "class", IconCssClass);
			builder.CloseElement();
			builder.CloseElement();
			builder.AddMarkupContent(6, "\r\n\t");
			builder.OpenElement(7, "div");
			builder.AddAttribute(8, "class", "av-tlosided-body");
			builder.OpenElement(9, "h4");
			builder.AddAttribute(10, "class", "av-tlosided-title");
			builder.OpenElement(11, "span");
			builder.AddAttribute(12, "class", "badge");
			builder.AddContent(13, Label);
			builder.CloseElement();
			builder.CloseElement();
			builder.AddMarkupContent(14, "\r\n\t\t");
			builder.OpenElement(15, "p");
			// Unlike the linear timeline item, ShowEmptyText is left at AvTextView's default here.
			builder.OpenComponent<AvTextView>(16);
			builder.AddAttribute(17, "Text", Data);
			builder.CloseComponent();
			builder.CloseElement();
			builder.AddMarkupContent(18, "\r\n\t\t");
			builder.OpenElement(19, "p");
			builder.AddAttribute(20, "class", "av-tlosided-subtitle");
			builder.AddContent(21, Date);
			builder.CloseElement();
			builder.CloseElement();
			builder.CloseElement();
		}
    }
}
