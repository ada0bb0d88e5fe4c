using ObraZo.Orca.Assistant;
using ObraZo.Orca.UI.Common.EnumDefintion;
using ObraZo.Orca.UI.Common.Resource;
using ObraZo.Orca.UI.Common.Skin;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ObraZo.Orca.UI.Components.Input
{
    /// <summary>
    /// A component for logical selection between several options
    /// </summary>
    /// <typeparam name="TKeyType">The selected item</typeparam>
    public class AvInputRadioList<TKeyType> : ComponentBase
    {
		/// <summary>
		/// Outer element's id, also the prefix of the items' ids
		/// </summary>
		[Parameter]
		public string? Id { get; set; }

		/// <summary>
		/// Name of the radio group
		/// </summary>
		[Parameter]
		public string GroupName { get; set; } = Utilities.GetSmallUniqueId();
		/// <summary>
		/// Background CSS class of the loading bar shown while there are no items
		/// </summary>
		[Parameter]
		public string LoadingBgCssClass { get; set; } = "";

		/// <summary>
		/// List item CSS class
		/// </summary>
		[Parameter]
		public string ItemCssClass { get; set; } = "mb-2";

		/// <summary>
		/// The displayed items
		/// </summary>
		[Parameter]
		public Dictionary<TKeyType, string>? DataItems { get; set; }

		/// <summary>
		/// Items for inability to select
		/// </summary>
		[Parameter]
		public Dictionary<TKeyType, string>? DisableItems { get; set; }

		/// <summary>
		/// The mechanism of not having dataitems and the need to display loading
		/// </summary>
		[Parameter]
		public bool ShowLoading { get; set; }

		/// <summary>
		/// The selected item
		/// </summary>
		[Parameter]
		public TKeyType SelectedData { get; set; }

		/// <summary>
		/// List display direction
		/// </summary>
		[Parameter]
		public UIDirectionEnum? ListDirection { get; set; }

		/// <summary>
		/// Show internal delete buttons
		/// </summary>
		[Parameter]
		public bool ShowUnselectButtons { get; set; }
		/// <summary>
		/// Has the possibility of searching
		/// </summary>
		[Parameter]
		public bool QuickSearch { get; set; }

		/// <summary>
		/// Theme Type
		/// </summary>
		[Parameter]
		public ThemeTypeEnum? Theme { get; set; }


		/// <summary>
		/// Render tree content in the search toolbar
		/// </summary>
		[Parameter]
		public RenderFragment? AppendTemplate { get; set; }

		/// <summary>
		/// On Selecting any item
		/// </summary>
		[Parameter]
		public EventCallback<TKeyType> SelectedDataChanged { get; set; }

		/// <summary>
		/// Outer CSS class
		/// </summary>
		[Parameter]
		public string? CssClass { get; set; }

		/// <summary>
		/// All Items are locked
		/// </summary>
		[Parameter]
		public bool Disabled { get; set; }

		private string themeClass;
		private Dictionary<TKeyType, string>? filteredDataItems;
		private string? quickSearchText;

		protected override void OnInitialized()
		{
			// A missing theme falls back to the default; the unselect button applies the same
			// default when a later parameter update sets Theme back to null.
			Theme ??= SkinHelper.GetDefaultTheme();
			themeClass = "av-rdo-"+SkinHelper.GetThemeClassByThemeType(Theme.Value);

			// The default is horizontal. The horizontal layout overwrites any CssClass and
			// ItemCssClass the caller passed in with a responsive grid.
			ListDirection ??= UIDirectionEnum.Horizontal;

			switch (ListDirection)
			{
				case UIDirectionEnum.Horizontal:
					CssClass = "row";
					ItemCssClass = "col-12 col-sm-6 col-md-4 col-lg-3";
					break;
			}
		}
		protected override void OnParametersSet()
		{
			// Every parameter update, including a parent re-render, reapplies the active search
			// filter to DataItems.
			filteredDataItems = DataItems;
			if (!string.IsNullOrEmpty(quickSearchText))
			{
				HandleQuickSearch(quickSearchText);
			}
		}
		protected async Task UpdateList(TKeyType key)
		{
			SelectedData = key;
			await SelectedDataChanged.InvokeAsync(SelectedData);
		}
		protected void HandleQuickSearch(string e)
		{
			quickSearchText = e;

			// The match is case-sensitive and uses the item labels, not the keys; an empty search
			// string matches every item.
			filteredDataItems = DataItems?.
				Where(x => x.Value.Contains(e))
				.ToDictionary(x => x.Key, x => x.Value);
		}
		protected async Task HandleRemoveSelectedData()
		{
			// Clearing sets the selection to default(TKeyType). For value-type keys that is a real
			// value such as 0, and it shows as selected when an item has that key.
			SelectedData = default!;
			await SelectedDataChanged.InvokeAsync(SelectedData);
		}
		private bool IsSelected(TKeyType key)
		{
			if (SelectedData is not null)
			{
				return SelectedData.Equals(key);
			}
			return false;
		}

		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			builder.OpenElement(0, "div");
			builder.AddAttribute(1, "id", Id);
			builder.AddAttribute(2, "class", CssClass + " " + themeClass);
			if (QuickSearch)
			{
				builder.OpenElement(3, "div");
				builder.AddAttribute(4, "class", "col-12 col-sm-6 col-md-4 col-lg-3");
				builder.OpenElement(5, "div");
				builder.AddAttribute(6, "class", "mb-2");
				builder.OpenComponent<AvInputText>(7);
				builder.AddAttribute(8, "MaxLength", 32);
				builder.AddAttribute(9, "PrependIconCssClass", "bi-sliders");
				builder.AddAttribute(10, "PlaceHolder", DataDictionary.SearchExpression);
				builder.AddAttribute(11, "ValueChanged", EventCallback.Factory.Create<string>(this, HandleQuickSearch));
				builder.CloseComponent();
				builder.CloseElement();

				// The loading bar is only drawn inside the search toolbar, so without QuickSearch
				// it never appears.
				if (DataItems == null && ShowLoading)
				{
					builder.OpenElement(12, "div");
					builder.AddAttribute(13, "class", "pos-absolute pos-fill o-50 mb-2 mx-3");
					builder.OpenElement(14, "div");
					builder.AddAttribute(15, "class", "progress h-100");
					builder.OpenElement(16, "div");
					builder.AddAttribute(17, "class", "progress-bar progress-bar-striped progress-bar-animated w-100 " + LoadingBgCssClass);
					builder.AddAttribute(18, "aria-valuemin", "0");
					builder.AddAttribute(19, "aria-valuemax", "100");
					builder.CloseElement();
					builder.CloseElement();
					builder.CloseElement();
				}
				builder.CloseElement();

				if (AppendTemplate != null || ShowUnselectButtons)
				{
					builder.OpenElement(20, "div");
					builder.AddAttribute(21, "class", "col-12 col-sm-6 col-md-8 col-lg-9");
					if (ShowUnselectButtons)
					{
						builder.OpenElement(22, "button");
						builder.AddAttribute(23, "type", "button");
						builder.AddAttribute(24, "class", "btn btn-" + SkinHelper.GetThemeClassByThemeType(Theme ?? SkinHelper.GetDefaultTheme()));
						builder.AddAttribute(25, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, HandleRemoveSelectedData));
						builder.OpenElement(26, "i");
						builder.AddAttribute(27, "class", "bi-trash");
						builder.CloseElement();
						builder.CloseElement();
					}
					if (AppendTemplate != null)
					{
						builder.AddContent(28, AppendTemplate);
					}
					builder.CloseElement();
				}
				// Full-width block that ends the toolbar row, so the items start on a new line.
				builder.AddMarkupContent(29, "<div class=\"w-100\"></div>");
			}

			if (DataItems != null)
			{
				foreach (var item in filteredDataItems!)
				{
					builder.OpenElement(30, "div");
					builder.AddAttribute(31, "class", $"form-check {ItemCssClass}".TrimEnd());
					builder.OpenElement(32, "input");
					// Item ids are Id followed by the key text, which is what joins each label to
					// its input. Two lists sharing an Id would produce the same ids.
					builder.AddAttribute(33, "id", Id + item.Key?.ToString());
					builder.AddAttribute(34, "class", "form-check-input");
					builder.AddAttribute(35, "type", "radio");
					builder.AddAttribute(36, "name", GroupName);
					builder.AddAttribute(37, "checked", IsSelected(item.Key));
					// The lambda captures the current item, so each radio reports its own key.
					builder.AddAttribute(38, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e => UpdateList(item.Key)));
					builder.AddAttribute(39, "disabled", Disabled || (DisableItems != null && DisableItems.ContainsKey(item.Key)));
					builder.CloseElement();
					builder.AddMarkupContent(40, "\r\n\t\t\t\t");
					builder.OpenElement(41, "label");
					builder.AddAttribute(42, "for", Id + item.Key?.ToString());
					builder.AddAttribute(43, "class", "form-check-label");
					builder.AddContent(44, item.Value);
					builder.CloseElement();
					builder.CloseElement();
				}
			}
			builder.CloseElement();
		}
	}
}
