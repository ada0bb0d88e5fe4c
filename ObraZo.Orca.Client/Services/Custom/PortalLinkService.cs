/*
 * Typed client calls for portal links: single-record reads, full and paged lists, and insert, edit
 * and delete. Each call forwards to a generic BaseService helper under the resource name from
 * GetApiUrl. Writes pass isAuthorize: true; reads pass no flag.
 */
using ObraZo.Orca.Client.Infrastructure;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.ViewModels.Custom.PortalLink;
using Microsoft.AspNetCore.Components;

namespace ObraZo.Orca.Client.Services.Custom
{
    public class PortalLinkService : BaseService
    {
        public PortalLinkService(HttpClient client, NavigationManager navigationManager, WebAppSetting webAppSetting, IToastService ToastService)
            : base(client, navigationManager, webAppSetting, ToastService) { }
        protected override string GetApiUrl() { return "portallink"; }
        public async Task<PortalLinkViewModel> InsertAsync(PortalLinkViewModel viewModel) { return await PostAsync<PortalLinkViewModel, PortalLinkViewModel>(viewModel, isAuthorize: true); }
        public async Task<PortalLinkViewModel> EditAsync(PortalLinkViewModel viewModel) { return await PutAsync<PortalLinkViewModel, PortalLinkViewModel>(viewModel, isAuthorize: true); }
        public async Task<bool> DeleteAsync(Guid Id) { return await DeleteByIdAsync(Id, isAuthorize: true); }
        public async Task<PortalLinkViewModel> GetByIdAsync(Guid Id) { return await GetByIdAsync<PortalLinkViewModel>(Id); }
        /// <summary>
        /// The parameterless call returns the whole list. GetPaginatedAsync below uses the
        /// Pagination overload to get one wrapped page instead.
        /// </summary>
        public async Task<IList<PortalLinkViewModel>> GetAsync() { return await GetAsync<IList<PortalLinkViewModel>>(); }
        public async Task<PaginatedResponse<IList<PortalLinkViewModel>>> GetPaginatedAsync(Pagination pagination)
        {
            return await GetAsync<IList<PortalLinkViewModel>>(pagination);
        }
    }
}
