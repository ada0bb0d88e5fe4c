/*
 * Gives client pages typed calls for managing blocked IP entries over HTTP: fetching one by id,
 * listing all or one page, creating, updating and deleting. Each public method only fixes the
 * view-model type and forwards to the matching generic helper inherited from BaseService, awaiting
 * it and returning its result unchanged. The injected HttpClient, navigation manager, settings and
 * toast service go straight to the base constructor, and this class keeps no state of its own.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.ViewModels.Security.BlockIP;
using Microsoft.AspNetCore.Components;

namespace ObraZo.Orca.Client.Services.Security
{
    public class BlockIPService : Infrastructure.BaseService
    {

        public BlockIPService(System.Net.Http.HttpClient client, NavigationManager navigationManager,
            WebAppSetting webAppSetting, IToastService ToastService)
            : base(client, navigationManager, webAppSetting, ToastService)
        {
        }
        protected override string GetApiUrl()
        {
            // Resource segment handed to the inherited helpers; it is the only place the endpoint
            // name appears in this class.
            return "blockIPs";
        }
        public async Task<BlockIPViewModel> GetByIdAsync(Guid Id)
        {
            return await this.GetByIdAsync<BlockIPViewModel>(Id);
        }
        public async Task<IList<BlockIPViewModel>> GetAsync()
        {
            return await this.GetAsync<IList<BlockIPViewModel>>();
        }
        public async Task<PaginatedResponse<IList<BlockIPViewModel>>> GetPaginatedAsync(Pagination pagination)
        {
            // The Pagination overload of the base GetAsync returns the list wrapped in a
            // PaginatedResponse, unlike the plain GetAsync above, which returns the bare list.
            return await this.GetAsync<IList<BlockIPViewModel>>(pagination);
        }
        public async Task<BlockIPViewModel> InsertAsync(BlockIPViewModel viewModel)
        {
            return await this.PostAsync<BlockIPViewModel, BlockIPViewModel>(viewModel);
        }
        public async Task<BlockIPViewModel> EditAsync(BlockIPViewModel viewModel)
        {
            return await this.PutAsync<BlockIPViewModel, BlockIPViewModel>(viewModel);
        }
        public async Task<bool> DeleteAsync(Guid Id)
        {
            return await this.DeleteByIdAsync(Id);
        }

    }
}
