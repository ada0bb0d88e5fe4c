/*
 * Renders a non-clickable text entry for a dropdown menu, as a span inside an li. It shows Text
 * when that is non-empty and ChildContent otherwise.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ObraZo.Orca.UI.Components.Menu
{
	public class AvContextMenuText : ComponentBase
	{
		[Parameter]
		public RenderFragment ChildContent { get; set; }

		[Parameter]
		public string Text { get; set; }

		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			builder.OpenElement(0, "li");
			builder.OpenElement(1, "span");
			// Bootstrap's dropdown-item-text class styles the entry like a menu item but without
			// hover or click behaviour.
			builder.AddAttribute(2, "class", "dropdown-item-text");
			if (string.IsNullOrEmpty(Text) is false)
			{
				builder.AddContent(3, Text);
			}
			else
			{
				builder.AddContent(4, ChildContent);
			}
			builder.CloseElement();
			builder.CloseElement();
		}
	}
}
