/*
 * Fetches one statistic, a CountResponse from the "mycompany-profile-visit" sub-path of the
 * "PortalStatistics" route, through the inherited GetAsync.
 */
using ObraZo.Orca.Client.Infrastructure;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.Helpers.DTO;
using Microsoft.AspNetCore.Components;
using System.Net.Http.Json;

namespace ObraZo.Orca.Client.Services.Common
{
	public class PortalStatisticService : BaseService
	{
		public PortalStatisticService(HttpClient client, NavigationManager navigationManager, WebAppSetting webAppSetting, IToastService ToastService)
			: base(client, navigationManager, webAppSetting, ToastService)
		{ }

		protected override string GetApiUrl() => "PortalStatistics";

		public async Task<CountResponse> GetCountMyCompanyProfileVisitAsync()
			=> await GetAsync<CountResponse>("mycompany-profile-visit", "");
	}
}
