/*
 * Wraps province calls on the "provinces" resource: fetch by id, unpaged and paginated lists, a
 * province's cities, and insert, edit and delete. Each one forwards to a generic base helper with
 * the view model type fixed.
 */
using ObraZo.Orca.Client.Infrastructure;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.ViewModels.Lookup.City;
using ObraZo.Orca.ViewModels.Lookup.Province;
using Microsoft.AspNetCore.Components;

namespace ObraZo.Orca.Client.Services.Lookup;

public class ProvinceService : BaseService
{
    public ProvinceService(HttpClient client, NavigationManager navigationManager, WebAppSetting webAppSetting, IToastService ToastService)
        : base(client, navigationManager, webAppSetting, ToastService) { }

    protected override string GetApiUrl() => "provinces";

    public async Task<ProvinceViewModel> GetByIdAsync(Guid Id) => await GetByIdAsync<ProvinceViewModel>(Id);

    public async Task<IList<ProvinceViewModel>> GetAsync() => await GetAsync<IList<ProvinceViewModel>>();

    public async Task<PaginatedResponse<IList<ProvinceViewModel>>> GetPaginatedAsync(Pagination pagination) => await GetAsync<IList<ProvinceViewModel>>(pagination);
    
    /// <summary>
    /// The child path "{provinceId}/city" under "provinces" returns CityViewModel items, linking
    /// provinces to the cities that CityService manages.
    /// </summary>
    public async Task<IList<CityViewModel>> GetProvinceCites(Guid provinceId) 
        => await GetAsync<IList<CityViewModel>>($"{provinceId}/city");

    /// <summary>
    /// Insert, edit and delete all pass true as the final flag, and insert posts to the resource
    /// root with an empty path.
    /// </summary>
    public async Task<ProvinceViewModel> InsertAsync(ProvinceViewModel viewModel) => await PostAsync<ProvinceViewModel, ProvinceViewModel>(viewModel, "", true);

    public async Task<ProvinceViewModel> EditAsync(ProvinceViewModel viewModel) => await PutAsync<ProvinceViewModel, ProvinceViewModel>(viewModel, true);

    public async Task<bool> DeleteAsync(Guid Id) => await DeleteByIdAsync(Id, "", true);


}
