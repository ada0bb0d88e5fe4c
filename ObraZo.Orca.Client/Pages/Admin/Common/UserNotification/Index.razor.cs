/*
 * Shows notifications from UserNotificationService.GetByUserIdAsync one page at a time. On
 * initialization the page number is set to 1 and the page size is taken from the general settings,
 * then GetNotifications fetches the first page. When AvPagination reports a page change, the same
 * fetch runs again with the new number. The shared pagination object, DataItems and
 * notificationTotalPages carry state from the fetch to BuildRenderTree, which uses them to choose
 * between the list, the no-data view and the waiting view.
 */
using ObraZo.Orca.Client.Component.Common.UserNotification;
using ObraZo.Orca.Client.Component.Core.NoData;
using ObraZo.Orca.Client.Component.Core.PageHeader;
using ObraZo.Orca.Client.Component.Core.Waiting;
using ObraZo.Orca.Client.Infrastructure.PageBase;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Layout;
using ObraZo.Orca.Client.Services.Common;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.Translation;
using ObraZo.Orca.UI.Components.Button;
using ObraZo.Orca.UI.Components.Container;
using ObraZo.Orca.UI.Components.Dialog;
using ObraZo.Orca.UI.Components.Pagination;
using ObraZo.Orca.ViewModels.Common.UserNotification;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;

namespace ObraZo.Orca.Client.Pages.Admin.Common.UserNotification;

[Route("/admin/notifications")]
[Layout(typeof(AdminLayout))]
public class Index : AdminPage
{
    [Inject]
    private UserNotificationService UserNotificationService { get; set; }

    [Inject]
    private WebAppSetting WebAppSetting { get; set; }

    private IList<UserNotificationViewModel> DataItems;


    private Pagination pagination = new Pagination();
    /// <summary>
    /// Read only when DataItems is empty: false selects WaitingDefault and true selects
    /// NoDataDefault.
    /// </summary>
    bool ListDataBound;
    int notificationTotalPages = 0;
    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();
        pagination.PageNo = 1;
        pagination.PageSize = WebAppSetting.GeneralSettings.DefaultPageSize;
        // The list starts empty and ListDataBound is already true, so any render before the fetch
        // completes shows NoDataDefault rather than the waiting view.
        DataItems = new List<UserNotificationViewModel>();

        ListDataBound = true;

        await GetNotifications();
    }

    /// <summary>
    /// Runs through NotificationList1's OnUpdateNotification callback. It only sends the item to
    /// EditAsync; the page is not fetched again and pagination is left as it is.
    /// </summary>
    protected async Task HandleUpdateNotification(UserNotificationViewModel notification)
    {
        await UserNotificationService.EditAsync(notification);
    }

    protected async Task NotificationListPageChanged(int newPageIndex)
    {
        // Stored first because GetNotifications reads the page number from the shared pagination
        // object.
        pagination.PageNo = newPageIndex;
        await GetNotifications();
    }

    private async Task GetNotifications()
    {
        var response = new PaginatedResponse<IList<UserNotificationViewModel>>();
        response = await UserNotificationService.GetByUserIdAsync(pagination);
        // A null response keeps the previous page's items and page count. A non-null response
        // whose Data is null makes DataItems null, which renders NoDataDefault.
        if (response != null)
        {
            DataItems = response.Data;
            notificationTotalPages = response.TotalPages;
        }

        // Re-renders so that the new items and total pages reach the list and the pager.
        StateHasChanged();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "container-lg pos-relative");

        builder.OpenComponent<AdminPageHeaderDefault>(2);
        builder.AddAttribute(3, "PageTitle", DataDictionary.Notifications);
        builder.CloseComponent();

        if (DataItems != null)
        {
            if (DataItems.Count > 0)
            {
                // The list and the pager are built as one fragment and passed as AvContainer's
                // ChildContent. The closure reads the fields when it renders, not when it is
                // created.
                RenderFragment containerContent = content =>
                {
                    content.OpenComponent<NotificationList1>(0);
                    // ToList gives the child a new list on every render.
                    content.AddAttribute(1, "DataItems", DataItems.ToList());
                    content.AddAttribute(9, "OnUpdateNotification", EventCallback.Factory.Create<UserNotificationViewModel>(this, HandleUpdateNotification));
                    content.AddAttribute(2, "RoleType", CurrentUserRoleType);
                    content.AddAttribute(3, "SeenIconCssClass", "bi-envelope-open text-info");
                    content.AddAttribute(4, "UnSeenIconCssClass", "bi-envelope text-danger");
                    content.CloseComponent();

                    content.OpenComponent<AvPagination>(5);
                    content.AddAttribute(6, "CurrentPage", pagination.PageNo);
                    content.AddAttribute(7, "TotalPages", notificationTotalPages);
                    content.AddAttribute(8, "SelectedPageChanged", EventCallback.Factory.Create<int>(this, NotificationListPageChanged));
                    content.CloseComponent();
                };

                builder.OpenComponent<AvContainer>(4);
                builder.AddAttribute(5, "ChildContent", containerContent);
                builder.CloseComponent();
            }
            else if (!ListDataBound)
            {
                builder.OpenComponent<WaitingDefault>(6);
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
            builder.OpenComponent<NoDataDefault>(8);
            builder.CloseComponent();
        }

        builder.CloseElement();
    }
}
