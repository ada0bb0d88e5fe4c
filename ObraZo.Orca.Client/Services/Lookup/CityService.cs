/*
 * Wraps city calls on the "cities" resource: paginated list, fetch by id, a city's sectors, and
 * insert, edit and delete, all forwarded to generic base helpers. It offers no unpaged list of
 * cities.
 */
using ObraZo.Orca.Client.Infrastructure;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.ViewModels.Lookup.City;
using ObraZo.Orca.ViewModels.Lookup.CitySector;
using Microsoft.AspNetCore.Components;

namespace ObraZo.Orca.Client.Services.Lookup;

public class CityService : BaseService
{
    public CityService(HttpClient client, NavigationManager navigationManager, WebAppSetting webAppSetting, IToastService ToastService)
        : base(client, navigationManager, webAppSetting, ToastService) { }

    protected override string GetApiUrl() => "cities";

    public async Task<PaginatedResponse<IList<CityViewModel>>> GetPaginatedAsync(Pagination pagination) => await GetAsync<IList<CityViewModel>>(pagination);

    public async Task<CityViewModel> GetByIdAsync(Guid Id) => await GetByIdAsync<CityViewModel>(Id);
    
    /// <summary>
    /// Lists the sectors of one city through a child path such as "{cityId}/citySector" under
    /// "cities", returning CitySectorViewModel items rather than cities.
    /// </summary>
    public async Task<IList<CitySectorViewModel>> GetCityCitySectors(Guid cityId) 
        => await GetAsync<IList<CitySectorViewModel>>($"{cityId}/citySector");

    /// <summary>
    /// Insert, edit and delete all pass true as the final flag.
    /// </summary>
    public async Task<CityViewModel> InsertAsync(CityViewModel viewModel) => await PostAsync<CityViewModel, CityViewModel>(viewModel, "", true);

    public async Task<CityViewModel> EditAsync(CityViewModel viewModel) => await PutAsync<CityViewModel, CityViewModel>(viewModel, true);

    public async Task<bool> DeleteAsync(Guid Id) => await DeleteByIdAsync(Id, "", true);

}
