/*
 * Writes a fixed divider li as static markup, meant to sit between items inside the context menu's
 * ul.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ObraZo.Orca.UI.Components.Menu
{
	public class AvContextMenuDivider : ComponentBase
	{
		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			builder.AddMarkupContent(0, "<li><hr class=\"dropdown-divider\"></li>");
		}
	}
}
