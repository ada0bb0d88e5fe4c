/*
 * Wraps the guest message endpoints on the client side. It reads messages singly, all at once, by
 * page, or by page under the "showable" sub-path, and it edits, creates and deletes them through
 * inherited BaseService helpers. Creation differs from the other writes: it expects a status DTO
 * and reduces it to a bool instead of returning the saved view model.
 */
using ObraZo.Orca.Client.Infrastructure;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.ViewModels.General.GuestMessage;
using Microsoft.AspNetCore.Components;
using System.Threading.Tasks;

namespace ObraZo.Orca.Client.Services.General
{
    public class GuestMessageService : BaseService
    {
        public GuestMessageService(System.Net.Http.HttpClient client, NavigationManager navigationManager, WebAppSetting webAppSetting, IToastService ToastService)
                : base(client, navigationManager, webAppSetting, ToastService)
        {
        }

        protected override string GetApiUrl()
        {
            return "guestmessages";
        }

        public async Task<GuestMessageViewModel> GetByIdAsync(System.Guid Id)
        {
            return await base.GetByIdAsync<GuestMessageViewModel>(Id);
        }
        public async Task<System.Collections.Generic.IList<GuestMessageViewModel>> GetAsync()
        {
            // This is the unpaged read, with an empty sub-path and an empty query, so every
            // message the endpoint returns arrives in one list.
            return await base.GetAsync<System.Collections.Generic.IList<GuestMessageViewModel>>("", "");
        }
        public async Task<GuestMessageViewModel> EditAsync(GuestMessageViewModel viewModel)
        {
            return await base.PutAsync<GuestMessageViewModel, GuestMessageViewModel>(viewModel, true);
        }
        public async Task<PaginatedResponse<System.Collections.Generic.IList<GuestMessageViewModel>>> GetPaginatedAsync(Pagination pagination)
        {
            return await GetAsync<System.Collections.Generic.IList<GuestMessageViewModel>>(pagination, "", "");
        }
        public async Task<PaginatedResponse<System.Collections.Generic.IList<GuestMessageViewModel>>> GetShowableAsync(Pagination pagination)
        {
            // "showable" goes in the first string, the position that holds sub-paths elsewhere,
            // not in the key=value query string.
            string request = "showable";

            return await GetAsync<System.Collections.Generic.IList<GuestMessageViewModel>>(pagination, request, "");
        }
        public async Task<bool> InsertAsync(GuestMessageViewModel viewModel)
        {
            // Stays false if the post gives no response, so a null result and a false status look
            // the same to the caller.
            bool retVal = false;

            ResponseStatusDto? apiResponse = await base.PostAsync<GuestMessageViewModel, ResponseStatusDto>(viewModel, "", true);

            if (apiResponse != null)
                retVal = apiResponse.Status;

            return retVal;
        }
        public async Task<bool> DeleteAsync(System.Guid Id)
        {
            // Deletes by id only; the empty string leaves the sub-path blank.
            return await base.DeleteByIdAsync(Id, "", true);
        }
    }
}
