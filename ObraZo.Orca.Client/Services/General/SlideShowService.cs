/*
 * Wraps the "slideshows" API resource for the client. It inserts, edits and deletes slide shows,
 * fetches one by id, and pages through them either unfiltered or limited to one
 * SlideShowPartTypeEnum value. All of this is forwarded to the inherited BaseService helpers.
 */
using ObraZo.Orca.Client.Infrastructure;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.Helpers.Enum.General;
using ObraZo.Orca.ViewModels.General.SlideShow;
using Microsoft.AspNetCore.Components;

namespace ObraZo.Orca.Client.Services.General
{
    #region SlideShowService

    public class SlideShowService : BaseService
    {
        #region Constructor

        public SlideShowService(HttpClient client, NavigationManager navigationManager, Infrastructure.Setting.WebAppSetting webAppSetting, Infrastructure.Toast.IToastService ToastService) : base(client, navigationManager, webAppSetting, ToastService)
        {
        }

        #endregion

        protected override string GetApiUrl() => "slideshows";

        public async Task<SlideShowViewModel> InsertAsync(SlideShowViewModel viewModel)
            => await PostAsync<SlideShowViewModel, SlideShowViewModel>(viewModel, "", true);

        public async Task<SlideShowViewModel> EditAsync(SlideShowViewModel viewModel)
            => await PutAsync<SlideShowViewModel, SlideShowViewModel>(viewModel, true);

        public async Task<bool> DeleteAsync(Guid Id)
            => await DeleteByIdAsync(Id, "", true);


        public async Task<SlideShowViewModel> GetByIdAsync(Guid Id)
        {
            return await GetByIdAsync<SlideShowViewModel>(Id,"");
        }

        public async Task<PaginatedResponse<List<SlideShowViewModel>>> GetPaginatedAsync(Pagination pagination, SlideShowPartTypeEnum partType)
        {
            // The part type is sent as filter text, not as a route segment, and is cast to byte,
            // so a member with value 2 yields "PartType=2" with an empty route.
            var extra = $"PartType={(byte)partType}";
            // This overload is typed with List and not IList, so its PaginatedResponse has a
            // different element type from the unfiltered overload below.
            return await GetAsync<List<SlideShowViewModel>>(pagination, "", extra);
        }

        public async Task<PaginatedResponse<IList<SlideShowViewModel>>> GetPaginatedAsync(Pagination pagination)
            => await GetAsync<IList<SlideShowViewModel>>(pagination, "", "");


        #endregion
    }
}
