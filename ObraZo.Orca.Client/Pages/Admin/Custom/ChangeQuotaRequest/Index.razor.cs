/*
 * Shows an admin-only, paginated list of change-quota requests and lets the user open one and
 * approve or reject it through modal dialogs. The pagination state, the selected request and the
 * dialog input fields are shared by all handlers. Loading, paging, approving and rejecting all end
 * in GetData, which refetches the current page. After an approval or rejection, the open request
 * is also reloaded by its Id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ObraZo.Orca.Client.Infrastructure.PageBase;
using ObraZo.Orca.Client.Services.Custom;
using ObraZo.Orca.Client.Services.General;
using ObraZo.Orca.Helpers.Infrastructure.Attributes;
using ObraZo.Orca.Translation;
using ObraZo.Orca.UI.Common.Skin;
using ObraZo.Orca.UI.Components.Dialog;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Layout;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.ViewModels.Base;
using ObraZo.Orca.ViewModels.Custom.ChangeQuotaRequest;
using ObraZo.Orca.ViewModels.Custom.Quota;
using Microsoft.AspNetCore.Components;


namespace ObraZo.Orca.Client.Pages.Admin.Custom.ChangeQuotaRequest
{
    [Roles(true, "UniversityRelationRole")]
    [Layout(typeof(AdminLayout))]
    public partial class Index : AdminPage
    {
        [Inject]
        public ChangeQuotaRequestService ChangeQuotaRequestService { get; set; }
        [Inject]
        public QuotaService QuotaService { get; set; }
        [Inject]
        public WebAppSetting WebAppSetting { get; set; }
        [Inject]
        public CategoryService CategoryService { get; set; }

        private List<ChangeQuotaRequestViewModel> DataItems { get; set; }
        private ChangeQuotaRequestViewModel selectedDataItem;
        private QuotaViewModel quota;
        /// <summary>
        /// Holds the page number and size sent with every fetch, so page changes and reloads after
        /// actions stay on the same page.
        /// </summary>
        private Pagination pagination = new Pagination();
        private int selectedIndex = -1;
        private int totalPages = 0;
        private AvModalDialog avRejectModal;
        private string rejectReason;
        private int quotaCountConfirmed = 0;
        private AvConfirmationDialog avConfirmRejectModal;
        private AvModalDialog avConfirmModal;
        private string confirmNote;
        private int confirmRequestQuotaCount;

        protected override async Task OnInitializedAsync()
        {
            pagination.PageNo = 1;
            // The page size comes from the general settings, and the page number always starts at
            // 1 on first load.
            pagination.PageSize = WebAppSetting.GeneralSettings.DefaultPageSize;
            await GetData();
        }

        protected async Task ListPageChanged(int newPageIndex)
        {
            // For example, newPageIndex 3 sets PageNo to 3, and GetData then replaces DataItems
            // and totalPages with the values for that page.
            pagination.PageNo = newPageIndex;
            await GetData();
        }

        protected async Task ShowItem(Guid Id)
        {
            // The request is loaded again from the service by its Id instead of being taken from
            // the current list row.
            selectedDataItem = await ChangeQuotaRequestService.GetByIdAsync(Id);
        }

        protected void HandleCancel()
        {
            // Clearing the selection closes the detail view, and -1 means no row is selected.
            selectedDataItem = null;
            selectedIndex = -1;
        }

        protected async Task HandlOpenRejectModal()
        {
            await avRejectModal.Show();
        }
        /// <summary>
        /// Runs only from the second, confirmation dialog, so rejecting takes two steps. Both
        /// dialogs close whatever the result, and the open request and the list are reloaded as
        /// after approval.
        /// </summary>
        protected async Task HandleReject()
        {
            var response = await ChangeQuotaRequestService.Reject(selectedDataItem.Id, rejectReason);
            if (response)
            {
                ToastService.ShowInfo(SystemMessages.Message2022);
            }
            avRejectModal.Hide();
            avConfirmRejectModal.Hide();
            selectedDataItem = await ChangeQuotaRequestService.GetByIdAsync(selectedDataItem.Id);
            await GetData();
        }

        protected async Task HandleOpenConfirmModal()
        {
            await avConfirmModal.Show();
        }

        protected async Task HandleConfirm()
        {
            // Sends the current values of confirmRequestQuotaCount and confirmNote, which are not
            // reset afterwards.
            var response = await ChangeQuotaRequestService.Confirm(selectedDataItem.Id, confirmRequestQuotaCount, confirmNote);
            if (response)
            {
                // A false response shows no message, but the dialog still closes and the data is
                // reloaded.
                ToastService.ShowInfo(SystemMessages.Message2022);
            }
            avConfirmModal.Hide();
            // Refetches the request so its new state is shown.
            selectedDataItem = await ChangeQuotaRequestService.GetByIdAsync(selectedDataItem.Id);
            await GetData();
        }

        private async Task GetData()
        {
            var result = new PaginatedResponse<IList<ChangeQuotaRequestViewModel>>();
            result = await ChangeQuotaRequestService.GetPaginatedAsync(pagination);
            // If the result is null, DataItems and totalPages keep their earlier values, and
            // DataItems stays null if the first load fails.
            if (result != null)
            {
                DataItems = result.Data.ToList();
                totalPages = result.TotalPages;
            }
            // Forces a re-render so the updated list and page count appear.
            StateHasChanged();
        }
    }
}
