/*
 * Wraps city sector calls on the "citysector" resource with the same shape as the other lookup
 * services: get by id, full and paginated lists, and insert, edit and delete forwarded to base
 * helpers.
 */
using ObraZo.Orca.Client.Infrastructure;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.ViewModels.Lookup.CitySector;
using Microsoft.AspNetCore.Components;

namespace ObraZo.Orca.Client.Services.Lookup;

public class CitySectorService : BaseService
{
    public CitySectorService(HttpClient client, NavigationManager navigationManager, WebAppSetting webAppSetting, IToastService ToastService)
        : base(client, navigationManager, webAppSetting, ToastService) { }

    protected override string GetApiUrl() => "citysector";

    public async Task<CitySectorViewModel> GetByIdAsync(Guid Id) => await GetByIdAsync<CitySectorViewModel>(Id);

    /// <summary>
    /// Returns the unpaged list from the base GetAsync called with no arguments; GetPaginatedAsync
    /// is the paged counterpart and returns a PaginatedResponse.
    /// </summary>
    public async Task<IList<CitySectorViewModel>> GetAsync() => await GetAsync<IList<CitySectorViewModel>>();

    public async Task<PaginatedResponse<IList<CitySectorViewModel>>> GetPaginatedAsync(Pagination pagination) => await GetAsync<IList<CitySectorViewModel>>(pagination);

    public async Task<CitySectorViewModel> InsertAsync(CitySectorViewModel viewModel) => await PostAsync<CitySectorViewModel, CitySectorViewModel>(viewModel, "", true);

    public async Task<CitySectorViewModel> EditAsync(CitySectorViewModel viewModel) => await PutAsync<CitySectorViewModel, CitySectorViewModel>(viewModel, true);

    /// <summary>
    /// Deletes by Guid with an empty path and true as the final flag, matching InsertAsync and
    /// EditAsync here.
    /// </summary>
    public async Task<bool> DeleteAsync(Guid Id) => await DeleteByIdAsync(Id, "", true);

}
