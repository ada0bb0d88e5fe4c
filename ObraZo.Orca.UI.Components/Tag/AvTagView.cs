using ObraZo.Orca.UI.Common.Skin;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace ObraZo.Orca.UI.Components.Tag
{
	/// <summary>
	/// Shows a delimited tag string as badges, either as plain text or as links, with optional
	/// remove buttons.
	/// </summary>
	public class AvTagView : ComponentBase
	{
		/// <summary>
		/// Drawing css class
		/// </summary>
		[Parameter] public string CssClass { get; set; } = "form-control";
		/// <summary>
		/// Set css Icon class
		/// </summary>
		[Parameter] public string IconCssClass { get; set; } = "bi-bookmark";
		/// <summary>
		/// Set css item class
		/// </summary>
		[Parameter] public string ItemCssClass { get; set; } = "rounded";
		/// <summary>
		/// Set tag data, it can use any delete char if not comma,  use comme DelimitedChar to set the char 
		/// </summary>
		[Parameter] public string? DataItem { get; set; }
		/// <summary>
		/// Set navigate url to each item when click on tag
		/// </summary>
		[Parameter] public string? NavigateUrl { get; set; }
		/// <summary>
		/// Set naviagate url by template. It is required NavigateUrlMatch and [TAG] in tempate.<br/>
		/// Tempate sample: "https://github.com/search?q=[TAG]&type=repositories" 
		/// </summary>
		[Parameter] public string? NavigateUrlTemplate { get; set; }
		/// <summary>
		/// Set delimited char, default char is comma
		/// </summary>
		[Parameter] public char DelimitedChar { get; set; } = ',';
		/// <summary>
		/// Set the remove button visible or not
		/// </summary>
		[Parameter] public bool ShowRemove { get; set; }
		/// <summary>
		/// Set remove button theme
		/// </summary>
		[Parameter] public ThemeTypeEnum RemoveButtonTheme { get; set; }
		/// <summary>
		/// Theme
		/// </summary>
		[Parameter] public ThemeTypeEnum Theme { get; set; }
		/// <summary>
		/// Return tags data when remove tag
		/// </summary>
		[Parameter] public EventCallback<string> DataItemChanged { get; set; }

		/// <summary>
		/// Set match string in the urlTemplate, default is [TAG]
		/// </summary>
		[Parameter] public string NavigateUrlMatch { get; set; } = "[TAG]";
		private string themeCssClass = "";
		private string removeBtnCssClass = "btn-primary";
		private string[]? tags;
		/// <summary>
		/// Both theme classes are worked out only once, so later changes to Theme or
		/// RemoveButtonTheme are not shown.
		/// </summary>
		protected override void OnInitialized()
		{
			themeCssClass = $"av-tag-{SkinHelper.GetThemeClassByThemeType(Theme)}";
			removeBtnCssClass = $"btn-{SkinHelper.GetThemeClassByThemeType(RemoveButtonTheme)}";
		}
		protected override void OnParametersSet()
		{
			// An empty or whitespace DataItem shows "-". Otherwise the string is split as it is,
			// so "a,,b" gives an empty middle badge.
			if (!string.IsNullOrWhiteSpace(DataItem))
			{
				tags = DataItem.Split(DelimitedChar);
			} else
			{
				tags = null;
			}
		}

		protected async Task RemoveTag(string tag)
		{
			// Removes every item equal to the clicked one, so duplicates go together. The local
			// array changes before the owner is told, so the badge disappears right away.
			tags = tags?.Where(x => x != tag).ToArray();
			if(tags != null && tags.Length > 0)
			{
				DataItem = string.Join(DelimitedChar, tags);
			} else
			{
				// An empty result is sent back as "" and not null. The next parameter set then
				// turns it into the "-" placeholder.
				DataItem = "";
			}

		    await DataItemChanged.InvokeAsync(DataItem);
		}

		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			builder.OpenElement(0, "div");
			builder.AddAttribute(1, "class", CssClass);
			if (tags != null)
			{
				builder.OpenElement(2, "div");
				builder.AddAttribute(3, "class", "list-tags");
				foreach (var tag in tags)
				{
					builder.OpenElement(4, "span");
					builder.AddAttribute(5, "class", $"av-tag {themeCssClass} {ItemCssClass}");
					// A badge becomes a link only if NavigateUrl has a non-blank value or
					// NavigateUrlTemplate is non-empty.
					if (string.IsNullOrWhiteSpace(NavigateUrl) && string.IsNullOrEmpty(NavigateUrlTemplate))
					{
						if (!string.IsNullOrEmpty(IconCssClass))
						{
							builder.OpenElement(6, "i");
							builder.AddAttribute(7, "class", $"{IconCssClass} me-1");
							builder.CloseElement();
						}
						builder.AddContent(8, tag);
					}
					else
					{
						// The template takes precedence over NavigateUrl. Example: NavigateUrl
						// "/tags" with tag "net" gives "/tags/net". The tag is put in without URL
						// encoding.
						var url = string.IsNullOrEmpty(NavigateUrlTemplate)
							? $"{NavigateUrl}/{tag}"
							: NavigateUrlTemplate.Replace(NavigateUrlMatch, tag);
						builder.OpenElement(9, "a");
						builder.AddAttribute(10, "href", url);
						if (!string.IsNullOrEmpty(IconCssClass))
						{
							builder.OpenElement(11, "i");
							builder.AddAttribute(12, "class", $"{IconCssClass} me-1");
							builder.CloseElement();
						}
						builder.AddContent(13, tag);
						builder.CloseElement();
					}
					if (ShowRemove)
					{
						builder.OpenElement(14, "button");
						builder.AddAttribute(15, "class", $"btn btn-sm ms-1 {removeBtnCssClass}");
						builder.AddAttribute(16, "type", "button");
						builder.AddAttribute(17, "title", "remove");
						// The lambda captures this pass's tag, so each button removes its own
						// item.
						builder.AddAttribute(18, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, e => RemoveTag(tag)));
						builder.OpenElement(19, "i");
						builder.AddAttribute(20, "class", "bi-trash");
						builder.CloseElement();
						builder.CloseElement();
					}
					builder.CloseElement();
				}
				builder.CloseElement();
			}
			else
			{
				builder.AddContent(21, "-");
			}
			builder.CloseElement();
		}
	}
}
