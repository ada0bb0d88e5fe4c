using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ObraZo.Orca.UI.Components.Menu
{
	/// <summary>
	/// Menu item rendered as a link to NavigateUrl.
	/// </summary>
	public class AvContextMenuLink : ComponentBase
	{
		[Parameter]
		public RenderFragment ChildContent { get; set; }

		[Parameter]
		public string Icon { get; set; }

		[Parameter]
		public string Text { get; set; }

		[Parameter]
		public string NavigateUrl { get; set; }

		[Parameter]
		public bool Disabled { get; set; }

		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			builder.OpenElement(0, "li");
			builder.AddAttribute(1, "role", "menuitem");
			builder.OpenElement(2, "a");
			builder.AddAttribute(3, "href", Disabled ? null : NavigateUrl);
			builder.AddAttribute(4, "class", Disabled ? "dropdown-item disabled" : "dropdown-item");
			// Bootstrap styles "disabled" on buttons; on an anchor the attribute does not stop
			// navigation, so the href is omitted and the "disabled" class is used instead.
			builder.AddAttribute(5, "aria-disabled", Disabled ? "true" : null);
			if (string.IsNullOrEmpty(Icon) is false)
			{
				builder.OpenElement(6, "i");
				builder.AddAttribute(7, "class", Icon + " me-2");
				builder.CloseElement();
			}
			if (string.IsNullOrEmpty(Text) is false)
			{
				builder.AddContent(8, Text);
			}
			else
			{
				builder.AddContent(9, ChildContent);
			}
			builder.CloseElement();
			builder.CloseElement();
		}
	}
}
