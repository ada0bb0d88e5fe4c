/*
 * Same CRUD shape as the email layout client but for the "emailtemplates" route, and the paginated
 * listing is the only list method. Every method is a single call to a BaseService helper with an
 * empty sub-path. Writes pass true as the last argument.
 */
using ObraZo.Orca.Client.Infrastructure;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.ViewModels.Common.EmailMessage;
using Microsoft.AspNetCore.Components;
using System.Net.Http.Json;

namespace ObraZo.Orca.Client.Services.Common
{
	public class EmailTemplateService : BaseService
	{
		public EmailTemplateService(HttpClient client, NavigationManager navigationManager, WebAppSetting webAppSetting,
			 IToastService ToastService) : base(client, navigationManager, webAppSetting, ToastService) { }

		protected override string GetApiUrl() => "emailtemplates";

		public async Task<EmailTemplateViewModel> InsertAsync(EmailTemplateViewModel viewModel)
			 => await PostAsync<EmailTemplateViewModel, EmailTemplateViewModel>(viewModel, "", true);

		public async Task<EmailTemplateViewModel> EditAsync(EmailTemplateViewModel viewModel)
			 => await PutAsync<EmailTemplateViewModel, EmailTemplateViewModel>(viewModel, true);

		public async Task<bool> DeleteAsync(Guid Id)
			 => await DeleteByIdAsync(Id, "", true);

		public async Task<EmailTemplateViewModel> GetByIdAsync(Guid Id)
			 => await GetByIdAsync<EmailTemplateViewModel>(Id, "");

		public async Task<PaginatedResponse<IList<EmailTemplateViewModel>>?> GetPaginatedAsync(Pagination pagination)
			 => await GetAsync<IList<EmailTemplateViewModel>>(pagination, "", "");
	}
}
