/*
 * Fetches application info from the "appinfos" resource through the inherited generic GET helper,
 * which is asked for a list, and hands back only its first element.
 */
using ObraZo.Orca.Client.Infrastructure;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.ViewModels.General.AppInfo;
using Microsoft.AspNetCore.Components;

namespace ObraZo.Orca.Client.Services.General;

public class AppInfoService : BaseService
{
    private IToastService ToastService { get; }
    public AppInfoService(HttpClient http, NavigationManager navigationManager, WebAppSetting webAppSetting, IToastService ToastService)
        : base(http, navigationManager, webAppSetting, ToastService)
    {
        this.ToastService = ToastService;
    }

    protected override string GetApiUrl() => "appinfos";

    public async Task<AppInfoViewModel> GetAsync()
    {
        var vm = new List<AppInfoViewModel>();
        vm = await GetAsync<List<AppInfoViewModel>>("");

        // A null result and an empty list both give null, so callers must check for it; with two
        // or more items, every item after the first is dropped.
        if (vm is not null && vm.Count > 0)
        {
            return vm[0];
        }

        return null;
    }
}
