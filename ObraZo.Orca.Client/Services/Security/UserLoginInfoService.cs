/*
 * Read-only client for login records that exposes a single call fetching the full list of
 * UserLoginInfoViewModel items through the inherited BaseService GetAsync helper, with no id
 * lookup, paging or write operations.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.ViewModels.Security.UserLoginInfo;
using Microsoft.AspNetCore.Components;

namespace ObraZo.Orca.Client.Services.Security
{
    public class UserLoginInfoService : Infrastructure.BaseService
    {
        public UserLoginInfoService(System.Net.Http.HttpClient client, NavigationManager navigationManager,
            WebAppSetting webAppSetting, IToastService ToastService)
            : base(client, navigationManager, webAppSetting, ToastService)
        {
        }
        protected override string GetApiUrl()
        {
            // Kept in this mixed case as given; unlike the other services' segments it is not all
            // lowercase.
            return "UserLoginInfo";
        }
        public async Task<IList<UserLoginInfoViewModel>> GetAsync()
        {
            return await this.GetAsync<IList<UserLoginInfoViewModel>>();
        }
    }
}
