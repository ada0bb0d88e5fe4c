/*
 * Contract for client session handling: login with a UserToken, logout, and two ways to renew the
 * token, one forced and one tried.
 */
using ObraZo.Orca.Helpers.DTO;
using Microsoft.AspNetCore.Components.Authorization;
using System.Security.Claims;
using System.Threading.Tasks;

namespace ObraZo.Orca.Client.Infrastructure.Auth
{
	public interface ILoginService
	{
		Task ForceRenewToken();
		Task Login(UserToken userToken);
		Task Logout();
		Task TryRenewToken();
	}
}
