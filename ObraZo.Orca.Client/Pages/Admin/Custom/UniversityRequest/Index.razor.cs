/*
 * Admin page that lists university requests one page at a time and lets the user open one, then
 * confirm or reject it through modal dialogs. On start-up the pagination is set to page 1 with the
 * configured default page size, and GetData fetches that page. Page changes reuse the same
 * pagination object and fetch again. Confirm and reject both act on selectedDataItem, which
 * ShowItem or FormDataItemChanged must set first, since both read its Id. After either call the
 * list reloads, the dialog hides and the selection is cleared.
 */
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Infrastructure.PageBase;
using ObraZo.Orca.Client.Services.Custom;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.UI.Common.EnumDefintion;
using ObraZo.Orca.UI.Components.Dialog;
using ObraZo.Orca.ViewModels.Custom.UniversityRequest;
using ObraZo.Orca.Helpers.Infrastructure.Attributes;
using ObraZo.Orca.Client.Layout;

using Microsoft.AspNetCore.Components;

namespace ObraZo.Orca.Client.Pages.Admin.Custom.UniversityRequest
{
    [Layout(typeof(AdminLayout))]
    [Roles(true, new[] { "DevelopmentManagerRole" })]
    public partial class Index : AdminPage
    {
        [Inject]
        public UniversityRequestService UniversityRequestService { get; set; }

        [Inject]
        public WebAppSetting WebAppSetting { get; set; }
        private IList<UniversityRequestViewModel> DataItems;
        private Component.Custom.UniversityRequest.UniversityRequestForm1 FullForm;
        private UniversityRequestViewModel selectedDataItem;
        // -1 marks that no row is selected; it is reset after confirm or reject and whenever the
        // form reports a null item.
        private int selectedIndex { get; set; } = -1;
        private FormEditorModeEnum formMode;
        private int TotalPages;
        private Pagination pagination = new Pagination();
        private AvConfirmationDialog confirmUniversityModal;
        private AvModalDialog avModalReject;
        private string rejectReason;


        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            pagination.PageNo = 1;
            // Both values must be set before the first GetData, because that call sends this
            // pagination object as the query.
            pagination.PageSize = WebAppSetting.GeneralSettings.DefaultPageSize;

            await GetData();
        }


        protected async Task ListPageChanged(int newPageIndex)
        {
            // Only the page number changes, so the page size chosen at start-up stays in effect.
            pagination.PageNo = newPageIndex;
            await GetData();
        }

        protected async Task ShowItem(Guid Id)
        {
            selectedDataItem = await UniversityRequestService.GetByIdAsync(Id);
        }
        protected async Task HandleConfirmUniversity()
        {
            await UniversityRequestService.ConfirmUniversity(selectedDataItem.Id);
            await GetData();
            confirmUniversityModal.Hide();
            selectedDataItem = null;
            selectedIndex = -1;
        }
        protected async Task HandleRejectUniversity()
        {
            await UniversityRequestService.RejectUniversity(selectedDataItem.Id, rejectReason);
            await GetData();
            avModalReject.Hide();
            selectedDataItem = null;
            selectedIndex = -1;
        }
        protected async Task HandleOpenRejectUniversityModal()
        {
            await avModalReject.Show();
        }
        protected void FormDataItemChanged(UniversityRequestViewModel e)
        {
            // A null item clears both the index and the selection, while a non-null item replaces
            // the selection and leaves the index unchanged.
            if (e == null)
                selectedIndex = -1;
            selectedDataItem = e;
        }
        protected async Task HandleOpenConfirmationUniversityModal()
        {

            await confirmUniversityModal.Show();

        }

        private async Task GetData()
        {
            var res = new PaginatedResponse<IList<UniversityRequestViewModel>>();
            res = await UniversityRequestService.GetPaginatedAsync(pagination);
            // If the service returns null, the previous rows and page count stay on screen, but
            // the page still re-renders.
            if (res != null)
            {
                DataItems = res.Data;
                TotalPages = res.TotalPages;

            }
            StateHasChanged();
        }

    }
}
