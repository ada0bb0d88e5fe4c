/*
 * Wraps country calls on the "countries" resource: fetch by id, unpaged and paginated lists, a
 * country's provinces, and insert, edit and delete. Each one forwards to a generic base helper.
 */
using ObraZo.Orca.Client.Infrastructure;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.ViewModels.Lookup.Country;
using ObraZo.Orca.ViewModels.Lookup.Province;
using Microsoft.AspNetCore.Components;

namespace ObraZo.Orca.Client.Services.Lookup;

public class CountryService : BaseService
{
    public CountryService(HttpClient client, NavigationManager navigationManager, WebAppSetting webAppSetting, IToastService ToastService)
        : base(client, navigationManager, webAppSetting, ToastService) { }

    protected override string GetApiUrl() => "countries";

    public async Task<CountryViewModel> GetByIdAsync(Guid Id) => await GetByIdAsync<CountryViewModel>(Id);

    /// <summary>
    /// Gets the unpaged list from the base GetAsync with no arguments; GetPaginatedAsync sends the
    /// Pagination and returns a PaginatedResponse instead.
    /// </summary>
    public async Task<IList<CountryViewModel>> GetAsync() => await GetAsync<IList<CountryViewModel>>();

    public async Task<PaginatedResponse<IList<CountryViewModel>>> GetPaginatedAsync(Pagination pagination) => await GetAsync<IList<CountryViewModel>>(pagination);
    
    /// <summary>
    /// The child path "{countryId}/province" under "countries" returns ProvinceViewModel items, one
    /// level down a lookup chain that continues through ProvinceService and CityService.
    /// </summary>
    public async Task<IList<ProvinceViewModel>> GetCountryProvinces(Guid countryId) 
        => await GetAsync<IList<ProvinceViewModel>>($"{countryId}/province");

    public async Task<CountryViewModel> InsertAsync(CountryViewModel viewModel) => await PostAsync<CountryViewModel, CountryViewModel>(viewModel, "", true);

    public async Task<CountryViewModel> EditAsync(CountryViewModel viewModel) => await PutAsync<CountryViewModel, CountryViewModel>(viewModel, true);

    public async Task<bool> DeleteAsync(Guid Id) => await DeleteByIdAsync(Id, "", true);


}
