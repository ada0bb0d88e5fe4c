/*
 * Blazor component that loads the free comments for one source and part type through
 * FreeCommentService when it is first initialized, and reloads them whenever a parent calls
 * RefreshData.
 */
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Services.General;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.Helpers.Enum.General;
using ObraZo.Orca.Translation;
using ObraZo.Orca.ViewModels.General.FreeComment;
using Microsoft.AspNetCore.Components;

namespace ObraZo.Orca.Client.Component.General.FreeComment
{

    public partial class FreeCommentViewer1 : ComponentBase
    {
        [Inject] private FreeCommentService FreeCommentService { get; set; }
        [Inject] private WebAppSetting WebAppSetting { get; set; }

        /// <summary>
        /// SourceId and PartType are the filter passed to GetAsync, so they must be set before
        /// initialization; changing them later has no effect until RefreshData is called.
        /// </summary>
        [Parameter]
        public Guid SourceId { get; set; }
        [Parameter]
        public FreeCommentPartTypeEnum PartType { get; set; }

        #region Parameters for setting by parent
        [Parameter]
        public FreeCommentViewModel DataItem { get; set; }
        /// <summary>
        /// Replaced by the loaded list on every load, so any value a parent sets is overwritten.
        /// </summary>
        [Parameter]
        public List<FreeCommentViewModel> DataItems { get; set; }
        #endregion

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            await RefreshData();
        }

        /// <summary>
        ///  تازه سازی داده ها
        /// </summary>
        public async Task RefreshData()
        {
            await GetData();
        }

        /// <summary>
        /// تازه سازی اطلاعات بصورت داینامیک
        /// </summary>
        private async Task GetData()
        {
            var response = new PaginatedResponse<List<FreeCommentViewModel>>();
            response = await FreeCommentService.GetAsync(PartType, SourceId);
            // Only the Data list is kept from the paginated response.
            DataItems = response.Data;
            // Needed because RefreshData can be called by a parent outside this component's own
            // event handling, where no re-render would follow by itself.
            StateHasChanged();
        }
    }
}
