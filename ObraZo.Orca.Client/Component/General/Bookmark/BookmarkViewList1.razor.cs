/*
 * Renders a bookmark table with row number, title and creation date columns and per-row action
 * buttons, built by hand in BuildRenderTree. A button click first records the row's index through
 * ChangeSelectedIndex, which raises SelectedIndexChanged, and then raises the matching callback
 * with the bookmark's id so the parent can act on it. The rows come only from the DataItems
 * parameter.
 */
using ObraZo.Orca.Client.Component.Core.Table;
using ObraZo.Orca.Client.Infrastructure.Constant;
using ObraZo.Orca.Helpers.Enum.General;
using ObraZo.Orca.Translation;
using ObraZo.Orca.UI.Components.Button;
using ObraZo.Orca.ViewModels.General.Bookmark;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ObraZo.Orca.Client.Component.General.Bookmark;

public class BookmarkViewList1 : ComponentBase{
    int selectedIndex = -1;

    [Parameter] public List<BookmarkInfoViewModel> DataItems { get; set; }
    [Parameter] public Guid SelectedItemId { get; set; }
    [Parameter] public int SelectedIndex { get; set; }
    [Parameter] public EventCallback<Guid> OnSelectedItemIdChanged { get; set; }
    [Parameter] public EventCallback<Guid> OnItemDeleting { get; set; }
    [Parameter] public EventCallback<Guid> OnItemEdit { get; set; }
    [Parameter] public EventCallback<int> SelectedIndexChanged { get; set; }
   
    #region Action Method
    /// <summary>
    /// The parent gets the index change before the id change, because ChangeSelectedIndex is
    /// awaited first.
    /// </summary>
    protected async Task ViewData(Guid selectedId,int selectedIndex)
    {
        await  ChangeSelectedIndex(selectedIndex);

        await OnSelectedItemIdChanged.InvokeAsync(selectedId);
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
    #endregion

    #region Helper Method
    /// <summary>
    /// Assigns the parameter locally so the component's own value matches what it reports, then
    /// passes that same value to SelectedIndexChanged.
    /// </summary>
    private async Task ChangeSelectedIndex(int selectedIndex)
    {
        SelectedIndex = selectedIndex;
        await SelectedIndexChanged.InvokeAsync(SelectedIndex);
    }
    #endregion

    #region Render
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "table-responsive");
        builder.OpenElement(2, "table");
        builder.AddAttribute(3, "class", "table table-bordered table-striped table-hover table-sm");

        builder.OpenElement(4, "thead");
        builder.AddAttribute(5, "class", "thead-light");
        builder.OpenElement(6, "tr");
        builder.OpenElement(7, "th");
        builder.AddAttribute(8, "class", "index-col");
        builder.AddContent(9, DataDictionary.Row);
        builder.CloseElement();
        builder.OpenElement(11, "th");
        builder.AddAttribute(12, "scope", "col");
        builder.AddContent(13, DataDictionary.Title);
        builder.CloseElement();
        builder.OpenElement(15, "th");
        builder.AddAttribute(16, "scope", "col");
        builder.AddContent(17, DataDictionary.CreateDate);
        builder.CloseElement();
        builder.AddMarkupContent(18, "<th class=\"action-col-md\"></th>");
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(20, "tbody");
        // DataItems must be set before rendering, since a null list throws at Count; an empty list
        // renders only the header row.
        for (var index = 0; index < DataItems.Count; index++)
        {
            var entity = DataItems[index];
            // The index is copied on each pass so that every row's lambdas capture their own row's
            // index, not the loop variable; entity is declared inside the loop for the same
            // reason.
            var indexId = index;

            builder.OpenComponent<TR>(21);
            // Selected is true only for the row whose position equals the private selectedIndex
            // field, which starts at -1, so no row matches at first.
            builder.AddAttribute(22, "Selected", indexId == selectedIndex);
            builder.AddAttribute(23, "ChildContent", (RenderFragment)(row =>
            {
                row.OpenElement(24, "td");
                row.AddAttribute(25, "class", "index-col");
                // Converts the zero-based position to a one-based row number, so index 0 shows as
                // 1.
                row.AddContent(26, indexId + 1);
                row.CloseElement();

                row.OpenElement(28, "td");
                row.AddAttribute(29, "scope", "row");
                row.AddContent(30, entity.Title);
                row.CloseElement();

                row.OpenElement(32, "td");
                row.AddContent(33, entity.CreateDatePersian);
                row.CloseElement();

                row.OpenElement(35, "td");
                row.AddAttribute(36, "class", "action-col-md");
                // Only Article bookmarks get a view link, while every row gets a delete button.
                if (entity.PartType == BookmarkPartTypeEnum.Article)
                {
                    row.OpenComponent<AvViewLinkButton>(37);
                    // The link target is built from the bookmark's source index id and its title.
                    row.AddAttribute(38, "NavigateUrl", PageUrlConstants.GetSectionArticleDetailByIndexId(entity.SourceIndexId, entity.Title));
                    row.AddAttribute(39, "IconOnly", true);
                    // The click runs ViewData with this row's id and index.
                    row.AddAttribute(40, "OnClick", EventCallback.Factory.Create(this, () => ViewData(entity.Id, indexId)));
                    row.CloseComponent();
                }
                row.OpenComponent<AvDeleteButton>(41);
                row.AddAttribute(42, "IconOnly", true);
                // The delete callback is created in its EventArgs-typed form, unlike the view
                // button's callback.
                row.AddAttribute(43, "OnClick", EventCallback.Factory.Create<EventArgs>(this, () => DeleteData(entity.Id, indexId)));
                row.CloseComponent();
                row.CloseElement();
            }));
            builder.CloseComponent();
        }
        // Closes tbody, then the table, then the wrapping div, matching the order in which they
        // were opened.
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
    }
    #endregion
}
