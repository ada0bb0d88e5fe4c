/*
 * Typed client calls for blocked words. Each public method fixes the view-model type and forwards
 * to a generic helper inherited from BaseService, which gets the resource name through GetApiUrl.
 * Reads are sent without an isAuthorize argument, while insert, edit and delete pass isAuthorize:
 * true.
 */
using ObraZo.Orca.Client.Infrastructure;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.ViewModels.Configuration.BlockedWord;
using Microsoft.AspNetCore.Components;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ObraZo.Orca.Client.Services.Configuration
{
    public class BlockedWordService : BaseService
    {
        public BlockedWordService(HttpClient client, NavigationManager navigationManager, WebAppSetting webAppSetting, IToastService ToastService)
            : base(client, navigationManager, webAppSetting, ToastService) { }
        /// <summary>
        /// Resource name handed to the base class through this override; every call in the class
        /// goes through base helpers, so changing this string re-points all of them.
        /// </summary>
        protected override string GetApiUrl() { return "blockedWords"; }
        public async Task<BlockedWordViewModel> GetByIdAsync(Guid Id) { return await GetByIdAsync<BlockedWordViewModel>(Id); }
        public async Task<IList<BlockedWordViewModel>> GetAsync() { return await GetAsync<IList<BlockedWordViewModel>>(); }
        /// <summary>
        /// Reuses the same GetAsync helper as the unpaged list. Passing a Pagination selects the
        /// overload whose result is a PaginatedResponse wrapper rather than a bare list.
        /// </summary>
        public async Task<PaginatedResponse<IList<BlockedWordViewModel>>> GetPaginatedAsync(Pagination pagination)
        {
            return await GetAsync<IList<BlockedWordViewModel>>(pagination);
        }
        public async Task<BlockedWordViewModel> InsertAsync(BlockedWordViewModel viewModel) { return await PostAsync<BlockedWordViewModel, BlockedWordViewModel>(viewModel, isAuthorize: true); }
        public async Task<BlockedWordViewModel> EditAsync(BlockedWordViewModel viewModel) { return await PutAsync<BlockedWordViewModel, BlockedWordViewModel>(viewModel, isAuthorize: true); }
        public async Task<bool> DeleteAsync(Guid Id) { return await DeleteByIdAsync(Id, isAuthorize: true); }
    }
}
