/*
 * Client calls for universities: insert, edit, delete, read-by-id and paging, plus two reads that
 * name their own sub-paths. All of them go through BaseService helpers under the resource name
 * from GetApiUrl, and the write calls pass isAuthorize: true.
 */
using ObraZo.Orca.Client.Infrastructure;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.ViewModels.Custom.University;
using Microsoft.AspNetCore.Components;

namespace ObraZo.Orca.Client.Services.Custom
{
    public class UniversityService : BaseService
    {
        public UniversityService(HttpClient http,
            NavigationManager navigationManager,
            WebAppSetting webAppSetting,
            IToastService ToastService) : base(http, navigationManager, webAppSetting, ToastService) { }

        protected override string GetApiUrl()
        {
            return "universities";
        }

        public async Task<UniversityViewModel> GetByIdAsync(Guid Id)
        {
            return await base.GetByIdAsync<UniversityViewModel>(Id);
        }

        public async Task<UniversityViewModel> InsertAsync(UniversityViewModel viewModel)
        {
            return await this.PostAsync<UniversityViewModel, UniversityViewModel>(viewModel, isAuthorize: true);
        }
        public async Task<UniversityViewModel> EditAsync(UniversityViewModel viewModel)
        {
            return await this.PutAsync<UniversityViewModel, UniversityViewModel>(viewModel, isAuthorize: true);
        }
        public async Task<bool> DeleteAsync(Guid Id)
        {
            return await DeleteByIdAsync(Id, isAuthorize: true);
        }

        public async Task<PaginatedResponse<IList<UniversityViewModel>>> GetPaginatedAsync(Pagination pagination)
        {
            return await GetAsync<IList<UniversityViewModel>>(pagination);
        }
        public async Task<UniversityViewModel> GetUniversityAsync()
        {
            // Takes no id; the request carries only the university_info path, so nothing on the
            // client side chooses which university comes back.
            var url = "university_info";
            return await GetAsync<UniversityViewModel>(url);
        }

        public async Task<UniversityProfileViewModel> GetUniversityWithProfileAsync(Guid universityId)
        {
            // Returns the richer UniversityProfileViewModel from
            // {universityId}/university-profile-info rather than the plain UniversityViewModel.
            var url = $"{universityId}/university-profile-info";
            return await GetAsync<UniversityProfileViewModel>(url);
        }
    }
}
