/*
 * Renders a list of themed checkboxes from DataItems, with an optional quick-search box,
 * select-all and clear buttons, and an appended template. Selection lives in SelectedData, which
 * the handlers change in place, or create when it is null, and then hand back through
 * SelectedDataChanged. UpdateList toggles one key, HandleSelectAll copies every DataItems entry,
 * and HandleRemoveAll clears the selection. The search text is kept so that OnParametersSet can
 * reapply it to each new DataItems. BuildRenderTree lists filteredDataItems rather than DataItems.
 * OnInitialized sets the layout and theme classes once.
 */
using ObraZo.Orca.UI.Common.EnumDefintion;
using ObraZo.Orca.UI.Common.Resource;
using ObraZo.Orca.UI.Common.Skin;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace ObraZo.Orca.UI.Components.Input
{
    public class AvInputCheckList<TKeyType> : ComponentBase
    {
        [Parameter] public string Id { get; set; }
        /// <summary>
        /// Maps each key to its label text. A null value means the items are not loaded yet.
        /// </summary>
        [Parameter] public Dictionary<TKeyType, string> DataItems { get; set; }
        /// <summary>
        /// Only the keys are used, through ContainsKey. Any listed item is rendered disabled even
        /// when Disabled is false.
        /// </summary>
        [Parameter] public Dictionary<TKeyType, string> DisableItems { get; set; }
        [Parameter] public bool ShowLoading { get; set; } = false;
        [Parameter] public string LoadingBgCssClass { get; set; } = "";
        [Parameter] public bool ShowSelectButtons { get; set; } = true;

        /// <summary>
        /// The handlers change the parent's dictionary instance itself, not a copy, before raising
        /// SelectedDataChanged.
        /// </summary>
        [Parameter] public Dictionary<TKeyType, string> SelectedData { get; set; }
        [Parameter] public EventCallback<Dictionary<TKeyType, string>> SelectedDataChanged { get; set; }
        [Parameter] public UIDirectionEnum? ListDirection { get; set; }
        [Parameter] public string CssClass { get; set; }
        [Parameter] public string ItemCssClass { get; set; }
        [Parameter] public bool Disabled { get; set; }
        [Parameter] public bool QuickSearch { get; set; }
        [Parameter] public ThemeTypeEnum? Theme { get; set; }
        [Parameter] public RenderFragment  AppendTemplate { get; set; }

        private string themeClass;
        /// <summary>
        /// Same instance as DataItems while no search text is set. Once a search is set, it is a
        /// new filtered dictionary.
        /// </summary>
        private Dictionary<TKeyType, string> filteredDataItems;
        private string quickSearchText;
        #region Life Cycle
        protected override void OnInitialized()
        {
            Theme ??= SkinHelper.GetDefaultTheme();
            themeClass = "av-chk-" + SkinHelper.GetThemeClassByThemeType(Theme.Value);

            ListDirection ??= UIDirectionEnum.Horizontal;
            switch (ListDirection)
            {
                case UIDirectionEnum.Horizontal:
                    {
                        // The horizontal layout replaces any CssClass the parent passed with
                        // "row". The vertical layout keeps the parent's CssClass.
                        CssClass = "row";
                        if (string.IsNullOrWhiteSpace(ItemCssClass))
                            ItemCssClass = "col-12 col-sm-6 col-md-4 col-lg-3 mb-2";
                        break;
                    }
                case UIDirectionEnum.Vertical:
                    {
                        if (string.IsNullOrWhiteSpace(ItemCssClass))
                            ItemCssClass = "mb-2";
                        break;
                    }
            }
        }


        protected override void OnParametersSet()
        {
            // Every parameter update, including a parent re-render, reapplies the active
            // quick-search filter to DataItems.
            filteredDataItems = DataItems;
            // With empty search text, the list shows all of DataItems unfiltered.
            if (!string.IsNullOrEmpty(quickSearchText))
            {
                HandleQuickSearch(quickSearchText);
            }
        }



        #endregion


        #region Handle Events

        protected async Task HandleSelectAll()
        {
            if (SelectedData is not null)
                SelectedData.Clear();
            else
                SelectedData = new Dictionary<TKeyType, string>();

            // Copies all DataItems, not only the filtered ones, so an active search does not
            // narrow select-all.
            foreach (var item in DataItems)
                SelectedData.Add(item.Key, item.Value);

            await SelectedDataChanged.InvokeAsync(SelectedData);
        }

        protected async Task HandleRemoveAll()
        {
            // When SelectedData is null, the callback still fires, carrying null.
            SelectedData?.Clear();
            await SelectedDataChanged.InvokeAsync(SelectedData);
        }

        protected async Task UpdateList(TKeyType key, string title)
        {
            if (SelectedData is not null)
            {
                // Membership is tested by comparing key text. Example: with {1:"A"} selected,
                // toggling key 1 removes it, while toggling key 2 adds (2,"B").
                if (SelectedData.Keys.Any(x => x.ToString() == key.ToString()))
                    SelectedData.Remove(key);
                else
                    SelectedData.Add(key, title);
            }
            else
            {
                SelectedData = new Dictionary<TKeyType, string>();
                SelectedData.Add(key, title);
            }
            await SelectedDataChanged.InvokeAsync(SelectedData);
        }

        protected void HandleQuickSearch(string e)
        {
            quickSearchText = e;

            // The match is an ordinal, case-sensitive substring test on the label text, so "App"
            // matches "Apple" but not "apple". An empty string matches every item, which restores
            // the full list.
            filteredDataItems = DataItems?.Where(x => x.Value.Contains(e))
                .ToDictionary(x => x.Key, x => x.Value);
        }
        #endregion
        /// <summary>
        /// Uses the same text comparison as UpdateList and scans all selected keys for each
        /// rendered item.
        /// </summary>
        private bool IsSelected(TKeyType key)
        {
            return SelectedData is not null && SelectedData.Keys.Any(x => x.ToString() == key.ToString());
        }


        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "id", Id);
            __builder.AddAttribute(2, "class", CssClass);

            // The loading bar, the select buttons and the template all sit inside this block, so
            // none of them render without QuickSearch.
            if (QuickSearch)
            {
                __builder.OpenElement(3, "div");
                __builder.AddAttribute(4, "class", "col-12 col-sm-6 col-md-4 col-lg-3");
                __builder.OpenElement(5, "div");
                __builder.AddAttribute(6, "class", "mb-2");

                __builder.OpenComponent<AvInputText>(7);
                __builder.AddAttribute(8, "MaxLength", 32);
                __builder.AddAttribute(9, "PrependIconCssClass", "bi-sliders");
                __builder.AddAttribute(10, "PlaceHolder", DataDictionary.SearchExpression);
                __builder.AddAttribute(11, "ValueChanged", EventCallback.Factory.Create<string>(this, (string e) => HandleQuickSearch(e)));
                __builder.CloseComponent();

                __builder.CloseElement();

                // The overlay shows only while DataItems is still null.
                if (DataItems is null && ShowLoading)
                {
                    __builder.OpenElement(12, "div");
                    __builder.AddAttribute(13, "class", "pos-absolute pos-fill o-50 mb-2 mx-3");

                    __builder.OpenElement(14, "div");
                    __builder.AddAttribute(15, "class", "progress h-100");
                    __builder.OpenElement(16, "div");
                    __builder.AddAttribute(17, "class", "progress-bar progress-bar-striped progress-bar-animated w-100 " + LoadingBgCssClass);
                    __builder.AddAttribute(18, "aria-valuemin", "0");
                    __builder.AddAttribute(19, "aria-valuemax", "100");
                    __builder.CloseElement();
                    __builder.CloseElement();
                    __builder.CloseElement();
                }
                __builder.CloseElement();

                if (AppendTemplate is not null || ShowSelectButtons)
                {
                    __builder.OpenElement(20, "div");
                    __builder.AddAttribute(21, "class", "col-12 col-sm-6 col-md-8 col-lg-9");

                    if (ShowSelectButtons)
                    {
                        __builder.OpenElement(22, "button");
                        __builder.AddAttribute(23, "type", "button");
                        // A null Theme from a later parameter update falls back to the default.
                        __builder.AddAttribute(24, "class", "btn btn-" + SkinHelper.GetThemeClassByThemeType(this.Theme ?? SkinHelper.GetDefaultTheme()));
                        __builder.AddAttribute(25, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => HandleSelectAll()));
                        __builder.AddMarkupContent(26, "<i class=\"bi-check-square\"></i>");
                        __builder.CloseElement();
                        // Whitespace between the two buttons keeps the gap they would have in
                        // markup.
                        __builder.AddMarkupContent(27, "\r\n\t\t\t\t\t");
                        __builder.OpenElement(28, "button");
                        __builder.AddAttribute(29, "type", "button");
                        __builder.AddAttribute(30, "class", "btn btn-" + SkinHelper.GetThemeClassByThemeType(this.Theme ?? SkinHelper.GetDefaultTheme()));
                        __builder.AddAttribute(31, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => HandleRemoveAll()));
                        __builder.AddMarkupContent(32, "<i class=\"bi-square\"></i>");
                        __builder.CloseElement();
                    }

                    if (AppendTemplate is not null)
                    {
                        __builder.AddContent(33, AppendTemplate);
                    }

                    __builder.CloseElement();
                }
                // A full-width element in a Bootstrap row forces the checkbox items to start on a
                // new line.
                __builder.AddMarkupContent(34, "<div class=\"w-100\"></div>");
            }



            // The guard checks DataItems, but the loop reads filteredDataItems. OnParametersSet
            // keeps the two in step.
            if (DataItems is not null)
            {
                foreach (var item in filteredDataItems)
                {
                    __builder.OpenElement(35, "div");
                    __builder.AddAttribute(36, "class", ItemCssClass);
                    __builder.OpenElement(37, "label");
                    // Example: Id "lst" with key 7 gives "lst7", which pairs the label with its
                    // input.
                    __builder.AddAttribute(38, "for", Id + item.Key?.ToString());
                    __builder.AddAttribute(39, "class", "av-checkbox " + themeClass);
                    __builder.AddContent(40, item.Value);
                    if (IsSelected(item.Key))
                    {
                        __builder.OpenElement(41, "input");
                        __builder.AddAttribute(42, "id", Id + item.Key?.ToString());
                        __builder.AddAttribute(43, "type", "checkbox");
                        __builder.AddAttribute(44, "checked");
                        // The handler ignores the event's value and toggles based on the current
                        // SelectedData, using this iteration's key and title.
                        __builder.AddAttribute(45, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, (ChangeEventArgs e) => UpdateList(item.Key, item.Value)));
                        // Blazor leaves out a boolean attribute whose value is false, so enabled
                        // items get no disabled attribute.
                        __builder.AddAttribute(46, "disabled", Disabled || (DisableItems is not null && DisableItems.ContainsKey(item.Key)));
                        __builder.CloseElement();
                    }
                    else
                    {
                        __builder.OpenElement(47, "input");
                        __builder.AddAttribute(48, "id", Id + item.Key?.ToString());
                        __builder.AddAttribute(49, "type", "checkbox");
                        __builder.AddAttribute(50, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, (ChangeEventArgs e) => UpdateList(item.Key, item.Value)));
                        __builder.AddAttribute(51, "disabled", Disabled || (DisableItems is not null && DisableItems.ContainsKey(item.Key)));
                        __builder.CloseElement();
                    }
                    __builder.AddMarkupContent(52, "<span class=\"checkmark\"></span>");
                    __builder.CloseElement();
                    __builder.CloseElement();
                }
            }
            __builder.CloseElement();
        }
    }
}
