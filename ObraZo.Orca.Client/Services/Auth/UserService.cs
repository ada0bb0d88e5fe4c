/*
 * Client-side service for the users API resource. It inherits its HTTP, navigation, settings and
 * toast plumbing from BaseService and supplies "users" through the GetApiUrl override.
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
    public class UserService : BaseService
    {
        public UserService(HttpClient client, NavigationManager navigationManager, WebAppSetting webAppSetting, IToastService ToastService) : base(client, navigationManager, webAppSetting, ToastService)
        {
        }
        protected override string GetApiUrl()
        {
            return "users";
        }

        /// <summary>
        /// Always calls the inherited generic GetAsync with a new default Pagination and two empty
        /// strings, so callers of this overload cannot choose a page or pass those arguments.
        /// </summary>
        public async Task<PaginatedResponse<IList<ProfileSummeryViewModel>>> GetAsync()
        {
            return await base.GetAsync<IList<ProfileSummeryViewModel>>(new Pagination(), "", "");
        }

    }
}
