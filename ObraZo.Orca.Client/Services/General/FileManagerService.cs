/*
 * Wraps the file manager API under "filemanagers", with FileManagerViewModel as the body and
 * result type and each call forwarded to an inherited BaseService helper. The filtered list
 * methods build their query string by hand, pass an empty sub-path and send the caller's
 * pagination unchanged. No state is kept beyond what the constructor gives the base.
 */
using ObraZo.Orca.Client.Infrastructure;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.Helpers.Enum.General;
using ObraZo.Orca.ViewModels.General.FileManager;
using Microsoft.AspNetCore.Components;

namespace ObraZo.Orca.Client.Services.General
{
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
            return await GetByIdAsync<FileManagerViewModel>(Id);
        }

        public async Task<PaginatedResponse<IList<FileManagerViewModel>>> GetPaginatedAsync(Pagination pagination)
        {
            return await GetAsync<IList<FileManagerViewModel>>(pagination);
        }

        public async Task<PaginatedResponse<IList<FileManagerViewModel>>> GetPaginatedFilterAsync(Pagination pagination, string title)
        {
            // String concatenation turns a null title into an empty value, so the query becomes
            // Title= with nothing after it.
            var filter = "Title=" + title;
            return await GetAsync<IList<FileManagerViewModel>>(pagination, "", filter);
        }

        public async Task<PaginatedResponse<IList<FileManagerViewModel>>> GetPaginatedWithCategoryAsync(Pagination pagination, Guid categoryId)
        {
            var filter = $"CategoryId={categoryId}";
            return await GetAsync<IList<FileManagerViewModel>>(pagination, "", filter);
        }

        public async Task<PaginatedResponse<IList<FileManagerViewModel>>> GetPaginatedWithCategoryAndFilterAsync(Pagination pagination, Guid? categoryId, string title = null)
        {
            // A null categoryId or title interpolates as empty text. With neither set the query is
            // CategoryId=&Title=, and with only a category set it is CategoryId=<guid>&Title=.
            var filter = $"CategoryId={categoryId}&Title={title}";
            return await GetAsync<IList<FileManagerViewModel>>(pagination, string.Empty, filter);
        }

        public async Task<IList<FileManagerViewModel>> GetAsync()
        {
            return await GetAsync<IList<FileManagerViewModel>>();
        }

        public async Task<FileManagerViewModel> InsertAsync(FileManagerViewModel viewModel)
        {
            return await PostAsync<FileManagerViewModel, FileManagerViewModel>(viewModel);
        }

        public async Task<FileManagerViewModel> EditAsync(FileManagerViewModel viewModel)
        {
            return await PutAsync<FileManagerViewModel, FileManagerViewModel>(viewModel);
        }

        public async Task<bool> DeleteAsync(Guid Id)
        {
            // Unlike DeleteAsync in the FAQ and content services, this passes two extra arguments
            // to DeleteByIdAsync: an empty string and false.
            return await DeleteByIdAsync(Id, "", false);
        }
    }
}
