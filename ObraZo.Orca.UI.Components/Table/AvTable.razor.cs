/*
 * Renders a generic data table. OnInitialized composes the table's CSS classes and the
 * action-button column class once from the parameters. BuildRenderTree emits an optional caption
 * and header, one AvTableRow per item of DataItems, and an optional footer. Each row can show a
 * 1-based index cell, the caller's ItemTemplate, and view, edit and delete buttons. A button click
 * first updates SelectedIndex and raises SelectedIndexChanged, then raises the matching item
 * callback with the row's key, which is read by reflection from the property named by
 * KeyFieldName.
 */
using ObraZo.Orca.UI.Common.Resource;
using ObraZo.Orca.UI.Common.Skin;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.CompilerServices;
using Microsoft.AspNetCore.Components.Rendering;
using System.Reflection;

namespace ObraZo.Orca.UI.Components.Table;

public class AvTable<TItem> : ComponentBase
{
    [Parameter]
    public List<TItem>? DataItems { get; set; }

    /// <summary>
    /// -1 matches no row index, so by default no row is highlighted.
    /// </summary>
    [Parameter]
    public int SelectedIndex { get; set; } = -1;
    [Parameter]
    public EventCallback<int> SelectedIndexChanged { get; set; }

    /// <summary>
    /// Name of the TItem property read as each row's Guid key for the button callbacks.
    /// </summary>
    [Parameter]
    public string KeyFieldName { get; set; } = "Id";

    [Parameter]
    public string OutterTableCssClass { get; set; } = "table-responsive";

    [Parameter]
    public ThemeTypeEnum? Theme { get; set; }

    [Parameter]
    public bool ShowStripedRow { get; set; } = true;
    [Parameter]
    public bool ShowHoverEffect { get; set; } = true;

    [Parameter]
    public string TableCssClass { get; set; }
    [Parameter]
    public string TableHeaderCssClass { get; set; } = "thead-theme";
    [Parameter]
    public string TableFooterCssClass { get; set; }

    [Parameter]
    public ThemeTypeEnum? BorderTheme { get; set; }
    [Parameter]
    public bool ShowFullBorder { get; set; } = true;

    [Parameter]
    public bool ShowSmallPadding { get; set; } = true;
    [Parameter]
    public bool ShowIndexRow { get; set; } = true;

    [Parameter]
    public string AdditionalCssClass { get; set; }

    [Parameter]
    public string Caption { get; set; }
    [Parameter]
    public bool ShowCaptionTop { get; set; }
    [Parameter]
    public string CaptionCssClass { get; set; }

    /// <summary>
    /// Passed to every action button; when empty and AutoScrollToTop is set, it defaults to "#top".
    /// </summary>
    [Parameter]
    public string CallbackUrl { get; set; }
    [Parameter]
    public bool AutoScrollToTop { get; set; } = true;

    [Parameter]
    public RenderFragment? HeaderTemplate { get; set; }
    [Parameter]
    public RenderFragment<TItem>? ItemTemplate { get; set; }
    [Parameter]
    public RenderFragment? FooterTemplate { get; set; }

    [Parameter]
    public bool ShowButtons { get; set; } = true;
    [Parameter]
    public bool ShowViewButton { get; set; } = true;
    [Parameter]
    public bool ShowEditButton { get; set; } = true;
    [Parameter]
    public bool ShowDeleteButton { get; set; } = true;

    [Parameter]
    public EventCallback<Guid> OnItemView { get; set; }
    [Parameter]
    public EventCallback<Guid> OnItemDeleting { get; set; }
    [Parameter]
    public EventCallback<Guid> OnItemEdit { get; set; }


    #region Private Properties

    /// <summary>
    /// Each CSS fragment below starts with a space so they can be concatenated directly; they stay
    /// empty when their option is off.
    /// </summary>
    private string themeCssClass = "";
    private string stripCssClass = "";
    private string hoverCssClass = "";

    private string smallPaddingCssClass = "";
    private string borderCssClass = "";
    private string borderThemeCssClass = "";

    private string captionSideCssClass = "";

    /// <summary>
    /// Final class list for the table element, built once in OnInitialized.
    /// </summary>
    private string tableCssClass = "";
    /// <summary>
    /// Width class for the action column, chosen from how many buttons are shown; empty when none
    /// is.
    /// </summary>
    private string btnColCssClass = "";
    #endregion


    #region Internal Methods
    /// <summary>
    /// Runs once per component instance, so the classes computed here do not follow later parameter
    /// changes.
    /// </summary>
    protected override void OnInitialized()
    {
        base.OnInitialized();
        // A caller-supplied TableCssClass replaces the whole generated list, so the theme, stripe,
        // hover, padding, border and caption options are ignored in that case.
        if (string.IsNullOrEmpty(TableCssClass))
        {
            if (Theme != null)
                themeCssClass = $" table-{SkinHelper.GetThemeClassByThemeType((ThemeTypeEnum)Theme)}";
            else
                themeCssClass = " table-theme";

            if (ShowStripedRow)
                stripCssClass = " table-striped";

            if (ShowHoverEffect)
                hoverCssClass = " table-hover";

            if (ShowSmallPadding)
                smallPaddingCssClass = " table-sm";

            if (ShowFullBorder)
                borderCssClass = " table-bordered";

            if (BorderTheme != null)
                borderThemeCssClass = $" border-{SkinHelper.GetThemeClassByThemeType((ThemeTypeEnum)BorderTheme)}";

            if (ShowCaptionTop)
                captionSideCssClass = " caption-top";

            // Example: with Theme and BorderTheme unset and the other options at their defaults,
            // the result is "av-table table table-theme table-striped table-hover table-sm
            // table-bordered".
            tableCssClass = $"av-table table{themeCssClass}{stripCssClass}{hoverCssClass}{smallPaddingCssClass}{borderCssClass}{borderThemeCssClass}{captionSideCssClass}";
        }
        else
        {
            tableCssClass = TableCssClass;
        }
        // AdditionalCssClass is appended in both branches; TrimEnd drops the trailing space when
        // it is null or empty.
        tableCssClass = (tableCssClass + " " + AdditionalCssClass).TrimEnd();

        // Example: view and delete shown with edit hidden gives a count of 2 and "btn-col-2"; a
        // count of 0 matches no case and leaves the class empty.
        int buttonCount = (ShowViewButton == true ? 1 : 0);
        buttonCount = (ShowEditButton) ? buttonCount + 1 : buttonCount;
        buttonCount = (ShowDeleteButton) ? buttonCount + 1 : buttonCount;
        switch (buttonCount)
        {
            case 1:
                btnColCssClass = "btn-col-1"; break;
            case 2:
                btnColCssClass = "btn-col-2"; break;
            case 3:
                btnColCssClass = "btn-col-3"; break;
        }

        if (AutoScrollToTop && string.IsNullOrWhiteSpace(CallbackUrl))
            CallbackUrl = "#top";
    }

    /// <summary>
    /// Each action handler updates the selection before notifying the parent, so the selection
    /// change is raised before the item callback.
    /// </summary>
    protected async Task ViewData(Guid selectedId, int selectedIndex)
    {
        await ChangeSelectedIndex(selectedIndex);
        await OnItemView.InvokeAsync(selectedId);
    }
    protected async Task DeleteData(Guid selectedId, int selectedIndex)
    {
        await ChangeSelectedIndex(selectedIndex);
        await OnItemDeleting.InvokeAsync(selectedId);
    }
    protected async Task EditData(Guid selectedId, int selectedIndex)
    {
        await ChangeSelectedIndex(selectedIndex);
        await OnItemEdit.InvokeAsync(selectedId);
    }

    private async Task ChangeSelectedIndex(int selectedIndex)
    {
        // The local value is set and rendered immediately so the highlight moves even if the
        // parent does not bind SelectedIndex; the parent is then told through
        // SelectedIndexChanged.
        SelectedIndex = selectedIndex;
        StateHasChanged();
        await SelectedIndexChanged.InvokeAsync(SelectedIndex);
    }

    private Guid GetIdValue(TItem entity)
    {
        Guid id = Guid.Empty;

        Type sourceType = typeof(TItem);
        // The property is looked up by name on TItem at each call; a missing property yields
        // Guid.Empty, and a found one is unboxed as a Guid.
        PropertyInfo? propertyInfo = sourceType.GetProperty(KeyFieldName);
        if (propertyInfo != null)
        {
            id = (Guid)propertyInfo.GetValue(entity)!;
        }
        return id;
    }

    //The most general interface to build ui dynamically
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", OutterTableCssClass);

        __builder.OpenElement(2, "table");
        __builder.AddAttribute(3, "class", tableCssClass);

        if (!string.IsNullOrWhiteSpace(Caption))
        {
            __builder.OpenElement(4, "caption");
            __builder.AddAttribute(5, "class", CaptionCssClass);
            __builder.AddContent(6, Caption);
            __builder.CloseElement();
        }

        // The header row, including the index and button header cells, is rendered only when a
        // HeaderTemplate is given.
        if (HeaderTemplate != null)
        {
            __builder.OpenElement(7, "thead");
            __builder.AddAttribute(8, "class", TableHeaderCssClass);
            __builder.OpenElement(9, "tr");

            if (ShowIndexRow)
            {
                __builder.OpenElement(10, "th");
                __builder.AddAttribute(11, "class", "index-col");
                __builder.AddContent(12, DataDictionary.RowNo);
                __builder.CloseElement();
            }

            __builder.AddContent(13, HeaderTemplate);

            if (ShowButtons)
            {
                // The button header cell appears only when ShowButtons is set and at least one
                // button is enabled, matching the row cells below.
                if (ShowViewButton || ShowEditButton || ShowDeleteButton)
                {
                    __builder.OpenElement(14, "th");
                    __builder.AddAttribute(15, "class", btnColCssClass);
                    __builder.CloseElement();
                }
            }

            __builder.CloseElement();
            __builder.CloseElement();
        }

        __builder.OpenElement(16, "tbody");

        // A null DataItems renders an empty tbody.
        if (DataItems != null)
        {
            // Rows reuse the same sequence numbers on each iteration, so Blazor matches them by
            // position.
            for (int i = 0; i < DataItems.Count; i++)
            {
                var entity = DataItems[i];
                // A per-iteration copy is needed because the click lambdas below capture it;
                // capturing i itself would give every row the loop's final value.
                var indexId = i;
                __builder.OpenComponent(17, typeof(AvTableRow));
                // Example: SelectedIndex 2 highlights the third row.
                __builder.AddAttribute(18, "Selected", RuntimeHelpers.TypeCheck<bool>(indexId == SelectedIndex));
                __builder.AddAttribute(19, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    if (ShowIndexRow)
                    {
                        __builder2.OpenElement(20, "td");
                        __builder2.AddAttribute(21, "class", "index-col");
                        // The displayed number is 1-based: the first row shows 1.
                        __builder2.AddContent(22, indexId + 1);
                        __builder2.CloseElement();
                    }

                    // ItemTemplate must be set whenever DataItems holds items.
                    __builder2.AddContent(23, ItemTemplate!.Invoke(entity));

                    if (ShowButtons)
                    {
                        if (ShowViewButton || ShowEditButton || ShowDeleteButton)
                        {
                            __builder2.OpenElement(24, "td");
                            __builder2.AddAttribute(25, "class", btnColCssClass);
                            if (ShowViewButton)
                            {
                                __builder2.OpenComponent(26, typeof(ObraZo.Orca.UI.Components.Button.AvViewButton));
                                __builder2.AddAttribute(27, "IconOnly", RuntimeHelpers.TypeCheck<bool>(true));
                                __builder2.AddAttribute(28, "CallbackUrl", RuntimeHelpers.TypeCheck<string>(CallbackUrl));
                                // GetIdValue runs when the button is clicked, not while rendering.
                                __builder2.AddAttribute(29, "OnClick", RuntimeHelpers.TypeCheck<EventCallback<EventArgs>>(EventCallback.Factory.Create<EventArgs>(this, () => ViewData(GetIdValue(entity), indexId))));
                                __builder2.CloseComponent();
                            }
                            if (ShowEditButton)
                            {
                                __builder2.OpenComponent(30, typeof(ObraZo.Orca.UI.Components.Button.AvEditButton));
                                __builder2.AddAttribute(31, "IconOnly", RuntimeHelpers.TypeCheck<bool>(true));
                                __builder2.AddAttribute(32, "CallbackUrl", RuntimeHelpers.TypeCheck<string>(CallbackUrl));
                                __builder2.AddAttribute(33, "OnClick", RuntimeHelpers.TypeCheck<EventCallback<EventArgs>>(EventCallback.Factory.Create<EventArgs>(this, () => EditData(GetIdValue(entity), indexId))));
                                __builder2.CloseComponent();
                            }
                            if (ShowDeleteButton)
                            {
                                __builder2.OpenComponent(34, typeof(ObraZo.Orca.UI.Components.Button.AvDeleteButton));
                                __builder2.AddAttribute(35, "IconOnly", RuntimeHelpers.TypeCheck<bool>(true));
                                __builder2.AddAttribute(36, "CallbackUrl", RuntimeHelpers.TypeCheck<string>(CallbackUrl));
                                __builder2.AddAttribute(37, "OnClick", RuntimeHelpers.TypeCheck<EventCallback<EventArgs>>(EventCallback.Factory.Create<EventArgs>(this, () => DeleteData(GetIdValue(entity), indexId))));
                                __builder2.CloseComponent();
                            }
                            __builder2.CloseElement();
                        }
                    }
                }
                ));
                __builder.CloseComponent();
            }
        }

        // Closes tbody; the footer follows it inside the table.
        __builder.CloseElement();

        // FooterTemplate content is wrapped in a single footer row.
        if (FooterTemplate != null)
        {
            __builder.OpenElement(38, "tfoot");
            __builder.AddAttribute(39, "class", TableFooterCssClass);
            __builder.OpenElement(40, "tr");
            __builder.AddContent(41, FooterTemplate);
            __builder.CloseElement();
            __builder.CloseElement();
        }

        // Closes the table, then the outer div opened first.
        __builder.CloseElement();
        __builder.CloseElement();
    }

    #endregion

}
