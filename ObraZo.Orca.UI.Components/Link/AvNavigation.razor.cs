/*
 * Renders a Bootstrap breadcrumb: a nav holding an ol with one li per DataItems entry. Every entry
 * except the last becomes an anchor when it has a URL; the last entry is always plain text.
 * AddNewLink and RemoveLastItem change the same list object that was passed in as the parameter.
 */
using System.Collections.Generic;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ObraZo.Orca.UI.Components.Link
{
	public class AvNavigation : ComponentBase
	{
		[Parameter]
		public List<NavigationData> DataItems { get; set; }

		[Parameter]
		public string DividerCssClass { get; set; }

		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			int Sequence = 0;
			builder.OpenElement(++Sequence, "nav");
			builder.AddAttribute(++Sequence, "aria-label", "breadcrumb");
			// DividerCssClass is applied to the outer nav element, not to the ol list.
			if (string.IsNullOrEmpty(DividerCssClass) is false)
			{
				builder.AddAttribute(++Sequence, "class", DividerCssClass);
			}
			builder.OpenElement(++Sequence, "ol");
			builder.AddAttribute(++Sequence, "class", "breadcrumb");
			// A null DataItems renders an empty breadcrumb list.
			if (DataItems is not null)
			{
				for (int i = 0; i <= DataItems.Count - 1; i++)
				{
					builder.OpenElement(++Sequence, "li");
					builder.AddAttribute(++Sequence, "class", "breadcrumb-item");

					// The last item is never linked. For example, with three items that all have
					// URLs, indexes 0 and 1 become anchors and index 2 is rendered as text.
					if (string.IsNullOrEmpty(DataItems[i].NavigationUrl) is false && i != DataItems.Count - 1)
					{
						builder.OpenElement(++Sequence, "a");
						builder.AddAttribute(++Sequence, "href", DataItems[i].NavigationUrl);
						if (string.IsNullOrEmpty(DataItems[i].Icon) is false)
						{
							builder.OpenElement(++Sequence, "i");
							builder.AddAttribute(++Sequence, "class", DataItems[i].Icon);
							builder.CloseElement();
						}
						builder.AddContent(++Sequence, DataItems[i].Title);
						builder.CloseElement();
					}
					else
					{
						if (string.IsNullOrEmpty(DataItems[i].Icon) is false)
						{
							builder.OpenElement(++Sequence, "i");
							builder.AddAttribute(++Sequence, "class", DataItems[i].Icon);
							builder.CloseElement();
						}
						builder.AddContent(++Sequence, DataItems[i].Title);
					}

					builder.CloseElement();
				}
			}
			builder.CloseElement();
			builder.CloseElement();
		}

		/// <summary>
		/// Requires DataItems to be non-null, because Add is called on it directly with no null
		/// check.
		/// </summary>
		public void AddNewLink(string title, string url)
		{
			DataItems.Add(new NavigationData()
			{
				Title = title,
				NavigationUrl = url
			});
		}

		public void AddNewLink(NavigationData data)
		{
			DataItems.Add(data);
		}

		public void RemoveLastItem()
		{
			// The null-conditional check makes this do nothing for a null or empty list.
			if (DataItems?.Count > 0)
			{
				DataItems.RemoveAt(DataItems.Count - 1);
			}
		}
	}
}
