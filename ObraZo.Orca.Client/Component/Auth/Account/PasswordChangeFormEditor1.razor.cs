/*
 * Code-behind for a password-change form bound to a ChangePasswordDTO. When AccountService returns
 * a token, ChangePassword clears the fields, shows a success toast and logs in with that token.
 * When the token is null, no toast is shown and the entered values stay in place.
 */
using ObraZo.Orca.Client.Services.Auth;
using ObraZo.Orca.Client.Infrastructure.Auth;
using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.Translation;
using Microsoft.AspNetCore.Components;
using System.Threading.Tasks;

namespace ObraZo.Orca.Client.Component.Auth.Account
{
	public partial class PasswordChangeFormEditor1
	{
		#region Properties
		[Inject]
		private AccountService AccountService { get; set; }

		[Inject]
		private ILoginService LoginService { get; set; }

		[Inject]
		private IToastService toastService { get; set; }

		private ChangePasswordDTO ChangePasswordDTO { get; set; } = new ChangePasswordDTO();
		#endregion

		#region Events
		/// <summary>
		/// change password.
		/// </summary>
		/// <returns></returns>
		private async Task ChangePassword()
		{
			UserToken userToken = await AccountService.ChangePasswordAsync(ChangePasswordDTO);
			if (userToken != null)
			{
				EmptyFields();
				toastService.ShowSuccess(SystemMessages.Message3005, SystemMessages.Message3005Title);
				await LoginService.Login(userToken);
			}

		}

		private void EmptyFields()
		{
			// Replacing the instance gives the bound inputs a fresh, empty DTO instead of clearing
			// each property.
			ChangePasswordDTO = new ChangePasswordDTO();
		}
		#endregion
	}
}
