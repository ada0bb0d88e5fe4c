/*
 * Client for membership listings and account changes under the "Membership" route. The listing
 * methods share one paginated GetAsync overload. They differ in sub-path ("portal-users",
 * "customers", "consumers", "suggestion-department") and in the filter text, which is the
 * UserShowFilter's ToString() output; the plain list passes empty strings for both. Creating an
 * internal member and changing roles go through PostAsync and then raise a success toast. The
 * enable, disable and deactivate actions return nothing to the caller.
 */
using ObraZo.Orca.Client.Infrastructure;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.ViewModels.Auth.General;
using ObraZo.Orca.ViewModels.Auth.Legal;
using Microsoft.AspNetCore.Components;
using System.Net.Http.Json;
using ObraZo.Orca.Translation;

namespace ObraZo.Orca.Client.Services.Auth
{
	public class MembershipService : BaseService
	{
		#region Properties 
		/// <summary>
		/// Own reference to the toast service, used for the success messages after creating an
		/// internal member and changing roles.
		/// </summary>
		private IToastService ToastService { get; }
		#endregion

		#region Constructors  
		public MembershipService(HttpClient client, NavigationManager navigationManager,
			 WebAppSetting webAppSetting, IToastService ToastService) : base(client, navigationManager, webAppSetting, ToastService)
		{
			this.ToastService = ToastService;
		}

		#endregion

		#region Methods
		protected override string GetApiUrl() => "Membership";

		public async Task<PaginatedResponse<IList<MembershipInfoViewModel>>?> GetPaginatedAsync(Pagination pagination)
			 => await GetAsync<IList<MembershipInfoViewModel>>(pagination, "", "");

		public async Task<PaginatedResponse<IList<MembershipInfoViewModel>>?> GetPortalAdminUsersAsync(Pagination pagination)
			 => await GetAsync<IList<MembershipInfoViewModel>>(pagination, "portal-users", "");

		public async Task<MembershipDetailViewModel?> GetByIdAsync(Guid Id)
			=> await GetByIdAsync<MembershipDetailViewModel>(Id, "");

		public async Task<InternalMembershipViewModel?> InsertInternalAsync(InternalMembershipViewModel viewModel)
		{
			var retVal = await PostAsync<InternalMembershipViewModel, InternalMembershipViewModel>(viewModel, "createinternal", false);
			// The toast appears only when a view model comes back. A null result reaches the
			// caller without one.
			if (retVal != null)
				ToastService.ShowSuccess(SystemMessages.Message3019, SystemMessages.Message3019Title, null);

			return retVal;
		}

		public async Task<PaginatedResponse<IList<MembershipInfoViewModel>>?> GetCustomersInfoPaginatedAsync(Pagination pagination, UserShowFilter filter)
			=> await GetAsync<IList<MembershipInfoViewModel>>(pagination, "customers", filter.ToString());

		public async Task<PaginatedResponse<IList<MembershipInfoViewModel>>?> GetConsumersInfoPaginatedAsync(Pagination pagination, UserShowFilter filter)
			=> await GetAsync<IList<MembershipInfoViewModel>>(pagination, "consumers", filter.ToString());

		public async Task<PaginatedResponse<IList<MembershipInfoViewModel>>?> GetSuggestionDepartmentInfoPaginatedAsync(Pagination pagination, UserShowFilter filter)
			=> await GetAsync<IList<MembershipInfoViewModel>>(pagination, "suggestion-department", filter.ToString());

		public async Task EnableAsync(Guid Id)
		{
			await PostActionAsync($"{Id}/enable", "", false, false);
		}
		public async Task DisabeAsync(Guid Id)
		{
			// Unlike enable and deactivate, this call passes true as the fourth argument to
			// PostActionAsync.
			await PostActionAsync($"{Id}/disable", "", false, true);
		}
		public async Task DeactivateAsync(Guid Id)
		{
			await PostActionAsync($"{Id}/deactivate", "", false, false);
		}

		public async Task<UserRolesDTO?> ChangeRolesAsync(UserRolesDTO userRolesDTO)
		{
			var retVal= await PostAsync<UserRolesDTO, UserRolesDTO>(userRolesDTO, "changeroles", false);
			ToastService.ShowSuccess(SystemMessages.Message4002, SystemMessages.SuccessTitle, null);
			return retVal;
		}
		#endregion
	}
}
