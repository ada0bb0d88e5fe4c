/*
 * Wraps the "photogalleries" API resource for the client: create, edit and delete by view model,
 * lookup by Guid id or by numeric index id, and a full list or a paginated list. Each method
 * delegates to the inherited BaseService get, post, put and delete helpers, with GetApiUrl
 * supplying the base segment. The class declares no fields of its own, so its methods need no
 * particular call order.
 */
using ObraZo.Orca.Client.Infrastructure;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.ViewModels.General.PhotoGallery;
using Microsoft.AspNetCore.Components;

namespace ObraZo.Orca.Client.Services.General
{
    #region PhotoGalleryService

    public class PhotoGalleryService : BaseService
    {
        #region Constructor

        public PhotoGalleryService(HttpClient client, NavigationManager navigationManager, Infrastructure.Setting.WebAppSetting webAppSetting, Infrastructure.Toast.IToastService ToastService) : base(client, navigationManager, webAppSetting, ToastService)
        {
        }

        #endregion

        protected override string GetApiUrl() => "photogalleries";

        public async Task<PhotoGalleryViewModel> InsertAsync(PhotoGalleryViewModel viewModel)
            => await PostAsync<PhotoGalleryViewModel, PhotoGalleryViewModel>(viewModel, "", true);

        public async Task<PhotoGalleryViewModel> EditAsync(PhotoGalleryViewModel viewModel)
            => await PutAsync<PhotoGalleryViewModel, PhotoGalleryViewModel>(viewModel, true);

        public async Task<bool> DeleteAsync(Guid Id)
            => await DeleteByIdAsync(Id, "", true);

        public async Task<PhotoGalleryViewModel> GetByIdAsync(Guid Id)
        => await GetByIdAsync<PhotoGalleryViewModel>(Id, "");

        public async Task<PhotoGalleryViewModel> GetByIndexIdAsync(long IndexId)
        {
            // The index id is written into the route as "indexid/{n}", so index 42 yields
            // "indexid/42"; GetByIndexId below builds the same fragment.
            var extra = $"indexid/{IndexId}";
            return await GetAsync<PhotoGalleryViewModel>(extra, "");
        }

        public async Task<IList<PhotoGalleryViewModel>> GetAsync()
            => await GetAsync<IList<PhotoGalleryViewModel>>("", "");

        /// <summary>
        /// The Pagination argument comes first, before the empty route and filter strings, and this
        /// picks the paged GetAsync overload, which returns a PaginatedResponse.
        /// </summary>
        public async Task<PaginatedResponse<IList<PhotoGalleryViewModel>>> GetPaginatedAsync(Pagination pagination)
            => await GetAsync<IList<PhotoGalleryViewModel>>(pagination, "", "");

        public async Task<PhotoGalleryViewModel> GetByIndexId(long indexId)
        {
            var extra = $"indexid/{indexId}";
            return await GetAsync<PhotoGalleryViewModel>(extra, "");
        }
    }
    #endregion
}
