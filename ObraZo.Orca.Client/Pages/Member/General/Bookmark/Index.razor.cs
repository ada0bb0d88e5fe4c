/*
 * Lists the member's bookmarks and lets the member delete them. Initialization loads the full list
 * from the bookmark service. When the list component raises a Guid for deletion, DeleteItem passes
 * it to the service and then reloads the whole list, so the page is rebuilt from server data.
 * BuildRenderTree picks one of three views from DataItems: waiting while it is null, a no-data
 * message when it is empty, or the list otherwise.
 */
using ObraZo.Orca.Client.Component.Core.PageHeader;
using ObraZo.Orca.Client.Component.Core.NoData;
using ObraZo.Orca.Client.Component.Core.Waiting;
using ObraZo.Orca.Client.Infrastructure.PageBase;
using ObraZo.Orca.Client.Layout;
using ObraZo.Orca.Client.Services.General;
using ObraZo.Orca.Helpers.Infrastructure.Attributes;
using ObraZo.Orca.ViewModels.General.Bookmark;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Translation;
using ObraZo.Orca.Client.Component.General.Bookmark;

namespace ObraZo.Orca.Client.Pages.Member.General.Bookmark;

[Route("/member/bookmarks")]
[Roles(true, "MemberRole", "BookmarkRole")]
[Layout(typeof(MemberLayout))]
public class Index : MemberPage
{
    /// <summary>
    /// Null means the list has not loaded yet, while an empty list means it loaded with nothing to
    /// show. The render logic relies on that difference.
    /// </summary>
    private List<BookmarkInfoViewModel> DataItems;

    #region Init

    #region Inject

    [Inject]
    private BookmarkService BookmarkService { get; set; }
    [Inject]
    private WebAppSetting WebAppSetting { get; set; }

    #endregion

    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();

        await GetData();
    }

    private async Task DeleteItem(Guid id)
    {
        // The list is refetched only after the delete call completes, instead of removing the item
        // locally, so the view always comes from what the service returns.
        await BookmarkService.DeleteAsync(id);

        await GetData();
    }

    private async Task GetData()
    {
        DataItems = await BookmarkService.GetAsync();
        StateHasChanged();
    }
    #endregion

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "container-lg pos-relative");

        builder.OpenComponent<MemberPageHeaderDefault>(2);
        builder.AddAttribute(3, "PageTitle", DataDictionary.BookmarkList);
        builder.CloseComponent();

        if (DataItems != null)
        {
            if (DataItems.Count > 0)
            {
                builder.OpenComponent<BookmarkViewList1>(4);
                builder.AddAttribute(5, "DataItems", DataItems);
                builder.AddAttribute(6, "OnItemDeleting", EventCallback.Factory.Create<Guid>(this, DeleteItem));
                builder.CloseComponent();
            }
            else
            {
                builder.OpenComponent<NoDataDefault>(7);
                builder.CloseComponent();
            }
        }
        else
        {
            builder.OpenComponent<WaitingDefault>(8);
            builder.CloseComponent();
        }

        builder.CloseElement();
    }
}
