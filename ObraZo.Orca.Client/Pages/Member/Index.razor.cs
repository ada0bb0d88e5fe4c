/*
 * Renders the member dashboard at /member: a header, a paged panel of the current user's
 * notifications and a panel of recent logins. OnInitializedAsync sets the pagination state and
 * loads the first page. NotificationListPageChanged changes the page number on that same
 * Pagination object and reloads, so pagination, DataItems and notificationTotalPages are the state
 * that loading and rendering share. The notification panel picks its content from DataItems: null
 * shows a waiting indicator, an empty list shows a no-data notice, and anything else shows the
 * list with a pager.
 */
using ObraZo.Orca.Client.Component.Common.UserNotification;
using ObraZo.Orca.Client.Component.Core.NoData;
using ObraZo.Orca.Client.Component.Core.PageHeader;
using ObraZo.Orca.Client.Component.Core.Waiting;
using ObraZo.Orca.Client.Component.Security.UserLoginInfo;
using ObraZo.Orca.Client.Infrastructure.PageBase;
using ObraZo.Orca.Client.Services.Common;
using ObraZo.Orca.Client.Services.Security;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.Helpers.Enum.Auth;
using ObraZo.Orca.Translation;
using ObraZo.Orca.UI.Components.Container;
using ObraZo.Orca.UI.Components.Pagination;
using ObraZo.Orca.ViewModels.Common.UserNotification;
using ObraZo.Orca.ViewModels.Security.UserLoginInfo;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ObraZo.Orca.Client.Pages.Member
{
    [Route("/member")]

    [Layout(typeof(Layout.MemberLayout))]
    public class Index : MemberPage
    {
        #region injecs
        [Inject]
        private PortalStatisticService PortalStatisticService { get; set; }
        [Inject]
        private UserNotificationService UserNotificationService { get; set; }
        [Inject]
        Infrastructure.Setting.WebAppSetting WebAppSetting { get; set; }


        #endregion
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            // Page numbering starts at 1 and the page size comes from the general settings; both
            // must be set before GetNotifications, which sends this pagination object to the
            // service.
            pagination.PageNo = 1;
            pagination.PageSize = WebAppSetting.GeneralSettings.DefaultPageSize;

            // Once DataItems is an empty list, the panel shows the no-data notice rather than the
            // waiting indicator while the fetch is pending, and it keeps showing it if the service
            // returns null.
            DataItems = new List<UserNotificationViewModel>();
            await GetNotifications();
        }

        Pagination pagination = new Pagination();
        IList<UserNotificationViewModel> DataItems;
        int notificationTotalPages;
        /// <summary>
        /// Sends the notification the list component changed back through EditAsync; the list is
        /// not fetched again afterwards.
        /// </summary>
        protected async Task HandleUpdateNotification(UserNotificationViewModel notification)
        {
            
            await UserNotificationService.EditAsync(notification);
        }

        /// <summary>
        /// The pager calls this with the chosen page number; the callback is created with this page
        /// as receiver, so the page re-renders once the reload completes.
        /// </summary>
        protected async Task NotificationListPageChanged(int newPageIndex)
        {
            pagination.PageNo = newPageIndex;
            await GetNotifications();
        }

        /// <summary>
        /// DataItems and the total page count are replaced only when the service returns a
        /// response; on null both keep their earlier values. A response whose Data is null puts the
        /// panel back on the waiting indicator.
        /// </summary>
        private async Task GetNotifications()
        {
            PaginatedResponse<IList<UserNotificationViewModel>> response = new PaginatedResponse<IList<UserNotificationViewModel>>();
            response = await UserNotificationService.GetByUserIdAsync(pagination);
            if (response != null)
            {
                DataItems = response.Data;
                notificationTotalPages = response.TotalPages;
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "container-lg my-4");
            builder.OpenComponent<MemberPageHeaderDefault>(2);
            builder.AddAttribute(3, "PageTitle", DataDictionary.Dashboard);
            builder.CloseComponent();
            builder.OpenComponent<AvPanel>(5);
            builder.AddAttribute(6, "IconCssClass", "bi-bell");
            builder.AddAttribute(7, "CssClassAdditional", "mb-2");
            builder.AddAttribute(8, "TitleTemplate", (RenderFragment)(title => title.AddContent(9, DataDictionary.Notifications)));
            builder.AddAttribute(10, "ChildContent", (RenderFragment)(content =>
            {
                if (DataItems != null)
                {
                    if (DataItems.Count > 0)
                    {
                        content.OpenComponent<NotificationList1>(11);
                        // ToList hands the child a new list, so the child cannot add or remove
                        // items in DataItems.
                        content.AddAttribute(12, "DataItems", DataItems.ToList());
                        content.AddAttribute(13, "OnUpdateNotification", EventCallback.Factory.Create<UserNotificationViewModel>(this, HandleUpdateNotification));
                        content.AddAttribute(14, "RoleType", CurrentUserRoleType);
                        content.AddAttribute(15, "SeenIconCssClass", "bi-envelope-open text-info");
                        content.AddAttribute(16, "UnSeenIconCssClass", "bi-envelope text-danger");
                        content.CloseComponent();
                        // The pager sits inside the non-empty branch, so it is hidden whenever the
                        // current page comes back empty.
                        content.OpenComponent<AvPagination>(19);
                        content.AddAttribute(20, "CurrentPage", pagination.PageNo);
                        content.AddAttribute(21, "TotalPages", notificationTotalPages);
                        content.AddAttribute(22, "SelectedPageChanged", EventCallback.Factory.Create<int>(this, NotificationListPageChanged));
                        content.CloseComponent();
                    }
                    else
                    {
                        content.OpenComponent<NoDataDefault>(17);
                        content.CloseComponent();
                    }
                }
                else
                {
                    content.OpenComponent<WaitingDefault>(18);
                    content.CloseComponent();
                }
            }));
            builder.CloseComponent();
            builder.OpenComponent<AvPanel>(20);
            builder.AddAttribute(21, "IconCssClass", "bi-shield-exclamation");
            builder.AddAttribute(22, "TitleTemplate", (RenderFragment)(title => title.AddContent(23, DataDictionary.LastTenLogins)));
            builder.AddAttribute(24, "ChildContent", (RenderFragment)(content =>
            {
                // The login panel gets no parameters from this page.
                content.OpenComponent<UserLoginInfoViewList1>(25);
                content.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseElement();
        }
    }
}
