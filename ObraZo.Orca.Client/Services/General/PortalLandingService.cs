/*
 * Wraps the "PortalLandings" API resource for the client. It reads entries by id, by part type, as
 * a full list, as an active-only list or as a page, and it inserts, edits and deletes them by view
 * model. Each method only shapes a route fragment or a body and forwards it to a BaseService
 * helper under the segment that GetApiUrl returns.
 */
using ObraZo.Orca.Client.Infrastructure;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.Helpers.Enum.General;
using ObraZo.Orca.ViewModels.General.PortalLanding;
using Microsoft.AspNetCore.Components;

namespace ObraZo.Orca.Client.Services.General
{
    #region PortalLandingService

    public class PortalLandingService : BaseService
    {
        #region Constructor

        public PortalLandingService(HttpClient client, NavigationManager navigationManager, Infrastructure.Setting.WebAppSetting webAppSetting, Infrastructure.Toast.IToastService ToastService) : base(client, navigationManager, webAppSetting, ToastService)
        {
        }

        #endregion

        protected override string GetApiUrl() => "PortalLandings";

        public async Task<PortalLandingViewModel> GetByIdAsync(Guid Id)
        => await GetByIdAsync<PortalLandingViewModel>(Id, ""); 
        
        public async Task<PortalLandingViewModel> GetByPartTypeAsync(PortalLandingPartTypeEnum PartType)
        {
            // The enum is cast to byte, so the route carries its numeric value and not its name; a
            // member with value 3 yields "PartType/3".
            var expression = $"PartType/{(byte)PartType}";
            return await GetAsync<PortalLandingViewModel>(expression, "");
        }

        public async Task<IList<PortalLandingViewModel>> GetAsync()
            => await GetAsync<IList<PortalLandingViewModel>>("", "");

        public async Task<IList<PortalLandingViewModel>> GetActiveAsync()
        {
            // The fixed "active" segment sets this list apart from GetAsync, which sends no route
            // text.
            return await GetAsync<IList<PortalLandingViewModel>>("active", "");
        }


        public async Task<PaginatedResponse<IList<PortalLandingViewModel>>> GetPaginatedAsync(Pagination pagination)
            => await GetAsync<IList<PortalLandingViewModel>>(pagination, "", "");

        /// <summary>
        /// Insert, edit and delete all pass true as their final flag.
        /// </summary>
        public async Task<PortalLandingViewModel> InsertAsync(PortalLandingViewModel viewModel)
            => await PostAsync<PortalLandingViewModel, PortalLandingViewModel>(viewModel, "", true);

        public async Task<PortalLandingViewModel> EditAsync(PortalLandingViewModel viewModel)
            => await PutAsync<PortalLandingViewModel, PortalLandingViewModel>(viewModel, true);

        public async Task<bool> DeleteAsync(Guid Id)
            => await DeleteByIdAsync(Id, "", true);

        #endregion
    }
}
