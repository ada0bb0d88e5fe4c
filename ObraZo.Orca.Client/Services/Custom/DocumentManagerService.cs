/*
 * Typed client calls for document manager records, built on BaseService generic helpers with the
 * resource name from GetApiUrl. Several calls pass an explicit empty string as the second
 * argument. The paged list adds a query filter built from a part type and an optional expression.
 * Insert, edit and delete pass isAuthorize: true.
 */
using ObraZo.Orca.Client.Infrastructure;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.ViewModels.Custom.DocumentManager;
using Microsoft.AspNetCore.Components;

namespace ObraZo.Orca.Client.Services.Custom
{
    public class DocumentManagerService : BaseService
    {
        public DocumentManagerService(HttpClient client, NavigationManager navigationManager, WebAppSetting webAppSetting, IToastService ToastService)
            : base(client, navigationManager, webAppSetting, ToastService) { }
        protected override string GetApiUrl() { return "documentmanagers"; }
        public async Task<DocumentManagerViewModel> GetByIdAsync(Guid Id) { return await GetByIdAsync<DocumentManagerViewModel>(Id, ""); }
        public async Task<Helpers.DTO.PaginatedResponse<IList<DocumentManagerViewModel>>> GetPaginatedAsync(Pagination pagination, Helpers.Enum.Custom.DocumentManagerEnum partType, string? expression = null)
        {
            // The enum is cast to byte, so its number, not its member name, goes into the filter.
            // A member with value 1 and expression abc gives PartType=1&Expression=abc. A null
            // expression interpolates as empty, giving PartType=1&Expression=.
            string filter = $"PartType={(byte)partType}&Expression={expression}";
            return await GetAsync<IList<DocumentManagerViewModel>>(pagination, "", filter);
        }
        public async Task<DocumentManagerViewModel> InsertAsync(DocumentManagerViewModel viewModel) { return await PostAsync<DocumentManagerViewModel, DocumentManagerViewModel>(viewModel, "", isAuthorize: true); }
        public async Task<DocumentManagerViewModel> EditAsync(DocumentManagerViewModel viewModel) { return await PutAsync<DocumentManagerViewModel, DocumentManagerViewModel>(viewModel, isAuthorize: true); }
        public async Task<bool> DeleteAsync(Guid Id) { return await DeleteByIdAsync(Id, "", isAuthorize: true); }
    }
}
