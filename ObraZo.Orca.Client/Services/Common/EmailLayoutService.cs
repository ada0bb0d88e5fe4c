/*
 * CRUD client for email layouts under the "emaillayouts" route. Each method forwards to one
 * BaseService helper with an empty sub-path, so insert, edit, delete, get-by-id, the full list and
 * the paginated list all target the route itself. Inserts, edits and deletes pass true as the last
 * argument.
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
	public class EmailLayoutService : BaseService
	{
		public EmailLayoutService(HttpClient client, NavigationManager navigationManager, WebAppSetting webAppSetting, IToastService ToastService) : base(client, navigationManager, webAppSetting, ToastService) { }

		protected override string GetApiUrl() => "emaillayouts";

		public async Task<EmailLayoutViewModel> InsertAsync(EmailLayoutViewModel viewModel)
			 => await PostAsync<EmailLayoutViewModel, EmailLayoutViewModel>(viewModel, "", true);

		public async Task<EmailLayoutViewModel> EditAsync(EmailLayoutViewModel viewModel)
			 => await PutAsync<EmailLayoutViewModel, EmailLayoutViewModel>(viewModel, true);

		public async Task<bool> DeleteAsync(Guid Id)
			 => await DeleteByIdAsync(Id, "", true);

		public async Task<EmailLayoutViewModel> GetByIdAsync(Guid Id)
			 => await GetByIdAsync<EmailLayoutViewModel>(Id, "");

		public async Task<IList<EmailLayoutViewModel>> GetAsync()
			=> await GetAsync<IList<EmailLayoutViewModel>>("", "");

		public async Task<PaginatedResponse<IList<EmailLayoutViewModel>>?> GetPaginatedAsync(Pagination pagination)
			=> await GetAsync<IList<EmailLayoutViewModel>>(pagination, "", "");
	}
}
