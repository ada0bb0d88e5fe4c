/*
 * Shows the member's notifications one page at a time. Initialization sets the shared pagination
 * object to page 1 with the configured default page size, then fetches that page. When the pager
 * reports a new page number, it is written into the same pagination object before the refetch, so
 * the pager and the service request stay in step. The notification list reports edited items
 * through HandleUpdateNotification, which sends them to the service. Rendering shows a waiting
 * indicator, a no-data message, or the list plus the pager, depending on DataItems.
 */
using ObraZo.Orca.Client.Component.Common.UserNotification;
using ObraZo.Orca.Client.Component.Core.PageHeader;
using ObraZo.Orca.Client.Component.Core.NoData;
using ObraZo.Orca.Client.Component.Core.Waiting;
using ObraZo.Orca.Client.Infrastructure.PageBase;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Layout;
using ObraZo.Orca.Client.Services.Common;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.Helpers.Infrastructure.Attributes;
using ObraZo.Orca.Translation;
using ObraZo.Orca.UI.Components.Container;
using ObraZo.Orca.UI.Components.Pagination;
using ObraZo.Orca.ViewModels.Common.UserNotification;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ObraZo.Orca.Client.Pages.Member.UserNotification;

[Route("/member/notifications")]
[Roles(false, "MemberRole")]
[Layout(typeof(MemberLayout))]
public class Index : MemberPage
{
    private IList<UserNotificationViewModel> DataItems;
    private int notificationTotalPages;
    /// <summary>
    /// Shared between fetching and rendering: GetNotifications sends it to the service, and the
    /// pager receives its PageNo as the current page.
    /// </summary>
    private Pagination pagination = new Pagination();

    #region Init

    #region Inject

    [Inject]
    private UserNotificationService UserNotificationService { get; set; }
    [Inject]
    private WebAppSetting WebAppSetting { get; set; }

    #endregion

    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();

        pagination.PageNo = 1;
        pagination.PageSize = WebAppSetting.GeneralSettings.DefaultPageSize;

        await GetNotifications();
    }

    protected async Task HandleUpdateNotification(UserNotificationViewModel notification)
    {
        // Only persists the change; DataItems is not refetched here.
        await UserNotificationService.EditAsync(notification);
    }

    protected async Task NotificationListPageChanged(int newPageIndex)
    {
        pagination.PageNo = newPageIndex;
        await GetNotifications();
    }

    private async Task GetNotifications()
    {
        PaginatedResponse<IList<UserNotificationViewModel>> response = new PaginatedResponse<IList<UserNotificationViewModel>>();

        // The placeholder created above is replaced by the service result. A null response leaves
        // DataItems and the page count at their previous values, and on the first load that keeps
        // the waiting indicator showing.
        response = await UserNotificationService.GetByUserIdAsync(pagination);
        if (response != null)
        {
            DataItems = response.Data;
            notificationTotalPages = response.TotalPages;
        }

        // Re-renders even when the response was null.
        StateHasChanged();
    }
    #endregion

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "container-lg pos-relative");

        builder.OpenComponent<MemberPageHeaderDefault>(2);
        builder.AddAttribute(3, "PageTitle", DataDictionary.Notifications);
        builder.CloseComponent();

        if (DataItems != null)
        {
            if (DataItems.Count > 0)
            {
                builder.OpenComponent<AvContainer>(4);
                builder.AddAttribute(5, "ChildContent", (RenderFragment)(content =>
                {
                    content.OpenComponent<NotificationList1>(6);
                    // ToList hands the child a new list rather than the field itself.
                    content.AddAttribute(7, "DataItems", DataItems.ToList());
                    content.AddAttribute(18, "OnUpdateNotification", EventCallback.Factory.Create<UserNotificationViewModel>(this, HandleUpdateNotification));
                    content.AddAttribute(8, "RoleType", CurrentUserRoleType);
                    content.AddAttribute(9, "SeenIconCssClass", "bi-envelope-open text-info");
                    content.AddAttribute(10, "UnSeenIconCssClass", "bi-envelope text-danger");
                    content.CloseComponent();

                    // Whitespace text between the list and the pager, kept as markup.
                    content.AddMarkupContent(11, "\r\n                ");

                    content.OpenComponent<AvPagination>(12);
                    // Example: after the pager reports page 3, NotificationListPageChanged sets
                    // PageNo to 3 and refetches, and this re-render passes 3 back as CurrentPage
                    // along with the TotalPages from that response.
                    content.AddAttribute(13, "CurrentPage", pagination.PageNo);
                    content.AddAttribute(14, "TotalPages", notificationTotalPages);
                    content.AddAttribute(15, "SelectedPageChanged", EventCallback.Factory.Create<int>(this, NotificationListPageChanged));
                    content.CloseComponent();
                }));
                builder.CloseComponent();
            }
            else
            {
                builder.OpenComponent<NoDataDefault>(16);
                builder.CloseComponent();
            }
        }
        else
        {
            builder.OpenComponent<WaitingDefault>(17);
            builder.CloseComponent();
        }

        builder.CloseElement();
    }
}
