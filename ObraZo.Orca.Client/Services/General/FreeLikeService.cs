/*
 * Wraps the like endpoints on the client side: it fetches the likes for one subject and adds or
 * removes a single like, all through inherited BaseService helpers whose results are returned as
 * they are.
 */
using ObraZo.Orca.Client.Infrastructure;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.ViewModels.General.FreeLike;
using Microsoft.AspNetCore.Components;
using System;
using System.Threading.Tasks;

namespace ObraZo.Orca.Client.Services.General
{
    public class FreeLikeService : BaseService
    {
        public FreeLikeService(System.Net.Http.HttpClient client, NavigationManager navigationManager, WebAppSetting webAppSetting, IToastService ToastService)
                : base(client, navigationManager, webAppSetting, ToastService)
        {
        }

        protected override string GetApiUrl()
        {
            // The resource name is camel-cased, unlike the all-lowercase names of the comment,
            // guest message and language services.
            return "freeLikes";
        }

        public async Task<CountableDataResponse<FreeLikeViewModel>> GetAsync(Guid sourceId)
        {
            // The source id is built into the first string as "subject/{id}" rather than sent as a
            // key=value filter, and the result type is the countable response itself rather than a
            // paginated one.
            return await GetAsync<CountableDataResponse<FreeLikeViewModel>>($"subject/{sourceId}", "");
        }

        public async Task<FreeLikeViewModel> InsertAsync(FreeLikeViewModel viewModel)
        {
            return await PostAsync<FreeLikeViewModel, FreeLikeViewModel>(viewModel, "", false);
        }

        public async Task<bool> DeleteAsync(Guid Id)
        {
            return await DeleteByIdAsync(Id, "", false);
        }
    }
}
