/*
 * Wraps the "videoGalleries" API resource for the client: create, edit and delete by view model,
 * lookup by Guid id or by numeric index id, full and paginated lists, and a list filtered by
 * category. Each call delegates to an inherited BaseService helper beneath the segment that
 * GetApiUrl returns.
 */
using ObraZo.Orca.Client.Infrastructure;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.ViewModels.General.VideoGallery;
using Microsoft.AspNetCore.Components;
using System.Net.Http.Json;

namespace ObraZo.Orca.Client.Services.General
{
    #region VideoGalleryService

    public class VideoGalleryService : BaseService
    {
        #region constractor

        public VideoGalleryService(HttpClient client, NavigationManager navigationManager, Infrastructure.Setting.WebAppSetting webAppSetting, Infrastructure.Toast.IToastService ToastService) : base(client, navigationManager, webAppSetting, ToastService)
        {
        }

        #endregion

        protected override string GetApiUrl() => "videoGalleries";

        public async Task<VideoGalleryViewModel> InsertAsync(VideoGalleryViewModel viewModel)
            => await PostAsync<VideoGalleryViewModel, VideoGalleryViewModel>(viewModel, "", true);

        public async Task<VideoGalleryViewModel> EditAsync(VideoGalleryViewModel viewModel)
            => await PutAsync<VideoGalleryViewModel, VideoGalleryViewModel>(viewModel, true);

        public async Task<bool> DeleteAsync(Guid Id)
            => await DeleteByIdAsync(Id, "", true);

        public async Task<VideoGalleryViewModel> GetByIdAsync(Guid Id)
        => await GetByIdAsync<VideoGalleryViewModel>(Id, "");


        public async Task<VideoGalleryViewModel> GetByIndexIdAsync(long IndexId)
        {
            // The index id goes into the route after "IndexId/", so index 7 yields "IndexId/7".
            var extra = $"IndexId/{IndexId}";
            return await GetAsync<VideoGalleryViewModel>(extra, "");
        }

        /// <summary>
        /// This parameterless overload asks for the whole list, and it resolves to the inherited
        /// generic GetAsync through the type argument.
        /// </summary>
        public async Task<IList<VideoGalleryViewModel>> GetAsync()
            => await GetAsync<IList<VideoGalleryViewModel>>("", "");

        public async Task<PaginatedResponse<IList<VideoGalleryViewModel>>> GetPaginatedAsync(Pagination pagination)
            => await GetAsync<IList<VideoGalleryViewModel>>(pagination, "", "");

        public async Task<IList<VideoGalleryViewModel>> GetByCategoryAsync(System.Guid categoryId)
        {
            // The category is sent as filter text in the second argument with an empty route,
            // while the index lookup uses the route; a category Guid G yields "categoryId=G".
            var expression = $"categoryId={categoryId}";
            return await GetAsync<IList<VideoGalleryViewModel>>("", expression);
        }
    }
    #endregion
}
