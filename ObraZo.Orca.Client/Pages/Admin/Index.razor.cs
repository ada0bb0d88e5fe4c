/*
 * Admin dashboard page at /admin. On initialization it asks the notification service's
 * GetByUserIdAsync for the first page of notifications, using the configured default page size. It
 * then builds its markup by hand: a page header and two AvPanel components. The first panel shows
 * a waiting indicator, a notification list or a no-data message, depending on DataItems, and edits
 * made in the list go back to the service. The second panel holds the last-logins list component.
 */
using ObraZo.Orca.Client.Component.Common.UserNotification;
using ObraZo.Orca.Client.Component.Core.NoData;
using ObraZo.Orca.Client.Component.Core.Waiting;
using ObraZo.Orca.Client.Component.Security.UserLoginInfo;
using ObraZo.Orca.Client.Layout;
using ObraZo.Orca.Client.Services.Common;
using ObraZo.Orca.Client.Services.Security;
using ObraZo.Orca.ViewModels.Common.UserNotification;
using ObraZo.Orca.ViewModels.General.AppInfo;
using ObraZo.Orca.ViewModels.Security.UserLoginInfo;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Pages;
using System.Collections;
using ObraZo.Orca.Client.Pages.Admin;
using ObraZo.Orca.Client.Infrastructure.PageBase;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.Client.Component.Core.PageHeader;
using ObraZo.Orca.Translation;
using ObraZo.Orca.UI.Components.Container;

namespace ObraZo.Orca.Client.Pages.Admin
{
    [Route("/admin")]
    [Layout(typeof(AdminLayout))]
    public class Index : AdminPage
    {
        [Inject]
        private UserNotificationService UserNotificationService { get; set; }
        [Inject]
        private WebAppSetting WebAppSetting { get; set; }

        /// <summary>
        /// Null selects the waiting indicator and an empty list selects the no-data message.
        /// Otherwise the items go to the notification list.
        /// </summary>
        private IList<UserNotificationViewModel> DataItems;
        private AppInfoViewModel AppInfo;
        /// <summary>
        /// Only the first page is ever requested, so the panel shows at most DefaultPageSize
        /// notifications.
        /// </summary>
        private Pagination pagination = new Pagination();

        protected override async Task OnInitializedAsync()
        {
            // Runs the AdminPage initialization first, which sets inherited state such as
            // CurrentUserRoleType.
            await base.OnInitializedAsync();

            pagination.PageNo = 1;
            pagination.PageSize = WebAppSetting.GeneralSettings.DefaultPageSize;

            // Assigned before the fetch, so a render during the await takes the empty-list branch.
            DataItems = new List<UserNotificationViewModel>();

            await GetNotifications();
        }

        protected async Task HandleUpdateNotification(UserNotificationViewModel notification)
        {
            // Only saves the edited notification and does not re-fetch DataItems.
            await UserNotificationService.EditAsync(notification);
        }

        private async Task GetNotifications()
        {
            // This instance is replaced by the awaited result on the next statement.
            var items = new PaginatedResponse<IList<UserNotificationViewModel>>();

            items = await UserNotificationService.GetByUserIdAsync(pagination);

            // A null response keeps the empty list from initialization, but a response whose Data
            // is null makes DataItems null.
            if (items != null)
            {
                DataItems = items.Data;
            }
        }

        /// <summary>
        /// Sequence numbers are fixed literals so Blazor's diffing can match frames across renders.
        /// Each branch inside ChildContent uses its own numbers.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "container-lg my-4");

            builder.OpenComponent<AdminPageHeaderDefault>(2);
            builder.AddAttribute(3, "PageTitle", DataDictionary.Dashboard);
            builder.CloseComponent();
            // Adds whitespace markup between the header and the first panel.
            builder.AddMarkupContent(4, "\r\n    ");

            builder.OpenComponent<AvPanel>(5);
            builder.AddAttribute(6, "Id", "AdminDashboardNotification");
            builder.AddAttribute(7, "IconCssClass", "bi-bell");
            builder.AddAttribute(8, "CssClassAdditional", "mb-2");
            builder.AddAttribute(9, "AutoSaveState", true);
            builder.AddAttribute(10, "TitleTemplate", (RenderFragment)(titleBuilder =>
            {
                titleBuilder.AddContent(11, DataDictionary.Notifications);
            }));
            builder.AddAttribute(12, "ChildContent", (RenderFragment)(contentBuilder =>
            {
                // For example, null shows WaitingDefault, zero items show NoDataDefault and three
                // items show NotificationList1.
                if (DataItems == null)
                {
                    contentBuilder.OpenComponent<WaitingDefault>(20);
                    contentBuilder.CloseComponent();
                }
                else if (DataItems.Count > 0)
                {
                    contentBuilder.OpenComponent<NotificationList1>(13);
                    // Passes a new list built with ToList rather than the field itself.
                    contentBuilder.AddAttribute(14, "DataItems", DataItems.ToList());
                    contentBuilder.AddAttribute(15, "OnUpdateNotification",
                        EventCallback.Factory.Create<UserNotificationViewModel>(this, HandleUpdateNotification));
                    // CurrentUserRoleType is inherited from AdminPage.
                    contentBuilder.AddAttribute(16, "RoleType", CurrentUserRoleType);
                    contentBuilder.AddAttribute(17, "SeenIconCssClass", "bi-envelope-open text-info");
                    contentBuilder.AddAttribute(18, "UnSeenIconCssClass", "bi-envelope text-danger");
                    contentBuilder.CloseComponent();
                }
                else
                {
                    contentBuilder.OpenComponent<NoDataDefault>(19);
                    contentBuilder.CloseComponent();
                }
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(21, "\r\n    ");

            builder.OpenComponent<AvPanel>(22);
            builder.AddAttribute(23, "Id", "AdminDashboardLastLogin");
            builder.AddAttribute(24, "IconCssClass", "bi-shield-exclamation");
            builder.AddAttribute(25, "AutoSaveState", true);
            builder.AddAttribute(26, "TitleTemplate", (RenderFragment)(titleBuilder =>
            {
                titleBuilder.AddContent(27, DataDictionary.LastTenLogins);
            }));
            builder.AddAttribute(28, "ChildContent", (RenderFragment)(contentBuilder =>
            {
                contentBuilder.OpenComponent<UserLoginInfoViewList1>(29);
                contentBuilder.CloseComponent();
            }));
            builder.CloseComponent();

            // Closes the outer container div opened at the start.
            builder.CloseElement();
        }
    }

}
