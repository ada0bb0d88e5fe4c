/*
 * Role administration against the "orcaroles" route, built entirely on BaseService. It offers
 * lookup by id, full lists, a paginated list, and insert, edit and delete. The writing calls pass
 * true as their last argument, unlike the reads, and no toast service is kept here.
 */
using ObraZo.Orca.Client.Infrastructure;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.ViewModels.Auth;
using Microsoft.AspNetCore.Components;
using System.Net.Http.Json;

namespace ObraZo.Orca.Client.Services.Auth
{
	public class RoleService : BaseService
	{
		public RoleService(HttpClient client, NavigationManager navigationManager, WebAppSetting webAppSetting, IToastService ToastService) : base(client, navigationManager, webAppSetting, ToastService) { }

		protected override string GetApiUrl() => "orcaroles";

		public async Task<OrcaRoleViewModel> GetByIdAsync(Guid Id)
			 => await GetByIdAsync<OrcaRoleViewModel>(Id, "");

		public async Task<IList<OrcaRoleViewModel>> GetAsync()
			 => await GetAsync<IList<OrcaRoleViewModel>>("", "");

		public async Task<IList<OrcaRoleViewModel>> GetInternalUserRolesAsync()
			  => await GetAsync<IList<OrcaRoleViewModel>>("", "");

		public async Task<IList<OrcaRoleViewModel>> GetCustomerRolesAsync()
			 => await GetAsync<IList<OrcaRoleViewModel>>("roletype/roles", "");

		public async Task<PaginatedResponse<IList<OrcaRoleViewModel>>?> GetPaginatedAsync(Pagination pagination)
			 => await GetAsync<IList<OrcaRoleViewModel>>(pagination, "", "");

		public async Task<OrcaRoleViewModel?> InsertAsync(OrcaRoleViewModel viewModel)
			 => await PostAsync<OrcaRoleViewModel, OrcaRoleViewModel>(viewModel, "", true);

		public async Task<OrcaRoleViewModel?> EditAsync(OrcaRoleViewModel viewModel)
			 => await PutAsync<OrcaRoleViewModel, OrcaRoleViewModel>(viewModel, true);

		public async Task<bool> DeleteAsync(Guid Id)
			 => await DeleteByIdAsync(Id, "", true);
	}
}
