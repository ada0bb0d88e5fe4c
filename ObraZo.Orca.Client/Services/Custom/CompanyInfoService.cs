/*
 * Gives the client access to the "companyinfos" API resource through inherited BaseService helpers
 * only: fetching by id, fetching a record without passing any id, listing customer companies
 * filtered by an expression, and toggling activation.
 */
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.ViewModels.Custom.CompanyInfo;
using Microsoft.AspNetCore.Components;

namespace ObraZo.Orca.Client.Services.Custom
{
    #region CompanyInfoService

    public class CompanyInfoService : Infrastructure.BaseService
    {
        #region Constructor

        public CompanyInfoService(HttpClient client, NavigationManager navigationManager, Infrastructure.Setting.WebAppSetting webAppSetting, Infrastructure.Toast.IToastService ToastService) : base(client, navigationManager, webAppSetting, ToastService)
        {
        }

        #endregion

        protected override string GetApiUrl() => "companyinfos";

        public async Task<CompanyInfoViewModel> GetByIdAsync(Guid Id)
        => await GetByIdAsync<CompanyInfoViewModel>(Id, "");


        public async Task<CompanyInfoViewModel> GetByUserIdAsync()
            => await GetAsync<CompanyInfoViewModel>("", "");

        public async Task<IList<CompanyInfoViewModel>?> GetByCustomerType(string expression = "")
        {
            // The caller's filter follows "expression=" and goes alongside the "customers"
            // segment, so a filter F produces the pair ("customers", "expression=F").
            var extra = "expression=" + expression;
            var url = $"customers";
            return await GetAsync<IList<CompanyInfoViewModel>>(url, extra);
        }


        public async Task<bool> ChangeActivation(Guid companyInfoId)
        {
            // Only the Status of the action result is returned, and any other data in the result
            // is dropped.
            return (await PostActionAsync($"{companyInfoId}/change-activation", "", false, false)).Status;
        }
    }
    #endregion
}
