/*
 * Renders a landing banner from a view model: a div styled with the item's background colour, an
 * optional photo as background image and optional tiling, wrapping a heading with the title and a
 * paragraph with the description.
 */
using ObraZo.Orca.ViewModels.General.PortalLanding;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ObraZo.Orca.Client.Component.General.PortalLanding
{
	public class PortalLandingView1 : ComponentBase
	{
		[Parameter]
		public PortalLandingViewModel DataItem { get; set; }

		[Parameter]
		public string CssClass { get; set; } = "center";

		[Parameter]
		public string HeaderCssClass { get; set; } = "h1";

		[Parameter]
		public string DescriptionCssClass { get; set; } = "text-muted";

        [Parameter]
        public bool RepeatBackground { get; set; }

		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			// With no data item the component renders nothing at all.
			if (DataItem == null)
				return;

			string backgroundImage = DataItem.PhotoAttachment != null
				? "background-image:url(" + DataItem.PhotoAttachment.Data + ")"
				: "";
			string backgroundRepeat = RepeatBackground ? "background-repeat:repeat" : "";
			// For example, ColorCode "#fff" with no photo and repeat off gives
			// "background-color:#fff;;", because empty parts still leave their separators.
			string style = "background-color:" + DataItem.ColorCode + ";" + backgroundImage + ";" + backgroundRepeat;

			// Sequence numbers are fixed literals so Blazor's diff can match elements between
			// renders.
			builder.OpenElement(0, "div");
			builder.AddAttribute(1, "class", CssClass);
			builder.AddAttribute(2, "style", style);

			builder.OpenElement(3, "h1");
			builder.AddAttribute(4, "class", HeaderCssClass);
			builder.AddContent(5, DataItem.Title);
			builder.CloseElement();

			builder.AddMarkupContent(6, "\r\n\t\t");

			builder.OpenElement(7, "p");
			builder.AddAttribute(8, "class", DescriptionCssClass);
			builder.AddContent(9, DataItem.Description);
			builder.CloseElement();

			builder.CloseElement();
		}
    }
}
