/*
 * Renders one dropdown menu entry as an li that wraps a button. A click goes through HandleClick
 * and is forwarded to OnClick. The button shows an optional icon and then Text, or ChildContent
 * when Text is empty.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace ObraZo.Orca.UI.Components.Menu
{
	public class AvContextMenuButton : ComponentBase
	{
		[Parameter]
		public RenderFragment ChildContent { get; set; }

		[Parameter]
		public string Icon { get; set; }

		[Parameter]
		public string Text { get; set; }

		[Parameter]
		public EventCallback<EventArgs> OnClick { get; set; }

		[Parameter]
		public bool Disabled { get; set; }

		/// <summary>
		/// Forwards the mouse event to the parent as EventArgs. Invoking an OnClick that was never
		/// set completes without doing anything.
		/// </summary>
		protected async Task HandleClick(EventArgs e)
		{
			await OnClick.InvokeAsync(e);
		}

		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			builder.OpenElement(0, "li");
			builder.AddAttribute(1, "role", "menuitem");
			builder.OpenElement(2, "button");
			builder.AddAttribute(3, "class", "dropdown-item");
			builder.AddAttribute(4, "type", "button");
			builder.AddAttribute(5, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, HandleClick));
			// When true, the button renders as disabled and the browser does not raise its click.
			// When false, the attribute is left out.
			builder.AddAttribute(6, "disabled", Disabled);
			if (string.IsNullOrEmpty(Icon) is false)
			{
				builder.OpenElement(7, "i");
				builder.AddAttribute(8, "class", Icon + " me-2");
				builder.CloseElement();
			}
			// A non-empty Text takes precedence over ChildContent, which is then not rendered.
			if (string.IsNullOrEmpty(Text) is false)
			{
				builder.AddContent(9, Text);
			}
			else
			{
				builder.AddContent(10, ChildContent);
			}
			builder.CloseElement();
			builder.CloseElement();
		}
	}
}
