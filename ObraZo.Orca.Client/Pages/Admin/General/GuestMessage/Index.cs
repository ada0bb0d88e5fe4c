/*
 * Admin page that lists guest messages a page at a time, shows one selected message, and deletes
 * messages after a confirmation dialog. On first load the paging state is set to page 1 with the
 * configured page size, and GetData fills DataItems and the total page count from the service.
 * Viewing a row fetches that message into SelectedDataItem, which is passed to the view component.
 * A delete request from the table or the view component only stores the id and opens the dialog.
 * Confirming deletes the message, reloads the list, and steps back a page if the current page is
 * now empty.
 */
using ObraZo.Orca.Client.Component.Core.NoData;
using ObraZo.Orca.Client.Component.Core.PageHeader;
using ObraZo.Orca.Client.Component.Core.Waiting;
using ObraZo.Orca.Client.Component.General.GuestMessage;
using ObraZo.Orca.Client.Infrastructure.PageBase;
using ObraZo.Orca.Client.Layout;
using ObraZo.Orca.Client.Services.General;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Translation;
using ObraZo.Orca.ViewModels.General.GuestMessage;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.Helpers.Infrastructure.Attributes;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using ObraZo.Orca.UI.Components.Table;
using ObraZo.Orca.UI.Components.Pagination;
using ObraZo.Orca.UI.Components.Dialog;

namespace ObraZo.Orca.Client.Pages.Admin.General.GuestMessage;

[Route("/admin/guest-message")]
[Roles(true, "GuestMessageRole")]
[Layout(typeof(AdminLayout))]
public class Index : AdminPage
{
    /// <summary>
    /// Total page count from the last load that returned a result. It is passed to the pager as
    /// TotalPages.
    /// </summary>
    private int guestMessageTotalPages;
    /// <summary>
    /// Assigned only by the reference capture at the end of BuildRenderTree, so it stays null until
    /// the page has rendered once.
    /// </summary>
    private AvConfirmationDialog DeleteConfirmation;
    /// <summary>
    /// Holds the id between DeleteItem and DeleteItemConfirmed. Cancelling leaves it set, but the
    /// next DeleteItem overwrites it.
    /// </summary>
    private Guid selectedIdToDelete;
    /// <summary>
    /// Shared paging state. PageNo is sent to the service on every load and is also shown to the
    /// pager as CurrentPage.
    /// </summary>
    private Pagination pagination = new Pagination();
    [Inject] private GuestMessageService GuestMessageService { get; set;}
    [Inject] private WebAppSetting WebAppSetting { get; set; }
    /// <summary>
    /// Null means no load has returned yet, so the waiting spinner shows. An empty list shows the
    /// no-data component instead.
    /// </summary>
    private IList<GuestMessageViewModel> DataItems { get; set; }
    /// <summary>
    /// Message shown by the view component. The component can replace it through DataItemChanged,
    /// and it is cleared after a successful delete.
    /// </summary>
    private GuestMessageViewModel SelectedDataItem { get; set; }

    #region Lifecycle Methods
    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();
        pagination.PageNo = 1;
        pagination.PageSize = WebAppSetting.GeneralSettings.DefaultPageSize;
        await GetData();
    }
    #endregion
    protected void FormDataItemChanged(GuestMessageViewModel e)
    {
        SelectedDataItem = e;
    }

    /// <summary>
    /// Fetches the message from the service by id instead of reusing the row object already in
    /// DataItems.
    /// </summary>
    protected async Task ShowItem(Guid Id)
    {
        SelectedDataItem = await GuestMessageService.GetByIdAsync(Id);
    }

    /// <summary>
    /// Deletes nothing itself; the actual delete happens only if the user confirms in the dialog.
    /// </summary>
    protected async Task DeleteItem(Guid Id)
    {
        selectedIdToDelete = Id;
        await DeleteConfirmation.Show();
    }
    protected async Task DeleteItemConfirmed()
    {
        // If the delete fails, the list and the selection stay as they are, and the dialog is
        // still hidden below.
        if (await GuestMessageService.DeleteAsync(selectedIdToDelete))
        {
            await GetData();
            // Example: page 3 held one message and it was deleted, so the reload returns an empty
            // list; PageNo drops to 2 and the list is loaded again. If DataItems is null, the
            // null-conditional check is false and no step back happens.
            if (DataItems?.Count == 0 && pagination.PageNo > 1)
            {
                pagination.PageNo--;
                await GetData();
            }
            // Clears the view panel even when the deleted message was not the one selected.
            SelectedDataItem = null;
        }
        DeleteConfirmation.Hide();
    }

    protected async Task GetGuestMessagesListPageChanged(int newPageIndex)
    {
        pagination.PageNo = newPageIndex;
        await GetData();
    }
    /// <summary>
    /// Loads the page in pagination.PageNo. A null result keeps the previous rows and page count.
    /// StateHasChanged runs in both cases so the page redraws.
    /// </summary>
    private async Task GetData()
    {
        // This empty instance is replaced right away by the service result.
        var serviceResult = new PaginatedResponse<IList<GuestMessageViewModel>>();
        serviceResult = await GuestMessageService.GetPaginatedAsync
                (
                    pagination
                );
        if (serviceResult != null)
        {
            DataItems = serviceResult.Data;
            guestMessageTotalPages = serviceResult.TotalPages;
        }
        StateHasChanged();
    }

    /// <summary>
    /// Sequence numbers are fixed constants tied to each call's position in the code, which Blazor
    /// uses to match elements between renders. Keep them unique and unchanged when editing.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "container-lg pos-relative");

        builder.OpenComponent<AdminPageHeaderDefault>(2);
        builder.AddAttribute(3, "PageTitle", DataDictionary.GuestMessage);
        builder.AddAttribute(4, "PageDescription", DataDictionary.GuestMessageDesc);
        builder.CloseComponent();

        builder.OpenComponent<GuestMessageViewData1>(6);
        builder.AddAttribute(7, "OnItemDeleting", EventCallback.Factory.Create<Guid>(this, DeleteItem));
        builder.AddAttribute(8, "DataItem", SelectedDataItem);
        builder.AddAttribute(9, "DataItemChanged", EventCallback.Factory.Create<GuestMessageViewModel>(this, FormDataItemChanged));
        builder.CloseComponent();

        // Only null counts as "still loading"; a loaded empty page falls to the no-data branch
        // below.
        if (DataItems != null)
        {
            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "av-data-list mt-3");
            builder.OpenComponent<AvTableHeader>(12);
            builder.CloseComponent();

            if (DataItems.Count > 0)
            {
                builder.OpenComponent<AvTable<GuestMessageViewModel>>(13);
                // ToList passes the table a new list rather than the DataItems instance itself.
                builder.AddAttribute(14, "DataItems", DataItems.ToList());
                builder.AddAttribute(15, "OnItemView", EventCallback.Factory.Create<Guid>(this, ShowItem));
                builder.AddAttribute(16, "ShowEditButton", false);
                builder.AddAttribute(17, "OnItemDeleting", EventCallback.Factory.Create<Guid>(this, DeleteItem));
                builder.AddAttribute(18, "HeaderTemplate", (RenderFragment)(header =>
                {
                    header.OpenComponent<AvTableHead>(19);
                    header.AddAttribute(20, "Text", DataDictionary.CreateDate);
                    header.CloseComponent();
                    header.OpenComponent<AvTableHead>(22);
                    header.AddAttribute(23, "Text", DataDictionary.PersonalName);
                    header.CloseComponent();
                    header.OpenComponent<AvTableHead>(25);
                    header.AddAttribute(26, "Text", DataDictionary.MessageSubject);
                    header.CloseComponent();
                    header.OpenComponent<AvTableHead>(28);
                    header.AddAttribute(29, "Text", DataDictionary.Category);
                    header.CloseComponent();
                }));
                // Builds one row per message, with cells in the same order as the four header
                // cells above.
                builder.AddAttribute(30, "ItemTemplate", (RenderFragment<GuestMessageViewModel>)(guestMessage => row =>
                {
                    row.OpenComponent<AvTableCol>(31);
                    row.AddAttribute(32, "Text", guestMessage.CreateDatePersian);
                    row.CloseComponent();
                    row.OpenComponent<AvTableCol>(34);
                    row.AddAttribute(35, "Text", guestMessage.PersonalName);
                    row.CloseComponent();
                    row.OpenComponent<AvTableCol>(37);
                    row.AddAttribute(38, "Text", guestMessage.MessageSubject);
                    row.CloseComponent();
                    row.OpenComponent<AvTableCol>(40);
                    row.AddAttribute(41, "Text", guestMessage.Category.Title);
                    row.CloseComponent();
                }));
                builder.CloseComponent();

                // The pager is rendered only when the current page has rows.
                builder.OpenComponent<AvPagination>(42);
                builder.AddAttribute(43, "CurrentPage", pagination.PageNo);
                builder.AddAttribute(44, "TotalPages", guestMessageTotalPages);
                builder.AddAttribute(45, "SelectedPageChanged", EventCallback.Factory.Create<int>(this, GetGuestMessagesListPageChanged));
                builder.CloseComponent();
            }
            else
            {
                builder.OpenComponent<NoDataDefault>(46);
                builder.CloseComponent();
            }
            builder.CloseElement();
        }
        else
        {
            builder.OpenComponent<WaitingDefault>(47);
            builder.CloseComponent();
        }
        builder.CloseElement();

        builder.OpenComponent<AvConfirmationDialog>(49);
        builder.AddAttribute(50, "OnConfirm", EventCallback.Factory.Create(this, DeleteItemConfirmed));
        // Cancel only hides the dialog; nothing is deleted.
        builder.AddAttribute(51, "OnCancel", EventCallback.Factory.Create(this, () => { DeleteConfirmation.Hide(); }));
        builder.AddAttribute(52, "Title", SystemMessages.Message2001Title);
        builder.AddAttribute(53, "ChildContent", (RenderFragment)(content =>
        {
            content.AddContent(54, SystemMessages.Message2001);
        }));
        // Stores the dialog instance so DeleteItem and DeleteItemConfirmed can call Show and Hide
        // on it.
        builder.AddComponentReferenceCapture(55, value => DeleteConfirmation = (AvConfirmationDialog)value);
        builder.CloseComponent();
    }
}
