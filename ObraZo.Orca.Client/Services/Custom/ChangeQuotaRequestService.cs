/*
 * Wraps the change-quota-request endpoints of the server API for the client. Each method builds a
 * route fragment or request body and hands it to an inherited BaseService helper, and GetApiUrl
 * supplies the "changequotarequests" segment those helpers work under. Listing, insert, edit,
 * delete and lookups by id or by quota id carry view models directly. The reject and confirm
 * actions both send a ConfirmationCountDTO to a named action segment and return the server's
 * boolean.
 */
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.ViewModels.Custom.ChangeQuotaRequest;
using Microsoft.AspNetCore.Components;
using ObraZo.Orca.Client.Infrastructure;


namespace ObraZo.Orca.Client.Services.Custom
{
    #region ChangeQuotaRequestService

    public class ChangeQuotaRequestService : BaseService
    {
        #region Constructor

        public ChangeQuotaRequestService(HttpClient http, NavigationManager navigationManager, Infrastructure.Setting.WebAppSetting webAppSetting, Infrastructure.Toast.IToastService ToastService) : base(http, navigationManager, webAppSetting, ToastService)
        {
        }

        #endregion

        protected override string GetApiUrl() => "changequotarequests";

        public async Task<PaginatedResponse<IList<ChangeQuotaRequestViewModel>>> GetPaginatedAsync(Pagination pagination)
            => await GetAsync<IList<ChangeQuotaRequestViewModel>>(pagination, "", "");

        public async Task<ChangeQuotaRequestViewModel> InsertAsync(ChangeQuotaRequestViewModel viewModel)
            => await PostAsync<ChangeQuotaRequestViewModel, ChangeQuotaRequestViewModel>(viewModel, "", true);

        public async Task<ChangeQuotaRequestViewModel> EditAsync(ChangeQuotaRequestViewModel viewModel)
            => await PutAsync<ChangeQuotaRequestViewModel, ChangeQuotaRequestViewModel>(viewModel, true);

        public async Task<bool> DeleteAsync(Guid Id)
            => await DeleteByIdAsync(Id, "", true);

        public async Task<ChangeQuotaRequestViewModel> GetByIdAsync(Guid Id)
        => await GetByIdAsync<ChangeQuotaRequestViewModel>(Id, "");

        public async Task<ChangeQuotaRequestViewModel> GetByQuotaIdAsync(Guid quotaId)
        {
            // The quota id is appended after the literal segment "Qouta", so a quota id G yields
            // the fragment "Qouta/G".
            var extra = $"Qouta/{quotaId}";
            return await GetAsync<ChangeQuotaRequestViewModel>(extra, "");
        }

        public async Task<bool> Reject(Guid changeQuotaRequestId, string rejectNote)
        {
            // Rejection reuses the confirmation DTO with Count fixed at 0, so one body shape
            // serves both the reject and the confirm actions.
            var confirmDTO = new ConfirmationCountDTO
            {
                Id = changeQuotaRequestId,
                Note = rejectNote,
                Count = 0,
            };
            var extra = "reject";

            // Insert, edit and delete pass true as their last flag, but both the reject and the
            // confirm actions pass false.
            return await PostAsync<ConfirmationCountDTO, bool>(confirmDTO, extra, false);
        }

        public async Task<bool> Confirm(Guid changeQuotaRequestId, int confirmedQuotaCount,string confirmNote )
        {
            var confirmDTO = new ConfirmationCountDTO
            {
                Id = changeQuotaRequestId,
                Count = confirmedQuotaCount,
                Note = confirmNote,
            };
            var extra = "confirm";

            return await PostAsync<ConfirmationCountDTO, bool>(confirmDTO, extra, false);
        }
    }

    #endregion
}
