/*
 * Reads user notifications under the "usernotifications" route and marks one as viewed. The list
 * call passes only paging settings to the "getbyuserId" sub-path, and the request built here
 * carries no user id.
 */
using ObraZo.Orca.Client.Infrastructure;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.ViewModels.Common.UserNotification;
using Microsoft.AspNetCore.Components;
using System.Net.Http.Json;

namespace ObraZo.Orca.Client.Services.Common
{
	public class UserNotificationService : BaseService
	{
		public UserNotificationService(HttpClient client, NavigationManager navigationManager, WebAppSetting webAppSetting, IToastService ToastService)
			: base(client, navigationManager, webAppSetting, ToastService)
		{ }

		protected override string GetApiUrl() => "usernotifications";

		public async Task<UserNotificationViewModel> GetByIdAsync(Guid Id)
			 => await GetByIdAsync<UserNotificationViewModel>(Id, "");

		public async Task<PaginatedResponse<IList<UserNotificationViewModel>>?> GetByUserIdAsync(Pagination pagination)
			 => await GetAsync<IList<UserNotificationViewModel>>(pagination, "getbyuserId", "");

		public async Task<bool> EditAsync(UserNotificationViewModel viewModel)
		{
			// Only the view model's Id is used, placed in the path as "{Id}/view". None of its
			// other fields are sent, and the caller gets back the response's Status flag.
			string url = $"{viewModel.Id}/view";
			var retVal = await PostActionAsync(url, "", false, false);

			return retVal.Status;
		}
	}
}
