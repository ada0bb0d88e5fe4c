/*
 * Wraps the free-comment endpoints on the client side. Each method passes its arguments to an
 * inherited BaseService call and returns that call's result unchanged. ConfirmCommentAsync is the
 * exception: it reduces a status DTO to a bool. The list queries turn the part type and source id,
 * or the part type and confirmation status, into a string of key=value pairs joined by "&". Writes
 * use the inherited post, put and delete helpers, and an empty or named sub-path picks the
 * endpoint variant.
 */
using ObraZo.Orca.Client.Infrastructure;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.Helpers.Enum.General;
using ObraZo.Orca.ViewModels.General.FreeComment;
using Microsoft.AspNetCore.Components;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ObraZo.Orca.Client.Services.General
{
    public class FreeCommentService : BaseService
    {
        public FreeCommentService(System.Net.Http.HttpClient client, NavigationManager navigationManager, WebAppSetting webAppSetting, IToastService ToastService)
                : base(client, navigationManager, webAppSetting, ToastService)
        {
        }

        protected override string GetApiUrl()
        {
            return "freecomments";
        }

        public async Task<FreeCommentViewModel> GetByIdAsync(Guid Id)
        {
            return await base.GetByIdAsync<FreeCommentViewModel>(Id);
        }
        public async Task<PaginatedResponse<List<FreeCommentViewModel>>> GetAsync(FreeCommentPartTypeEnum partType, Guid sourceId)
        {
            // The enum is cast to byte, so its numeric value is sent rather than its name; for a
            // part type of value 2 this yields "PartType=2&SourceId=" followed by the Guid in its
            // default hyphenated form.
            string request = $"PartType={((byte)partType)}" +
                    $"&SourceId={sourceId}";

            // A default-constructed Pagination is used, so this overload always requests the page
            // its defaults describe; use GetPaginatedAsync to choose another page.
            Pagination pagination = new();

            return await GetAsync<List<FreeCommentViewModel>>(pagination, "", request);
        }
        public async Task<PaginatedResponse<List<FreeCommentViewModel>>> GetPaginatedAsync(Pagination pagination,
            FreeCommentPartTypeEnum partType, Guid sourceId)
        {
            string request = $"PartType={((byte)partType)}" +
                $"&SourceId={sourceId}";

            return await GetAsync<List<FreeCommentViewModel>>(pagination, "", request);
        }

        /// <summary>
        /// This overload filters by confirmation status instead of by source and passes
        /// "confirmation" as the first string, so it reaches a different listing than the
        /// source-based overload.
        /// </summary>
        public async Task<PaginatedResponse<List<FreeCommentViewModel>>> GetPaginatedAsync(Pagination pagination,
            FreeCommentConfirmStatus statusPartType, FreeCommentPartTypeEnum partType)
        {
            string request = $"PartType={((byte)partType)}" +
                    $"&Status={((byte)statusPartType)}";

            return await GetAsync<List<FreeCommentViewModel>>(pagination, "confirmation", request);
        }

        public async Task<FreeCommentViewModel> InsertAsync(FreeCommentViewModel viewModel)
        {
            return await base.PostAsync<FreeCommentViewModel, FreeCommentViewModel>(viewModel, "", true);
        }
        /// <summary>
        /// Identical to InsertAsync except for the "reply" sub-path.
        /// </summary>
        public async Task<FreeCommentViewModel> InsertReplyAsync(FreeCommentViewModel viewModel)
        {
            return await base.PostAsync<FreeCommentViewModel, FreeCommentViewModel>(viewModel, "reply", true);
        }
        public async Task<FreeCommentViewModel> EditAsync(FreeCommentViewModel viewModel)
        {
            return await base.PutAsync<FreeCommentViewModel, FreeCommentViewModel>(viewModel, true);
        }
        public async Task<bool> DeleteAsync(Guid Id)
        {
            return await base.DeleteByIdAsync(Id, "", true);
        }
        public async Task<bool> ConfirmCommentAsync(Confirmation confirmation)
        {
            // Stays false when the post yields null, so callers cannot tell a failed request from
            // a refused confirmation.
            bool retVal = false;

            // Unlike the other writes in this class, this call passes false as the final flag.
            ResponseStatusDto? apiResponse = await base.PostAsync<Confirmation, ResponseStatusDto>(confirmation, "confirm", false);

            if (apiResponse != null)
                retVal = apiResponse.Status;

            return retVal;
        }
    }
}
