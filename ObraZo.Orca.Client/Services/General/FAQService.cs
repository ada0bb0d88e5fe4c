/*
 * Wraps the FAQ API under the segment "faqs", with each method forwarding straight to an inherited
 * BaseService helper and FAQViewModel as the body or result type. No sub-path or query is added,
 * and the class holds nothing beyond what its constructor passes to the base.
 */
using ObraZo.Orca.Client.Infrastructure;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.ViewModels.General.FAQ;
using Microsoft.AspNetCore.Components;

using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.ViewModels.General.FileManager;

namespace ObraZo.Orca.Client.Services.General
{
    public class FAQService : BaseService
    {
        public FAQService(
       HttpClient client,
       NavigationManager navigationManager,
       WebAppSetting webAppSetting,
        IToastService ToastService)
       : base(
           client,
           navigationManager,
           webAppSetting,
           ToastService)
        {
        }

        protected override string GetApiUrl()
        {
            return "faqs";
        }
        public async Task<FAQViewModel> InsertAsync(FAQViewModel viewModel)
        {
            return await PostAsync<FAQViewModel, FAQViewModel>(viewModel);
        }

        public async Task<FAQViewModel> EditAsync(FAQViewModel viewModel)
        {
            return await PutAsync<FAQViewModel, FAQViewModel>(viewModel);
        }
        public async Task<bool> DeleteAsync(Guid Id)
        {
            return await DeleteByIdAsync(Id);
        }
        /// <summary>
        /// Takes no paging arguments, so the full list comes back from a single call.
        /// </summary>
        public async Task<IList<FAQViewModel>> GetAsync()
        {
            return await GetAsync<IList<FAQViewModel>>();
        }
        public async Task<FAQViewModel> GetByIdAsync(Guid Id)
        {
            return await GetByIdAsync<FAQViewModel>(Id);
        }
        /// <summary>
        /// Passes the caller's pagination object unchanged, including a null one, with no copy of
        /// its paging fields as ContentService makes.
        /// </summary>
        public async Task<PaginatedResponse<IList<FAQViewModel>>> GetPaginatedAsync(Pagination pagination)
        {

            return await GetAsync<IList<FAQViewModel>>(pagination);
        }
      
        
    }
}
