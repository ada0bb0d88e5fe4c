/*
 * Client calls for quotas: basic insert, edit, delete, read and paging, then queries and actions
 * that place ids and status values into a relative path or a query filter string before calling a
 * BaseService helper. Status arguments default to QuotaStatusEnum.NotDefine and are written by
 * member name, not number. Reject and Confirm return nothing to the caller.
 */
using ObraZo.Orca.Client.Infrastructure;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.Helpers.Enum.Custom;
using ObraZo.Orca.ViewModels.Custom.Quota;
using Microsoft.AspNetCore.Components;

namespace ObraZo.Orca.Client.Services.Custom
{
    public class QuotaService : BaseService
    {
        public QuotaService(HttpClient http,
            NavigationManager navigationManager,
            WebAppSetting webAppSetting,
            IToastService ToastService) : base(http, navigationManager, webAppSetting, ToastService) { }

        protected override string GetApiUrl()
        {
            return "quotas";
        }
        public async Task<QuotaViewModel> InsertAsync(QuotaViewModel viewModel)
        {
            return await this.PostAsync<QuotaViewModel, QuotaViewModel>(viewModel, isAuthorize: true);
        }
        public async Task<QuotaViewModel> EditAsync(QuotaViewModel viewModel)
        {
            return await this.PutAsync<QuotaViewModel, QuotaViewModel>(viewModel, isAuthorize: true);
        }
        public async Task<bool> DeleteAsync(Guid Id)
        {
            return await DeleteByIdAsync(Id, isAuthorize: true);
        }

        public async Task<QuotaViewModel> GetByIdAsync(Guid Id)
        {
            return await base.GetByIdAsync<QuotaViewModel>(Id);
        }

        public async Task<PaginatedResponse<IList<QuotaViewModel>>> GetPaginatedAsync(Pagination pagination)
        {
            return await GetAsync<IList<QuotaViewModel>>(pagination);
        }
        public async Task<PaginatedResponse<IList<QuotaRichViewModel>>> GetMyQuotasAsync(Pagination pagination, QuotaStatusEnum status = QuotaStatusEnum.NotDefine)
        {
            // The status enum is interpolated by its member name, so the default produces the path
            // NotDefine/my-quotas.
            var url = $"{status}/my-quotas";
            return await GetAsync<IList<QuotaRichViewModel>>(pagination, url);
        }

        public async Task<List<QuotaViewModel>> GetUniversityQuotas(Guid filedOfStudyId, Guid officeId, QuotaStatusEnum status = QuotaStatusEnum.NotDefine)
        {
            var url = "university";
            // All three values go into the filter. Guids use their standard hyphenated form, and
            // with the default status the string ends in status=NotDefine.
            var filter = $"fieldOfStudyId={filedOfStudyId}&officeId={officeId}&status={status}";
            return await GetAsync<List<QuotaViewModel>>(url, filter);
        }
        public async Task<List<QuotaViewModel>> GetMyQuotasWithCapacity()
        {
            var url = "has-capacity-quota";
            return await GetAsync<List<QuotaViewModel>>(url);
        }

        public async Task<int> GetRemainingNumberQuotaAsync(Guid quotaId)
        {
            var url = $"{quotaId}/quota-remaining-intern";
            // The reply for {quotaId}/quota-remaining-intern is read as a plain int.
            return await base.GetAsync<int>(url);
        }

        public async Task Reject(Guid quotaId)
        {
            var url = $"{quotaId}/reject";
            await base.PostActionAsync(url);
        }


        public async Task Confirm(Guid quotaId, int confirmedCount, int reservedCount)
        {
            var url = $"{quotaId}/confirm";
            // Both counts travel in the filter rather than in a body. For example, 5 and 2 give
            // confirmedCount=5&reservedCount=2 on the {quotaId}/confirm path.
            var filter = $"confirmedCount={confirmedCount}&reservedCount={reservedCount}";
            await base.PostActionAsync(url, filter);
        }
    }
}
