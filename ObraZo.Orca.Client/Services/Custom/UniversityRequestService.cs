/*
 * Client calls for university requests: insert, edit, delete, read, paging and three workflow
 * actions. Confirm posts to a path with no body. Reject wraps the reason text in a SingleDataDto
 * body. A lookup by follow-up code posts a FollowUpViewModel and returns a request view model.
 * Every call goes through a BaseService helper under the resource name from GetApiUrl.
 */
using ObraZo.Orca.Client.Infrastructure;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.ViewModels.Custom.FollowUp;
using ObraZo.Orca.ViewModels.Custom.UniversityRequest;
using Microsoft.AspNetCore.Components;

namespace ObraZo.Orca.Client.Services.Custom
{
    public class UniversityRequestService : BaseService
    {
        public UniversityRequestService(HttpClient http,
            NavigationManager navigationManager,
            WebAppSetting webAppSetting,
            IToastService ToastService) : base(http, navigationManager, webAppSetting, ToastService) { }

        protected override string GetApiUrl()
        {
            return "universityrequests";
        }

        public async Task<UniversityRequestViewModel> GetByIdAsync(Guid Id)
        {
            return await base.GetByIdAsync<UniversityRequestViewModel>(Id);
        }

        public async Task<UniversityRequestViewModel> InsertAsync(UniversityRequestViewModel viewModel)
        {
            return await this.PostAsync<UniversityRequestViewModel, UniversityRequestViewModel>(viewModel, isAuthorize: true);
        }
        public async Task<UniversityRequestViewModel> EditAsync(UniversityRequestViewModel viewModel)
        {
            return await this.PutAsync<UniversityRequestViewModel, UniversityRequestViewModel>(viewModel, isAuthorize: true);
        }
        public async Task<bool> DeleteAsync(Guid Id)
        {
            return await DeleteByIdAsync(Id, isAuthorize: true);
        }

        public async Task<PaginatedResponse<IList<UniversityRequestViewModel>>> GetPaginatedAsync(Pagination pagination)
        {
            return await GetAsync<IList<UniversityRequestViewModel>>(pagination);
        }

        public async Task ConfirmUniversity(Guid universityId)
        {
            // Only the path carries data: the id follows confirm/, and nothing is returned to the
            // caller.
            var url = $"confirm/{universityId}";
            await base.PostActionAsync(url);
        }

        public async Task<bool> RejectUniversity(Guid universityId, string rejectReason)
        {
            // The reason is wrapped in SingleDataDto so it travels as a request body rather than
            // in the path; a null or empty reason is sent unchanged.
            var viewModel = new SingleDataDto<string>();
            viewModel.Data = rejectReason;
            var url = $"reject/{universityId}";
            return await this.PostAsync<SingleDataDto<string>, bool>(viewModel, url, isAuthorize: true);
        }

        public async Task<UniversityRequestViewModel> GetByFollowUpCode(FollowUpViewModel viewModel)
        {
            var url = "followup-code";
            // Uses POST so the follow-up data goes as a body. It passes isAuthorize: false, unlike
            // the other write calls in this class.
            return await base.PostAsync<FollowUpViewModel, UniversityRequestViewModel>(viewModel, url, isAuthorize: false);
        }

    }
}
