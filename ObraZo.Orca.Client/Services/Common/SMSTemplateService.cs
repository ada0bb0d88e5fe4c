/*
 * Client for SMS templates under the "smstemplates" route: insert, edit, delete, fetch by id and a
 * paginated list. Each is a single BaseService call with no sub-path. Insert, edit and delete pass
 * true as the last argument, while the reads pass only id or paging data.
 */
using ObraZo.Orca.Client.Infrastructure;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.ViewModels.Common.SMSTemplate;
using Microsoft.AspNetCore.Components;
using System.Net.Http.Json;

namespace ObraZo.Orca.Client.Services.Common
{
	public class SMSTemplateService : BaseService
	{
		public SMSTemplateService(HttpClient client, NavigationManager navigationManager, WebAppSetting webAppSetting, IToastService ToastService)
			: base(client, navigationManager, webAppSetting, ToastService)
		{ }

		protected override string GetApiUrl() => "smstemplates";

		public async Task<SMSTemplateViewModel> InsertAsync(SMSTemplateViewModel viewModel)
			 => await PostAsync<SMSTemplateViewModel, SMSTemplateViewModel>(viewModel, "", true);

		public async Task<SMSTemplateViewModel> EditAsync(SMSTemplateViewModel viewModel)
			 => await PutAsync<SMSTemplateViewModel, SMSTemplateViewModel>(viewModel, true);

		public async Task<bool> DeleteAsync(Guid Id)
			 => await DeleteByIdAsync(Id, "", true);

		public async Task<SMSTemplateViewModel> GetByIdAsync(Guid Id)
			 => await GetByIdAsync<SMSTemplateViewModel>(Id, "");

		public async Task<PaginatedResponse<IList<SMSTemplateViewModel>>?> GetPaginatedAsync(Pagination pagination)
			 => await GetAsync<IList<SMSTemplateViewModel>>(pagination, "", "");
	}
}
