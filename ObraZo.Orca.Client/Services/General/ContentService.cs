/*
 * Wraps the content API, with each public method forwarding to an inherited BaseService helper and
 * ContentViewModel as the body or result type. List queries put the content part type into the
 * path as its byte value and add any filter as a query string. Two queries for the same part type
 * therefore share a path and differ only in query text. The class keeps no state of its own; its
 * constructor hands everything to the base.
 */
using ObraZo.Orca.Client.Infrastructure;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.Helpers.Enum.General;
using ObraZo.Orca.ViewModels.General.Content;
using Microsoft.AspNetCore.Components;

namespace ObraZo.Orca.Client.Services.General
{
    public class ContentService :  BaseService
    {
        public ContentService(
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

        /// <summary>
        /// Supplies the fixed segment "contents" through the base hook; the methods below pass only
        /// sub-paths such as IndexId/42 and query strings.
        /// </summary>
        protected override string GetApiUrl()
        {
            return "contents";
        }

        public async Task<ContentViewModel> GetByIdAsync(Guid Id)

        {
            return await GetByIdAsync<ContentViewModel>(Id);
        }
        public async Task<ContentViewModel> GetByIndexIdAsync(long IndexId)
        {
            return await GetAsync<ContentViewModel>($"IndexId/{IndexId}");
        }

        public async Task<ContentViewModel> InsertAsync(ContentViewModel viewModel)
        {
            return await PostAsync<ContentViewModel, ContentViewModel>(viewModel);
        }

        public async Task<ContentViewModel> EditAsync(ContentViewModel viewModel)
        {
            return await PutAsync<ContentViewModel, ContentViewModel>(viewModel);
        }
        public async Task<bool> DeleteAsync(Guid Id)
        {


            return await DeleteByIdAsync(Id);
        }
        public async Task<IList<ContentViewModel>> GetAsync(ContentPartTypeEnum partType, bool retriveAttachment = true)
        {
            // A part type whose value is 3 gives the sub-path 3. Attachments are asked for by
            // default: true sends an empty query, and only false adds retriveAttachment=false.
            return await GetAsync<IList<ContentViewModel>>($"{(byte)partType}", retriveAttachment ? "": "retriveAttachment=false");
        }
        public async Task<PaginatedResponse<IList<ContentViewModel>>> GetPaginatedAsync(Pagination pagination, ContentPartTypeEnum partType )
        {
            // Copies only the two paging fields into a fresh object so no other state on the
            // caller's instance is sent; a null pagination becomes a default one.
            var pureData = pagination == null ? new Pagination() : new Pagination() { PageNo = pagination.PageNo, PageSize = pagination.PageSize };
            return await GetAsync<IList<ContentViewModel>>(pureData, $"{(byte)partType}","");
        }

        public async Task<PaginatedResponse<IList<ContentViewModel>>> GetPaginatedAsync(Pagination pagination, ContentPartTypeEnum partType,Guid categoryId )
        {
            var pureData = pagination == null ? new Pagination() : new Pagination() { PageNo = pagination.PageNo, PageSize = pagination.PageSize };
            return await GetAsync<IList<ContentViewModel>>(pureData, $"{(byte)partType}" , $"CategoryId={categoryId}");
        }
        public async Task<IList<ContentViewModel>> GetContentsByCategoryIdAsync(ContentPartTypeEnum partType,Guid categoryId )
        {
            // Asks for one page of int.MaxValue records so the whole category comes back
            // in a single call.
            var pureData = new Pagination() { PageNo = 1, PageSize = Int32.MaxValue };
            var response = await GetAsync<IList<ContentViewModel>>(pureData, $"{(byte)partType}" ,$"CategoryId={categoryId}");
            // A null response from the helper yields null rather than an empty list, so callers
            // must check for null.
            return response == null ? null : response.Data;
        }
        public async Task<PaginatedResponse<IList<ContentViewModel>>> GetFilterAsync(Pagination pagination, ContentPartTypeEnum partType, FilterDto args)
        {
            // Sends the caller's pagination as is, without the copy the other paged methods make.
            // args must not be null, since its fields are read directly, and a null Expression
            // still appears as Expression= with nothing after it.
            return await GetAsync<IList<ContentViewModel>>(pagination,$"{(byte)partType}" ,$"CategoryId={args.CategoryId}&Expression={args.Expression}&Filter={args.Filter}");
        }
        
    }
}
