/*
 * Code-behind for a Blazor form that edits an email address. The DataItem parameter seeds the
 * bound DTO on initialization, each edit updates the DTO and the emailIsValid flag, and a
 * successful change shows a success toast, logs in with the returned token and raises ModeChanged
 * so the parent can leave edit mode. Cancel raises ModeChanged without calling the account
 * service.
 */
using ObraZo.Orca.Client.Services.Auth;
using ObraZo.Orca.Client.Infrastructure.Auth;
using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.Translation;
using Microsoft.AspNetCore.Components;
using ObraZo.Orca.Assistant;
using System.Threading.Tasks;

namespace ObraZo.Orca.Client.Component.Auth.Account
{
	public partial class EmailChangeForm1
	{
		#region Properties

		[Inject]
		private AccountService AccountService { get; set; }

		[Inject]
		private ILoginService LoginService { get; set; }

		[Inject]
		private IToastService ToastService { get; set; }

		private string PreviousEmail;

		private bool emailIsValid = true;
		private EmailDTO emailDto = new EmailDTO();

		[Parameter]
		public EventCallback ModeChanged { get; set; }

		[Parameter]
		public string DataItem { get; set; }

		#endregion

		#region Initial

		protected override void OnInitialized()
		{
			if (!string.IsNullOrEmpty(DataItem))
			{
				PreviousEmail = DataItem.Clone().ToString();
			}
			// Runs even when DataItem is null or empty, so the DTO then starts with that same
			// value.
			emailDto.EmailAddress = DataItem;
		}

		#endregion

		#region Events
		/// <summary>
		/// change email.
		/// </summary>
		/// <returns></returns>
		private async Task ChangeEmail()
		{
			UserToken newUserToken = await AccountService.ChangeEmailAsync(DataItem);
			// A null token is the only failure case handled here: it shows an error toast and
			// leaves the form open.
			if (newUserToken != null)
			{
				ToastService.ShowSuccess(SystemMessages.Message3029, SystemMessages.SuccessTitle);
				// Login is awaited before ModeChanged, so the new token is in place before the
				// parent switches modes.
				await LoginService.Login(newUserToken);
				await ModeChanged.InvokeAsync();
			}
			else
			{
				ToastService.ShowError(SystemMessages.EmailRequired, "");
			}
		}


		/// <summary>
		/// گرفتن ایمیل وارد شده
		/// </summary>
		/// <param name="e"></param>
		protected void HandleEmailChanged(string e)
		{
			emailDto.EmailAddress = e;
			// Recomputed on every change, so the flag always matches the latest input.
			emailIsValid = Validation.IsValidEmailFormat(emailDto.EmailAddress);
		}

		/// <summary>
		/// توقف عملیات و بازگشت به حالت عادی
		/// </summary>
		/// <returns></returns>
		protected async Task HandleCancel()
		{
			await ModeChanged.InvokeAsync();
		}

		#endregion
	}
}
