using ObraZo.Orca.Client.Infrastructure;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.Helpers.Enum.General;
using ObraZo.Orca.ViewModels.General.FileManager;
using Microsoft.AspNetCore.Components;

namespace ObraZo.Orca.Client.Services.General
{
    /// <summary>
    /// Client for the server's filemanagers endpoint, with paging filtered by title, by category or
    /// by both.
    /// </summary>
    public class FileManagerService : BaseService
    {
        public FileManagerService(
       HttpClient client,
       NavigationManager navigationManager,
       WebAppSetting webAppSetting,
        IToastService ToastService)
       : base(
           client,
           navigationManager,
           webAppSetting,
           ToastService)
        {
        }

        protected override string GetApiUrl()
        {
            return "filemanagers";
        }

        public async Task<FileManagerViewModel> GetByIdAsync(Guid Id)
        {
            var response = await GetByIdAsync<FileManagerViewModel>(Id);
            return response;
        }

        public async Task<PaginatedResponse<IList<FileManagerViewModel>>> GetPaginatedAsync(Pagination pagination)
        {
            var response = await GetAsync<IList<FileManagerViewModel>>(pagination);
            return response;
        }

        public async Task<PaginatedResponse<IList<FileManagerViewModel>>> GetPaginatedFilterAsync(Pagination pagination, string title)
        {
            // The title is not URL encoded, and a null title sends "Title=" with an empty value.
            var filter = "Title=" + title;
            var response = await GetAsync<IList<FileManagerViewModel>>(pagination, "", filter);
            return response;
        }

        public async Task<PaginatedResponse<IList<FileManagerViewModel>>> GetPaginatedWithCategoryAsync(Pagination pagination, Guid categoryId)
        {
            // The Guid is written in its default hyphenated form.
            var filter = $"CategoryId={categoryId}";
            var response = await GetAsync<IList<FileManagerViewModel>>(pagination, "", filter);
            return response;
        }

        public async Task<PaginatedResponse<IList<FileManagerViewModel>>> GetPaginatedWithCategoryAndFilterAsync(Pagination pagination, Guid? categoryId, string title = null)
        {
            // A null categoryId or title is written as an empty value, for example
            // "CategoryId=&Title=".
            var filter = $"CategoryId={categoryId}&Title={title}";
            var response = await GetAsync<IList<FileManagerViewModel>>(pagination, string.Empty, filter);
            return response;
        }

        public async Task<IList<FileManagerViewModel>> GetAsync()
        {
            var response = await GetAsync<IList<FileManagerViewModel>>();
            return response;
        }

        public async Task<FileManagerViewModel> InsertAsync(FileManagerViewModel viewModel)
        {
            var response = await PostAsync<FileManagerViewModel, FileManagerViewModel>(viewModel);
            return response;
        }

        public async Task<FileManagerViewModel> EditAsync(FileManagerViewModel viewModel)
        {
            var response = await PutAsync<FileManagerViewModel, FileManagerViewModel>(viewModel);
            return response;
        }

        public async Task<bool> DeleteAsync(Guid Id)
        {
            // Deletes with an empty extra path and false as the third argument, whereas the other
            // services use the base defaults.
            var response = await DeleteByIdAsync(Id, "", false);
            return response;
        }
    }
}
