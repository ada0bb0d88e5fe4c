/*
 * Wraps the account endpoints of the API for the client. Each public method picks a short sub-path
 * under the "accounts" route and hands it, with any body or parameter text, to the GET and POST
 * helpers inherited from BaseService. No method keeps state between calls. Login, logout, two-step
 * authentication, confirmation codes, password and email changes and existence checks all go
 * through these same helpers and differ only in sub-path, payload type and expected result type.
 * The one member held here is the toast service, used to announce a successful forced password
 * reset.
 */
using ObraZo.Orca.Client.Infrastructure;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.ViewModels.Auth.General;
using ObraZo.Orca.Helpers.Enum.Auth;
using Microsoft.AspNetCore.Components;
using System.Net.Http.Json;
using ObraZo.Orca.Translation;

namespace ObraZo.Orca.Client.Services.Auth
{
	public class AccountService : BaseService
	{
		#region Properties
		/// <summary>
		/// Kept apart from the instance given to the base constructor so this class can raise its
		/// own success toast after a forced password reset.
		/// </summary>
		private IToastService ToastService { get; }
		#endregion

		#region Constructors
		public AccountService(HttpClient client, NavigationManager navigationManager,
			 WebAppSetting webAppSetting, IToastService ToastService) : base(client, navigationManager, webAppSetting, ToastService)
		{
			this.ToastService = ToastService;
		}
		#endregion

		#region Methods
		/// <summary>
		/// Route name returned to BaseService; the methods below pass only short sub-paths such as
		/// "info" or "token".
		/// </summary>
		protected override string GetApiUrl() => "accounts";

		public async Task<AccountInfo?> GetAsync()
			 => await GetAsync<AccountInfo>("info", "");

		public async Task<UserToken?> RenewTokenAsync()
			 => await GetAsync<UserToken>("token", "");

		public async Task<UserToken?> LoginAsync(UserAccount viewModel)
			 => await PostAsync<UserAccount, UserToken>(viewModel, "login", false);

		/// <summary>
		/// The request body always marks the exit as ManualLogout, and the reply is read back as
		/// the same UserLogoutInfo type.
		/// </summary>
		public async Task<UserLogoutInfo?> LogoutAsync()
			 => await PostAsync<UserLogoutInfo, UserLogoutInfo>(new UserLogoutInfo() { ExitTypeEnum = UserExitTypeEnum.ManualLogout }, "logout", false);

		public async Task<UserToken?> InsertAsync(MembershipViewModel viewModel)
			=> await PostAsync<MembershipViewModel, UserToken>(viewModel, "create", false);

		/// <summary>
		/// First of two authentication steps: only the user name is posted and the reply is read as
		/// a bool. AuthenticateStepTwoAsync then posts the full UserAccount2Step and gets the token
		/// wrapped in a RichResponse.
		/// </summary>
		public async Task<bool> AuthenticateStepOneAsync(string userName)
			=> await PostAsync<string, bool>(userName, "authenticate-stepone", false);

		public async Task<RichResponse<UserToken>?> AuthenticateStepTwoAsync(UserAccount2Step viewModel)
			=> await PostAsync<UserAccount2Step, RichResponse<UserToken>>(viewModel, "authenticate-steptwo", false);
		#endregion

		public async Task<int> SendConfirmationCodeAsync(string userName)
		{
			// The user name goes straight into the path with no encoding, so "ana" yields
			// "ana/confirmation-code".
			var url = userName + "/confirmation-code";
			return await PostActionAsync<int>(url);
		}

		public async Task<ResponseStatusDto?> SendMobileConfirmationCodeAsync(string MobileNo)
		{
			// nameof makes the key the parameter's own name, so "123" is sent as "MobileNo=123".
			// Renaming the parameter changes the key the server receives.
			var parameters = $"{nameof(MobileNo)}={MobileNo}";
			return await PostActionAsync("mobile-confirmation-code", parameters, false, false);
		}

		public async Task<bool> CheckConfirmationCodeAsync(string code)
		{
			var parameters = $"{nameof(code)}={code}";
			// Only the Status flag of the returned ResponseStatusDto reaches the caller. The
			// fourth argument is true here, unlike the call in SendMobileConfirmationCodeAsync.
			var result = await PostActionAsync("mobile-confirm", parameters, false, true);
			return result.Status;
		}

		public async Task<int> GetTimeRemainingProcessAsync(string userName)
		{
			// Shares the "{userName}/confirmation-code" prefix with SendConfirmationCodeAsync and
			// reads the reply as an int.
			var url = userName + "/confirmation-code/remaining-time";
			return await GetAsync<int>(url, "");
		}

		public async Task<UserToken?> ChangePasswordAsync(ChangePasswordDTO changePasswordDTO)
		=> await PostAsync<ChangePasswordDTO, UserToken>(changePasswordDTO, "password", false);

		public async Task<bool> ForgetPasswordAsync(string email)
		{
			var url = email + "/forget-password";
			var retval = await PostActionAsync(url, "", false, false);
			return retval.Status;
		}

		public async Task<ResponseStatusDto> ResetPasswordAsync(string email, string token)
		{
			var url = email + "/password";
			// The token travels as "token=..." in the parameter text, while the email is again
			// placed in the path.
			return await PostActionAsync(url, $"{nameof(token)}={token}", false, false);
		}

		public async Task<UserToken?> ChangeEmailAsync(string newEmail)
		=> await PostAsync<string, UserToken>(newEmail, "email", false);


		public async Task<bool> SendEmailConfirmationCode()
		=> await PostActionAsync<bool>("email-confirmation-code");

		public async Task<bool> IsExistMailAsync(string email)
		{
			var url = $"email/{email}/exist";
			return await PostActionAsync<bool>(url);
		}

		public async Task<bool> IsExistPhoneAsync(string phone)
		{
			var url = $"phone/{phone}/exist";
			return await PostActionAsync<bool>(url);
		}

		public async Task<RoleTypeEnum> GetUserRoleTypeAsync()
		{
			return await GetAsync<RoleTypeEnum>("role-type", "");
		}

		public async Task<bool> CustomResetPasswordAsync(CustomResetPasswordDTO customResetPassword)
		{
			var retVal = await PostAsync<CustomResetPasswordDTO, bool>(customResetPassword, "force-reset-password", false);
			// The success toast is raised only when the server answers true; a false result is
			// returned without one.
			if (retVal)
			{
				ToastService.ShowSuccess(SystemMessages.Message3124, "", null);
			}
			return retVal;
		}
	}
}
