/*
 * Wraps category calls on the "categories" resource: create, edit, delete and fetch by id, plus
 * reads of root categories filtered by part type, sub-categories under a parent, office lists and
 * quota-confirmed variants. Each method only picks a relative path and an optional query string,
 * then forwards to the generic base helpers. The overloads taking a Pagination return a
 * PaginatedResponse wrapper instead of a bare list.
 */
using ObraZo.Orca.Client.Infrastructure;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.Helpers.Enum.General;
using ObraZo.Orca.ViewModels.General.Category;
using Microsoft.AspNetCore.Components;

namespace ObraZo.Orca.Client.Services.General;

public class CategoryService : BaseService
{
    public CategoryService(HttpClient client, NavigationManager navigationManager, WebAppSetting webAppSetting, IToastService ToastService)
        : base(client, navigationManager, webAppSetting, ToastService) { }

    protected override string GetApiUrl() => "categories";

    public async Task<CategoryViewModel> InsertAsync(CategoryViewModel viewModel) =>
        await PostAsync<CategoryViewModel, CategoryViewModel>(viewModel, "", true);

    public async Task<CategoryViewModel> EditAsync(CategoryViewModel viewModel) =>
        await PutAsync<CategoryViewModel, CategoryViewModel>(viewModel, true);

    public async Task<bool> DeleteAsync(Guid Id) => await DeleteByIdAsync(Id, "", true);

    public async Task<CategoryViewModel> GetByIdAsync(Guid Id) => await GetByIdAsync<CategoryViewModel>(Id);

    public async Task<IList<CategoryViewModel>> GetRootCategoriesAsync(CategoryPartTypeEnum partType) => 
        await GetAsync<IList<CategoryViewModel>>("", $"parttype={(int)partType}");

    public async Task<PaginatedResponse<IList<CategoryViewModel>>> GetRootCategoriesPaginatedAsync(Pagination pagination, CategoryPartTypeEnum partType) =>
        await GetAsync<IList<CategoryViewModel>>(pagination, "", $"parttype={(int)partType}");

    public async Task<IList<CategoryViewModel>> GetSubCategoriesAsync(Guid parentId) =>
        await GetAsync<IList<CategoryViewModel>>($"{parentId}/sub-categories");

    public async Task<IList<CategoryViewModel>> GetSubCategoriesByPartTypeAsync(Guid parentId, CategoryItemPartTypeEnum itemPartType) =>
        await GetAsync<IList<CategoryViewModel>>($"{parentId}/sub-categories/{itemPartType}");

    public async Task<PaginatedResponse<IList<CategoryViewModel>>> GetSubCategoriesPaginatedAsync(Pagination pagination, Guid parentId) =>
        await GetAsync<IList<CategoryViewModel>>(pagination, $"{parentId}/sub-categories");

    public async Task<PaginatedResponse<IList<CategoryViewModel>>> GetOfficeFieldPaginatedAsync(Pagination pagination)
    {
        // Paginated read of the fixed "office-field" path; GetOfficeUnitPaginatedAsync below
        // differs only in the path it sends.
        var modulePath = "office-field";
        return await GetAsync<IList<CategoryViewModel>>(pagination, modulePath);
    }

    public async Task<PaginatedResponse<IList<CategoryViewModel>>> GetOfficeUnitPaginatedAsync(Pagination pagination)
    {
        var modulePath = "office-unit";
        return await GetAsync<IList<CategoryViewModel>>(pagination, modulePath);
    }

    public async Task<CategoryViewModel> GetMyOfficeAsync()
    {
        var modulePath = "my-office";
        return await GetAsync<CategoryViewModel>(modulePath);
    }

    /// <summary>
    /// The path is built from the numeric index, so 42 becomes "IndexId/42"; this is separate from
    /// the Guid-based GetByIdAsync.
    /// </summary>
    public async Task<CategoryViewModel> GetByIndexIdAsync(long IndexId) => await GetAsync<CategoryViewModel>($"IndexId/{IndexId}");


    /// <summary>
    /// Requests the same "{parentId}/sub-categories" path as GetSubCategoriesAsync, so the two
    /// calls send identical requests.
    /// </summary>
    public async Task<IList<CategoryViewModel>> GetConfirmedAsync(Guid parentId) =>
        await GetAsync<IList<CategoryViewModel>>($"{parentId}/sub-categories");
    
    /// <summary>
    /// Uses the same int-cast part-type query as GetRootCategoriesAsync, but under the
    /// "quota-confirm" path.
    /// </summary>
    public async Task<IList<CategoryViewModel>> GetConfirmedQuotaRootCategoriesAsync(CategoryPartTypeEnum partType) => 
        await GetAsync<IList<CategoryViewModel>>("quota-confirm", $"parttype={(int)partType}");

    public async Task<IList<CategoryViewModel>> GetConfirmedQuotaSubCategoriesAsync(Guid parentId) =>
        await GetAsync<IList<CategoryViewModel>>($"{parentId}/quota-confirm-sub-categories");
}
