/*
 * Sends customer administration requests under the "customers" route through the BaseService
 * helpers. It reads one customer by id, switches an account on, off or to deactivated by posting
 * to "{Id}/..." action paths, and replaces an account's roles. Callers receive no result from the
 * three state-changing actions.
 */
using ObraZo.Orca.Client.Infrastructure;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.ViewModels.Auth.General;
using Microsoft.AspNetCore.Components;
using System.Net.Http.Json;

namespace ObraZo.Orca.Client.Services.Auth
{
	public class CustomerService : BaseService
	{
		#region Properties 
		private IToastService ToastService { get; }
		#endregion

		#region Constructors  
		public CustomerService(HttpClient client, NavigationManager navigationManager,
			 WebAppSetting webAppSetting, IToastService ToastService) : base(client, navigationManager, webAppSetting, ToastService)
		{
			this.ToastService = ToastService;
		}

		#endregion

		#region Methods

		protected override string GetApiUrl() => "customers";

		public async Task<MembershipDetailViewModel?> GetByIdAsync(Guid Id)
			=> await GetByIdAsync<MembershipDetailViewModel>(Id, "");

		public async Task EnableAsync(Guid Id)
			=> await PostActionAsync($"{Id}/enable", "", false, false);

		public async Task DisabeAsync(Guid Id)
			=> await PostActionAsync($"{Id}/disable", "", false, false);

		public async Task DeactivateAsync(Guid Id)
			=> await PostActionAsync($"{Id}/deactivate", "", false, false);

		public async Task<UserRolesDTO?> ChangeRolesAsync(UserRolesDTO userRolesDTO)
			=> await PostAsync<UserRolesDTO, UserRolesDTO>(userRolesDTO, "changeroles", false);

		#endregion
	}
}
