/*
 * Reads categories from the "news-category" path under the "health-check/TestL3" resource segment
 * through a single generic GET.
 */
using ObraZo.Orca.Client.Infrastructure;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Infrastructure.Toast;
using Microsoft.AspNetCore.Components;
using Category = ObraZo.Orca.ViewModels.General.Category.CategoryViewModel;

namespace ObraZo.Orca.Client.Services.HealthCheck;

public class HealthCheckService : BaseService
{
    /// <summary>
    /// Keeps its own reference to the toast service given to the constructor, in addition to
    /// handing it to the base constructor.
    /// </summary>
    private IToastService ToastService { get; }
    public HealthCheckService(HttpClient client, NavigationManager navigationManager, WebAppSetting webAppSetting, IToastService ToastService)
        : base(client, navigationManager, webAppSetting, ToastService)
    {
        this.ToastService = ToastService;
    }

    protected override string GetApiUrl() => "health-check/TestL3";

    public async Task<List<Category>> GetCategories()
    {
        var url = "news-category";
        return await GetAsync<List<Category>>(url);
    }
}
