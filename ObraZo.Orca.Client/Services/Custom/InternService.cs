/*
 * Client calls for intern records: the usual insert, edit, delete, read-by-id and paged listing,
 * plus workflow actions such as rejecting, starting an internship, confirming, choosing a unit and
 * submitting an evaluation. Each method builds a relative path or filter string and hands it, with
 * a typed body where needed, to a BaseService helper. Paged queries serialize the intern filter
 * through its own ToString. Some actions unwrap a ResponseStatusDto into a bool, while others
 * return the helper's bool directly.
 */
using ObraZo.Orca.Client.Infrastructure;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.Translation;
using ObraZo.Orca.UI.Common;
using ObraZo.Orca.ViewModels.Custom.Intern;
using Microsoft.AspNetCore.Components;

namespace ObraZo.Orca.Client.Services.Custom
{
    public class InternService : BaseService
    {
        public InternService(HttpClient http,
            NavigationManager navigationManager,
            WebAppSetting webAppSetting,
            IToastService ToastService) : base(http, navigationManager, webAppSetting, ToastService) { }

        protected override string GetApiUrl()
        {
            return "interns";
        }
        public async Task<InternViewModel> InsertAsync(InternViewModel viewModel)
        {
            return await this.PostAsync<InternViewModel, InternViewModel>(viewModel, isAuthorize: true);
        }
        public async Task<InternViewModel> EditAsync(InternViewModel viewModel)
        {
            return await this.PutAsync<InternViewModel, InternViewModel>(viewModel, isAuthorize: true);
        }
        public async Task<bool> DeleteAsync(Guid Id)
        {
            return await DeleteByIdAsync(Id, "", isAuthorize: true);
        }

        public async Task<InternViewModel> GetByIdAsync(Guid Id)
        {
            return await base.GetByIdAsync<InternViewModel>(Id, "");
        }

        public async Task<PaginatedResponse<IList<InternViewModel>>> GetPaginatedAsync(Pagination pagination, InternFilterDto filter)
        {
            // The filter object's ToString output is the query filter the request carries. A null
            // filter throws here, before any request is made.
            return await GetAsync<IList<InternViewModel>>(pagination, "", filter.ToString());
        }

        public async Task<PaginatedResponse<IList<InternViewModel>>> GetMyInternsPaginatedAsync(Pagination pagination, InternFilterDto filter)
        {
            var url = $"my-interns";
            // Same as GetPaginatedAsync, but under the my-interns sub-path.
            return await GetAsync<IList<InternViewModel>>(pagination, url, filter.ToString());
        }
        public async Task<bool> RejectIntern(Guid internId, Guid unitRequestedId)
        {
            // The path is the intern id followed by the requested unit id; only the Status flag of
            // the action response is returned to the caller.
            var url = $"{internId}/{unitRequestedId}";
            var response = await base.PostActionAsync(url, isAuthorize: false);
            return response.Status;
        }

        public async Task<bool> StartInternshipAsync(InternConfirmationDto internConfirmationDto)
        {
            return await base.PostAsync<InternConfirmationDto, bool>(internConfirmationDto, "start-internship");
        }

        public async Task<bool> ConfirmAsync(Confirmation confirmation)
        {
            var retVal = false;


            var response = await base.PostAsync<Confirmation, ResponseStatusDto>(confirmation, "confirm");
            // A null response is mapped to false, so the caller gets the same value for no
            // response as for a negative Status.
            if (response != null)
            {
                retVal = response.Status;
            }

            return retVal;
        }

        public async Task<bool> ChooseUnitAsync(ChooseUnitDto chooseUnit)
        {
            var retVal = false;
            // Same null-to-false unwrapping as ConfirmAsync, posting to chooseunit.
            var response = await base.PostAsync<ChooseUnitDto, ResponseStatusDto>(chooseUnit, "chooseunit");
            if (response != null)
            {
                retVal = response.Status;
            }

            return retVal;
        }

        public async Task<bool> InsertEvaluate(EvaluateDto evaluateDto)
        {
            var url = "insert-evaluate";
            // Passes false as the third positional argument of PostAsync, where the other write
            // calls use the named isAuthorize argument.
            return await base.PostAsync<EvaluateDto, bool>(evaluateDto, url, false);
        }

        public async Task<InternViewModel> GetLastDataAsync(Guid Id)
        {
            // Reads a single intern view model from {Id}/lastdata instead of going through
            // GetByIdAsync.
            var url = $"{Id}/lastdata";
            return await base.GetAsync<InternViewModel>(url);
        }
    }
}
