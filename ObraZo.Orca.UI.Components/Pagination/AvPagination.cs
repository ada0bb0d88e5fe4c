/*
 * Renders Bootstrap pagination. OnInitialized maps the size and alignment enums to CSS classes
 * once. OnParametersSet rebuilds the pageLinks list through LoadPages on every parameter update,
 * and BuildRenderTree writes one li per LinkModel in that list. A click goes through
 * SelectedPageInternal, which updates CurrentPage and raises SelectedPageChanged. Each LinkModel
 * passes its text through NumberUtility with the current culture.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace ObraZo.Orca.UI.Components.Pagination
{
	public class AvPagination : ComponentBase
	{
		/// <summary>
		/// The number of total pages
		/// </summary>
		[Parameter]
		public int TotalPages { get; set; }

		[Parameter]
		public int CurrentPage { get; set; } = 1;

		/// <summary>
		/// The number of page numbers shown on each side of CurrentPage.
		/// </summary>
		[Parameter]
		public int Radius { get; set; } = 3;

		[Parameter]
		public string CssClass { get; set; } = "";

		[Parameter]
		public EventCallback<int> SelectedPageChanged { get; set; }

		[Parameter]
		public string NextTitle { get; set; } = Common.Resource.DataDictionary.Next;

		[Parameter]
		public string PreviousTitle { get; set; } = Common.Resource.DataDictionary.Previous;

		[Parameter]
		public string FirstTitle { get; set; } = Common.Resource.DataDictionary.First;

		[Parameter]
		public string LastTitle { get; set; } = Common.Resource.DataDictionary.Last;

		[Parameter]
		public bool ShowFirstLastButton { get; set; }

		private List<LinkModel> pageLinks;

		/// <summary>
		/// When true, which is the default, a pager that would show exactly one link is not
		/// rendered.
		/// </summary>
		[Parameter]
		public bool IsDontShowOnlyOnePage { get; set; } = true;

		[Parameter]
		public PaginationSizeEnum ComponentSize { get; set; }

		[Parameter]
		public PaginationAlignmentEnum ComponentAlignment { get; set; }

		/// <summary>
		/// Set only in OnInitialized, so later size or alignment changes are not applied.
		/// </summary>
		private string ComponentSizeClass = "";
		private string ComponentAlignmentClass = "";

		protected override void OnInitialized()
		{
			switch (ComponentSize)
			{
				case PaginationSizeEnum.Normal:
					ComponentSizeClass = "";
					break;
				case PaginationSizeEnum.Small:
					ComponentSizeClass = "pagination-sm";
					break;
				case PaginationSizeEnum.Larg:
					ComponentSizeClass = "pagination-lg";
					break;
			}
			switch (ComponentAlignment)
			{
				case PaginationAlignmentEnum.Default:
					ComponentAlignmentClass = "";
					break;
				case PaginationAlignmentEnum.Center:
					ComponentAlignmentClass = "justify-content-center";
					break;
				case PaginationAlignmentEnum.EndSide:
					ComponentAlignmentClass = "justify-content-end";
					break;
			}
		}


		protected override void OnParametersSet()
		{
			LoadPages();
		}

		private void LoadPages()
		{
			// A new list is built on every parameter update, so pageLinks always reflects the
			// current TotalPages and CurrentPage.
			pageLinks = new List<LinkModel>();
			if (ShowFirstLastButton)
			{
				if (TotalPages > 1)
				{
					pageLinks.Add(new LinkModel(1, CurrentPage != 1, FirstTitle));
				}
			}

			if (TotalPages > 1)
			{
				// On page 1 this link points at page 0, but it is created disabled, so
				// SelectedPageInternal ignores it.
				pageLinks.Add(new LinkModel(CurrentPage - 1, CurrentPage != 1, PreviousTitle));
			}

			for (var i = 1; i <= TotalPages; i++)
			{
				// Only pages within Radius of the current page are kept. For example, TotalPages
				// 10, CurrentPage 5 and Radius 3 keep pages 2 to 8.
				if (i < CurrentPage - Radius || i > CurrentPage + Radius)
				{
					continue;
				}

				// Number links are always enabled; Active marks the current page.
				pageLinks.Add(new LinkModel(i)
				{
					Active = CurrentPage == i
				});

			}
			if (TotalPages > 1)
			{
				// On the last page this link points one past TotalPages but is disabled.
				pageLinks.Add(new LinkModel(CurrentPage + 1, CurrentPage != TotalPages, NextTitle));
			}
			if (ShowFirstLastButton)
			{
				if (TotalPages > 1)
				{
					pageLinks.Add(new LinkModel(TotalPages, CurrentPage != TotalPages, LastTitle));
				}
			}
		}

		private async Task SelectedPageInternal(LinkModel link)
		{
			// Disabled links and the current page are ignored. The link list itself is rebuilt
			// only when OnParametersSet runs again, not here.
			if (link.Page != CurrentPage && link.Enabled)
			{
				CurrentPage = link.Page;
				await SelectedPageChanged.InvokeAsync(link.Page);
			}
		}

		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			// TotalPages 1 yields a single link for page 1, because the other links need more than
			// one page; that link is hidden unless IsDontShowOnlyOnePage is false. TotalPages 0
			// yields no links, so nothing is rendered.
			if ((pageLinks?.Count == 1 && IsDontShowOnlyOnePage is false) || pageLinks?.Count > 1)
			{
				builder.OpenElement(0, "nav");
				builder.AddAttribute(1, "aria-label", "Page navigation");
				builder.OpenElement(2, "ul");
				builder.AddAttribute(3, "class", "pagination py-1 mb-0 " + CssClass + " " + ComponentSizeClass + " " + ComponentAlignmentClass);
				if (pageLinks is not null)
				{
					foreach (var link in pageLinks)
					{
						builder.OpenElement(4, "li");
						// The foreach variable is a fresh variable on each pass, so each li's
						// lambda selects its own link.
						builder.AddAttribute(5, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SelectedPageInternal(link)));
						builder.AddAttribute(6, "class", link.CssClass);
						builder.OpenElement(7, "span");
						builder.AddAttribute(8, "class", "page-link");
						// The text is wrapped in MarkupString, so it is inserted as raw HTML
						// rather than encoded text.
						builder.AddContent(9, new MarkupString(link.Text));
						builder.CloseElement();
						builder.CloseElement();
					}
				}
				builder.CloseElement();
				builder.CloseElement();
			}
		}

		protected class LinkModel
		{
			private string text;
			/// <summary>
			/// Read by the Text setter, so it must be assigned before Text is set.
			/// </summary>
			private readonly CultureInfo currentCulture;

			/// <summary>
			/// This chains to the two-argument constructor, which passes page.ToString() as the
			/// text to the three-argument constructor.
			/// </summary>
			public LinkModel(int page) : this(page, true)
			{
				currentCulture = CultureInfo.CurrentCulture;
			}

			public LinkModel(int page, bool enabled) : this(page, enabled, page.ToString())
			{
				currentCulture = CultureInfo.CurrentCulture;
			}
			public LinkModel(int page, bool enabled, string text)
			{
				// This is assigned before Text below, because the Text setter reads currentCulture
				// when it converts the value.
				currentCulture = CultureInfo.CurrentCulture;
				Page = page;
				Enabled = enabled;
				Text = text;
			}

			public string Text
			{
				get
				{
					return text;
				}
				set
				{
					// Null or empty values are ignored, which leaves text unchanged; for a new
					// model, that means null.
					if (!string.IsNullOrEmpty(value))
						text = Assistant.NumberUtility.ConvertNumberByCulture(value, currentCulture);

				}
			}
			public int Page { get; set; }
			public bool Enabled { get; set; }
			public bool Active { get; set; }

			public string CssClass
			{
				get
				{
					// For an enabled, active link this yields "page-item  pointer  active". For an
					// inactive one, TrimEnd removes the trailing space, giving "page-item
					// pointer".
					return ("page-item " + (Enabled ? " pointer" : " disabled") + " " + (Active ? " active" : "")).TrimEnd();
				}
			}

		}
	}
}
