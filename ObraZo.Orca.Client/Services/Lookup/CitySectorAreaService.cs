/*
 * Wraps city sector area calls on the "citySectorArea" resource: fetch by id, full list, paginated
 * list, insert, edit and delete. Each one forwards to a generic base helper with the view model
 * type fixed.
 */
using ObraZo.Orca.Client.Infrastructure;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.ViewModels.Lookup.CitySectorArea;
using Microsoft.AspNetCore.Components;

namespace ObraZo.Orca.Client.Services.Lookup;

public class CitySectorAreaService : BaseService
{
    public CitySectorAreaService(HttpClient client, NavigationManager navigationManager, WebAppSetting webAppSetting, IToastService ToastService)
        : base(client, navigationManager, webAppSetting, ToastService) { }

    protected override string GetApiUrl() => "citySectorArea";

    public async Task<CitySectorAreaViewModel> GetByIdAsync(Guid Id) => await GetByIdAsync<CitySectorAreaViewModel>(Id);

    /// <summary>
    /// Calls the base GetAsync with no arguments at all. GetPaginatedAsync passes only the
    /// Pagination and gets the list wrapped in a PaginatedResponse.
    /// </summary>
    public async Task<IList<CitySectorAreaViewModel>> GetAsync() => await GetAsync<IList<CitySectorAreaViewModel>>();

    public async Task<PaginatedResponse<IList<CitySectorAreaViewModel>>> GetPaginatedAsync(Pagination pagination) => await GetAsync<IList<CitySectorAreaViewModel>>(pagination);


    /// <summary>
    /// Posts to the resource root with an empty path and true as the final flag, the same flag that
    /// EditAsync and DeleteAsync pass.
    /// </summary>
    public async Task<CitySectorAreaViewModel> InsertAsync(CitySectorAreaViewModel viewModel) => await PostAsync<CitySectorAreaViewModel, CitySectorAreaViewModel>(viewModel, "", true);

    public async Task<CitySectorAreaViewModel> EditAsync(CitySectorAreaViewModel viewModel) => await PutAsync<CitySectorAreaViewModel, CitySectorAreaViewModel>(viewModel, true);

    public async Task<bool> DeleteAsync(Guid Id) => await DeleteByIdAsync(Id, "", true);


}
