/*
 * Renders a themed, optionally searchable checkbox list built from a key-to-title dictionary and
 * reports selections back through SelectedData and SelectedDataChanged. DataItems holds the full
 * list and filteredDataItems holds what is shown. The DataItems setter and HandleQuickSearch keep
 * the two in step with the current search text. The Theme and ListDirection setters derive CSS
 * classes as they are assigned, and OnInitialized supplies defaults for whichever of the two is
 * left unset.
 */
using ObraZo.Orca.Translation;
using ObraZo.Orca.UI.Common.EnumDefintion;
using ObraZo.Orca.UI.Common.Skin;
using ObraZo.Orca.UI.Components.Input;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ObraZo.Orca.Client.Component.Auth.Role;

public class RoleCheckList2 : ComponentBase
{
    private ThemeTypeEnum theme;
    private string themeClass;
    private UIDirectionEnum listDirection;
    /// <summary>
    /// Records that ListDirection was assigned, because the enum's default value alone cannot show
    /// whether the parent passed one.
    /// </summary>
    private bool listDirectionSet;

    /// <summary>
    /// Subset of DataItems whose titles contain quickSearchText. It is DataItems itself when no
    /// search is active.
    /// </summary>
    private Dictionary<string, string> filteredDataItems;
    private string quickSearchText;

    [Parameter]
    public string Id { get; set; }

    private Dictionary<string, string> dataItems;

    [Parameter]
    public Dictionary<string, string> DataItems
    {
        get
        {
            return dataItems;
        }
        set
        {
            // Any assignment, including each parent re-render that passes DataItems, reapplies
            // the active search filter to the new dictionary.
            dataItems = value;
            filteredDataItems = value;
            if (!String.IsNullOrEmpty(quickSearchText))
            {
                HandleQuickSearch(quickSearchText);
            }
        }
    }

    [Parameter]
    public bool ShowLoading { get; set; }

    [Parameter]
    public Dictionary<string, string> SelectedData { get; set; }

    [Parameter]
    public EventCallback<Dictionary<string, string>> SelectedDataChanged { get; set; }


    [Parameter]
    public UIDirectionEnum ListDirection
    {
        get
        {
            return this.listDirection;
        }
        set
        {
            switch (value)
            {
                case UIDirectionEnum.Horizontal:
                {
                    // Horizontal overwrites CssClass and ItemCssClass with a responsive grid, e.g.
                    // col-lg-3 gives 12 / 3 = 4 items per row on large screens. Vertical and
                    // Standard leave both unchanged.
                    CssClass = "row";
                    ItemCssClass = "col-12 col-sm-6 col-md-4 col-lg-3";

                    break;
                }
                case UIDirectionEnum.Vertical:
                {
                    break;
                }

                case UIDirectionEnum.Standard:
                {
                    break;
                }
            }

            this.listDirection = value;
            listDirectionSet = true;
        }
    }

    [Parameter]
    public string ItemCssClass { get; set; } = "mb-2";

    [Parameter]
    public string CssClass { get; set; }

    [Parameter]
    public bool Disabled { get; set; }

    [Parameter]
    public bool QuickSearch { get; set; }

    [Parameter]
    public ThemeTypeEnum Theme
    {
        get
        {
            return this.theme;
        }
        set
        {
            theme = value;
            // Setting Theme also fills themeClass, so an empty themeClass in OnInitialized means
            // Theme was never assigned.
            themeClass = "av-chk-" + SkinHelper.GetThemeClassByThemeType(theme);
        }
    }

    protected override void OnInitialized()
    {
        if (String.IsNullOrEmpty(themeClass))
        {
            Theme = SkinHelper.GetDefaultTheme();
        }

        // The horizontal layout applies only when no ListDirection was given. It also replaces any
        // CssClass and ItemCssClass the parent passed.
        if (!listDirectionSet)
        {
            ListDirection = UIDirectionEnum.Horizontal;
        }
    }

    /// <summary>
    /// Toggles one key: a present key is removed and an absent one is added with its title. A null
    /// SelectedData is replaced by a new dictionary holding just that key. The dictionary is
    /// changed before SelectedDataChanged is raised with it, and the ChangeEventArgs value is not
    /// read.
    /// </summary>
    protected async Task UpdateList(ChangeEventArgs e, string key, string title)
    {
        if (SelectedData != null)
        {
            if (SelectedData.Keys.Where(x => x == key).Any())
            {
                SelectedData.Remove(key);
            }
            else
            {
                SelectedData.Add(key, title);
            }
        }
        else
        {
            SelectedData = new Dictionary<string, string>();
            SelectedData.Add(key, title);
        }

        await SelectedDataChanged.InvokeAsync(SelectedData);
    }

    protected void HandleQuickSearch(string e)
    {
        quickSearchText = e;

        if (DataItems == null)
        {
            return;
        }

        // Matching uses case-sensitive String.Contains on titles, e.g. searching Adm keeps Admin
        // but not admin. An empty search keeps every item, and keys are kept as they are.
        filteredDataItems = DataItems
            .Where(x => x.Value.Contains(e))
            .ToDictionary(x => x.Key, x => x.Value);
    }

    private bool IsSelected(string key)
    {
        bool result = false;

        if (SelectedData != null && SelectedData.Keys.Where(x => x == key).Any())
        {
            result = true;
        }

        return result;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "id", Id);
        builder.AddAttribute(2, "class", CssClass);

        if (QuickSearch)
        {
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "col-12 col-sm-6 col-md-4 col-lg-3");
            builder.OpenComponent<AvInputText>(5);
            builder.AddAttribute(6, "MaxLength", 32);
            builder.AddAttribute(7, "PlaceHolder", DataDictionary.SearchExpression);
            builder.AddAttribute(8, "ValueChanged", EventCallback.Factory.Create<string>(this, HandleQuickSearch));
            builder.AddAttribute(9, "PrependIconCssClass", "bi-sliders");
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(10, "\n<div class=\"w-100\"></div>");
        }

        // filteredDataItems is set together with DataItems in its setter, so a non-null DataItems
        // means there is a list to iterate. The loading image appears only while DataItems is null
        // and ShowLoading is true.
        if (DataItems != null)
        {
            foreach (var item in filteredDataItems)
            {
                builder.OpenElement(11, "div");
                builder.AddAttribute(12, "class", ItemCssClass);

                builder.OpenElement(13, "label");
                // Id plus key forms both the checkbox id and the label's for target, e.g. Id roles
                // and key 7 give roles7.
                builder.AddAttribute(14, "for", Id + item.Key);
                builder.AddAttribute(15, "class", "av-checkbox " + themeClass);
                builder.AddContent(16, item.Value);

                // The two branches keep the checked attribute off unselected boxes. Each callback
                // captures its own item, so a click toggles that row's key.
                if (IsSelected(item.Key))
                {
                    builder.OpenElement(17, "input");
                    builder.AddAttribute(18, "id", Id + item.Key);
                    builder.AddAttribute(19, "type", "checkbox");
                    builder.AddAttribute(20, "checked");
                    builder.AddAttribute(21, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e => UpdateList(e, item.Key, item.Value)));
                    builder.AddAttribute(22, "disabled", Disabled);
                    builder.CloseElement();
                }
                else
                {
                    builder.OpenElement(23, "input");
                    builder.AddAttribute(24, "id", Id + item.Key);
                    builder.AddAttribute(25, "type", "checkbox");
                    builder.AddAttribute(26, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e => UpdateList(e, item.Key, item.Value)));
                    builder.AddAttribute(27, "disabled", Disabled);
                    builder.CloseElement();
                }

                builder.AddMarkupContent(28, "<span class=\"checkmark\"></span>");
                builder.CloseElement();
                builder.CloseElement();
            }
        }
        else if (ShowLoading)
        {
            builder.OpenElement(29, "img");
            builder.AddAttribute(30, "src", "img/general/waiting/line-waiting.gif");
            builder.AddAttribute(31, "class", "mt-2");
            builder.CloseElement();
        }

        builder.CloseElement();
    }
}
