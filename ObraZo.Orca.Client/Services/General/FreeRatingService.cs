/*
 * Wraps the rating endpoints on the client side: it reads one rating by id or the rating data for
 * a source, and it creates or edits a rating, each through an inherited BaseService helper. The
 * source query is built the same way as the comment filters. The result is a FreeRatingData
 * wrapper rather than a list.
 */
using ObraZo.Orca.Client.Infrastructure;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.Helpers.Enum.General;
using ObraZo.Orca.ViewModels.General.FreeRating;
using Microsoft.AspNetCore.Components;
using System;
using System.Threading.Tasks;

namespace ObraZo.Orca.Client.Services.General
{
    public class FreeRatingService : BaseService
    {
        public FreeRatingService(System.Net.Http.HttpClient client, NavigationManager navigationManager, WebAppSetting webAppSetting, IToastService ToastService)
            : base(client, navigationManager, webAppSetting, ToastService)
        {
        }

        protected override string GetApiUrl()
        {
            return "freeRatings";
        }

        public async Task<FreeRatingViewModel> GetByIdAsync(Guid id)
        {
            return await base.GetByIdAsync<FreeRatingViewModel>(id);
        }

        public async Task<FreeRatingData<FreeRatingViewModel>> GetAsyncBySourceId(FreeRatingPartTypeEnum PartType, Guid sourceId)
        {
            // PartType is sent as its byte value; PartType 1 with a source id gives
            // "PartType=1&SourceId=" followed by the Guid.
            string request = $"PartType={((byte)PartType)}" +
                        $"&SourceId={sourceId}";

            // This calls the overload without Pagination, so no paging information goes with this
            // query.
            return await GetAsync<FreeRatingData<FreeRatingViewModel>>("", request);
        }

        public async Task<FreeRatingViewModel> InsertAsync(FreeRatingViewModel viewModel)
        {
            // Insert and edit both pass false as the final flag, as the like service does.
            return await base.PostAsync<FreeRatingViewModel, FreeRatingViewModel>(viewModel, "", false);
        }
        public async Task<FreeRatingViewModel> EditAsync(FreeRatingViewModel viewModel)
        {
            return await base.PutAsync<FreeRatingViewModel, FreeRatingViewModel>(viewModel, false);
        }
    }
}
