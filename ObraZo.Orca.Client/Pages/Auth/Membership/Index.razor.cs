/*
 * Shows a paged list of admin-portal user accounts with a detail panel for one selected account,
 * and loads the role list alongside. The shared pagination object supplies the page number and
 * size for every GetAccounts call, so setting PageNo before calling GetAccounts is what moves to
 * another page.
 */
using ObraZo.Orca.Client.Infrastructure.PageBase;
using ObraZo.Orca.Client.Layout;
using ObraZo.Orca.Client.Services.Auth;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.Helpers.Infrastructure.Attributes;
using ObraZo.Orca.ViewModels.Auth;
using ObraZo.Orca.ViewModels.Auth.General;
using Microsoft.AspNetCore.Components;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ObraZo.Orca.Client.Pages.Auth.Membership
{
    [Route("/admin/user")]
    [Roles(true, "UserManagement")]
    [Layout(typeof(AdminLayout))]
    public partial class Index : AdminPage
    {
        #region [- Properties -]
        private Pagination pagination = new();
        /// <summary>
        /// Total page count from the last GetAccounts response, replaced on each reload.
        /// </summary>
        private int membershipInfoTotalPages;
        [Inject] private MembershipService MembershipService { get; set; }
        [Inject] private RoleService RoleService { get; set; }
        [Inject] private AccountService AccountService { get; set; }

        private IList<MembershipInfoViewModel> DataItems { get; set; }
        private MembershipDetailViewModel SelectedDataItem { get; set; }
        private IList<OrcaRoleViewModel> roleList { get; set; }
        #endregion [- Properties -]

        #region [- Inherits & Overrides -]

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            // Starts on page 1 with 10 rows per page before the first fetch.
            pagination.PageNo = 1;
            pagination.PageSize = 10;
            await GetAccounts();
            await GetRoles();
        }

        #endregion [- Inherits & Overrides -]

        #region [- Methods -]

        #region [- Actions -]

        protected async Task ManualResetPassword(CustomResetPasswordDTO e)
        {
            await AccountService.CustomResetPasswordAsync(e);
            // The list is not reloaded after a password reset; only a re-render is requested.
            StateHasChanged();
        }

        /// <summary>
        /// A deactivated account closes the detail panel; the reloaded list still holds it.
        /// </summary>
        protected async Task HandleDeactive()
        {
            SelectedDataItem = null;
            await GetAccounts();
        }

        protected async Task ShowItem(Guid Id)
        {
            // Fetches full details by id, replacing whatever account was selected before.
            SelectedDataItem = await MembershipService.GetByIdAsync(Id);
        }


        protected async Task MembershipInfoListPageChanged(int newPageIndex)
        {
            pagination.PageNo = newPageIndex;
            await GetAccounts();
            // Roles are refetched on every page change as well, though the role request does not
            // take the pagination.
            await GetRoles();
        }
        #endregion [- Actions -]

        #region [- Utilities -]
        private async Task GetAccounts()
        {
            // Sends the current pagination; the row data and the total page count both come from
            // this one response, so they stay in step.
            var membershipInfolist = await MembershipService.GetPortalAdminUsersAsync(pagination);
            DataItems = membershipInfolist.Data;
            membershipInfoTotalPages = membershipInfolist.TotalPages;
        }

        private async Task GetRoles()
        {
            roleList = await RoleService.GetAsync();
        }
        #endregion [- Utilities -]

        #endregion [- Methods -]
    }
}
