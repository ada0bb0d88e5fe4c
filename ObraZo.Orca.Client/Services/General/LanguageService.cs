/*
 * Wraps the language records on the client side with get by id, get all, insert, edit and delete.
 * Each method forwards to the matching inherited BaseService helper and returns its result
 * unchanged. All writes pass true as the final flag, as the comment and guest message services do.
 */
using ObraZo.Orca.Client.Infrastructure;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.ViewModels.General.Language;
using Microsoft.AspNetCore.Components;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ObraZo.Orca.Client.Services.General
{
    public class LanguageService : BaseService
    {
        public LanguageService(System.Net.Http.HttpClient client, NavigationManager navigationManager, WebAppSetting webAppSetting, IToastService ToastService)
                : base(client, navigationManager, webAppSetting, ToastService)
        {
        }

        protected override string GetApiUrl()
        {
            return "languages";
        }

        public async Task<LanguageViewModel> GetByIdAsync(Guid Id)
        {
            return await base.GetByIdAsync<LanguageViewModel>(Id);
        }
        public async Task<IList<LanguageViewModel>> GetAsync()
        {
            // The two empty strings mean no sub-path and no query, so whatever the base listing
            // returns comes back unpaged in one list.
            return await base.GetAsync<IList<LanguageViewModel>>("", "");
        }
        public async Task<LanguageViewModel> InsertAsync(LanguageViewModel viewModel)
        {
            return await base.PostAsync<LanguageViewModel, LanguageViewModel>(viewModel, "", true);
        }
        public async Task<LanguageViewModel> EditAsync(LanguageViewModel viewModel)
        {
            return await base.PutAsync<LanguageViewModel, LanguageViewModel>(viewModel, true);
        }
        public async Task<bool> DeleteAsync(Guid Id)
        {
            return await base.DeleteByIdAsync(Id, "", true);
        }
    }
}
