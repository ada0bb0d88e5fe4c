/*
 * Reads and updates a profile under the "profile" route through the BaseService helpers. Editing
 * uses PUT with no sub-path and shows a toast on success. Email confirmation, profile
 * confirmation, unsubscribe and category change are POSTs to fixed sub-paths.
 */
using ObraZo.Orca.Client.Infrastructure;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.ViewModels.Auth.General;
using Microsoft.AspNetCore.Components;
using System.Net.Http.Json;
using ObraZo.Orca.Translation;

namespace ObraZo.Orca.Client.Services.Auth
{
	public class ProfileService : BaseService
	{
		#region Properties
		private IToastService ToastService { get; }
		#endregion

		#region Constructors
		public ProfileService(HttpClient http, NavigationManager navigationManager,
			 WebAppSetting webAppSetting, IToastService ToastService)
			  : base(http, navigationManager, webAppSetting, ToastService)
		{
			this.ToastService = ToastService;
		}
		#endregion

		#region Methods
		protected override string GetApiUrl()
			 => "profile";

		public async Task<ProfileViewModel?> GetAsync()
			 => await GetAsync<ProfileViewModel>("", "");

		public async Task<ProfileViewModel?> EditAsync(ProfileViewModel viewModel)
		{
			// The PUT carries no sub-path. The toast is shown only when the updated model comes
			// back non-null.
			var retVal = await PutAsync<ProfileViewModel, ProfileViewModel>(viewModel, false);
			if (retVal != null)
				ToastService.ShowSuccess(SystemMessages.Message3016, SystemMessages.Message3016Title, null);
			return retVal;
		}

		public async Task<EmailConfirmDTO?> ConfimEmailAsync(EmailConfirmDTO emailConfirm)
			 => await PostAsync<EmailConfirmDTO, EmailConfirmDTO>(emailConfirm, "confirmemail", false);

		public async Task<bool> ConfirmProfileAsync(Confirmation confirmation)
		{
			// Starts as false so a null response counts as not confirmed; otherwise the server's
			// Status flag is returned.
			var retVal = false;
			var result = await PostAsync<Confirmation, ResponseStatusDto>(confirmation, "confirm", false);
			if (result != null)
			{
				retVal = result.Status;
			}
			return retVal;
		}

		public async Task<bool> UnsubscribeEmailAsync(string encryptedId)
		{
			return await PostAsync<string, bool>(encryptedId, "unsubscribemail", false);
		}

		public async Task ChangeCategoryId(Guid userId, Guid categoryId)
		{
			// userId goes into the path and categoryId into the parameters, e.g.
			// "change-category/{userId}" with "categoryId={categoryId}". This is the only call in
			// the class that passes true as the third argument.
			var url = $"change-category/{userId}";
			var parameters = $"categoryId={categoryId}";
			await PostActionAsync(url, parameters, true, false);
		}
		
		#endregion
	}
}
