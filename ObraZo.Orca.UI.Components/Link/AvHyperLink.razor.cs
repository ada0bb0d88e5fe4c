/*
 * Renders an anchor whose class string is worked out once in OnInitialized from CssClass and
 * FullWidth. Each render then adds href, the click callback, the optional class and the target.
 * The content is ChildContent when it is given; otherwise it is an optional icon followed by
 * Title.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using ObraZo.Orca.UI.Common.EnumDefintion;

namespace ObraZo.Orca.UI.Components.Link
{
	public class AvHyperLink : ComponentBase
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
		public OpenLinkTypeEnum LinkType { get; set; }

		[Parameter]
		public bool FullWidth { get; set; }
		[Parameter]
		public RenderFragment ChildContent { get; set; }
		[Parameter]
		public EventCallback OnLinkClick { get; set; }


		/// <summary>
		/// Set only in OnInitialized, so a later change to CssClass or FullWidth does not alter the
		/// rendered class.
		/// </summary>
		private string linkCssClass = "";

		protected override void OnInitialized()
		{
			linkCssClass = CssClass;
			if (FullWidth is true)
			{
				linkCssClass += " d-block";
			}
			// Trim drops the leading space when CssClass is empty, so "" with FullWidth becomes
			// "d-block" rather than " d-block".
			linkCssClass = linkCssClass.Trim();
		}

		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			int Sequence = 0;
			builder.OpenElement(++Sequence, "a");

			builder.AddAttribute(++Sequence, "href", NavigationUrl);
			builder.AddAttribute(++Sequence, "onclick", EventCallback.Factory.Create(this, OnLinkClick));

			// Skipped when the computed class is empty, so no empty class attribute is written.
			if (string.IsNullOrWhiteSpace(linkCssClass) is false)
			{
				builder.AddAttribute(++Sequence, "class", linkCssClass);
			}
			if (LinkType == OpenLinkTypeEnum.NewTab)
			{
				builder.AddAttribute(++Sequence, "target", "_blank");
			}

			// ChildContent replaces both the icon and the Title, so neither of them is rendered
			// when it is set.
			if (ChildContent is not null)
			{
				builder.AddContent(++Sequence, ChildContent);
			}
			else
			{
				if (string.IsNullOrWhiteSpace(IconCssClass) is false)
				{
					builder.OpenElement(++Sequence, "i");
					// The icon gets me-2 spacing so it sits apart from the Title text that follows
					// it.
					builder.AddAttribute(++Sequence, "class", IconCssClass + " me-2");
					builder.CloseElement();
				}
				builder.AddContent(++Sequence, Title);
			}
			builder.CloseElement();
		}
	}
}
