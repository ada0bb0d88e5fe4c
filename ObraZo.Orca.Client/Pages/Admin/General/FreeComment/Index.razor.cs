/*
 * Admin page that lists free comments a page at a time, filtered by part type and confirmation
 * status, and lets an admin confirm, reply to, edit or delete them. Each change ends in
 * GetDataList, which fetches the current page from FreeCommentService using the shared pagination
 * object and both filter fields, then re-renders. selectedDataItem holds the comment being worked
 * on, and HandleConfirmation and Submit read it, so EditItem must load one first. Deleting takes
 * two steps: DeleteItem stores the id and shows the dialog, and the dialog's confirmation calls
 * DeleteItemConfirmed.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.Helpers.Enum.General;
using ObraZo.Orca.Helpers.Infrastructure.Attributes;
using ObraZo.Orca.Client.Infrastructure.PageBase;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Layout;
using ObraZo.Orca.Client.Services.General;
using ObraZo.Orca.UI.Components.Dialog;
using ObraZo.Orca.ViewModels.General.FreeComment;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using ObraZo.Orca.Client.Component.Core.PageHeader;
using ObraZo.Orca.Translation;

namespace ObraZo.Orca.Client.Pages.Admin.General.FreeComment
{
    [Route("/admin/free-comment")]
    [Roles(true, new[]
    {
        "FreeCommentRole"
    })]
    [Layout(typeof(AdminLayout))]
    public partial class Index : AdminPage
    {
        [Inject]
        private FreeCommentService FreeCommentService { get; set; }
        [Inject]
        private WebAppSetting WebAppSetting { get; set; }
        #region [- Fileds -]   
        private int totalPages;
        // A value of -1 means no row is selected; it is reset to -1 after a confirmation or a
        // delete succeeds.
        private int selectedIndex = -1;
        // Both filters start at their enum's zero value until a filter handler sets them, and
        // every fetch sends them.
        private FreeCommentConfirmStatus stausEnum;
        private FreeCommentPartTypeEnum commentEnum;
        private AvConfirmationDialog DeleteConfirmation;
        private Guid selectedIdToDelete;
        private Pagination pagination = new Pagination();
        #endregion [- Fileds -]
        #region [- Properties -]
        private IList<FreeCommentViewModel> DataItems { get; set; }
        private FreeCommentViewModel selectedDataItem { get; set; }

        #endregion [- Properties -]

        #region [- Methods -]
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            // Paging starts at page 1 with the configured default size before the first fetch.
            pagination.PageNo = 1;
            pagination.PageSize = WebAppSetting.GeneralSettings.DefaultPageSize;

            await GetDataList().ConfigureAwait(false);

        }

        protected async Task FilterPartTypeChanged(FreeCommentPartTypeEnum e)
        {
            commentEnum = e;
            selectedDataItem = null;
            // The filter handlers go back to page 1 because the old page number may be past the
            // end of the new filtered result.
            pagination.PageNo = 1;
            await GetDataList().ConfigureAwait(false);
        }

        protected async Task FilterStatusChanged(FreeCommentConfirmStatus e)
        {
            stausEnum = e;
            selectedDataItem = null;
            pagination.PageNo = 1;
            await GetDataList().ConfigureAwait(false);
        }
        protected async Task HandleConfirmation(bool isConfirmed)
        {
            var confirmation = new Confirmation();
            confirmation.IsConfirmed = isConfirmed;
            // selectedDataItem must already be loaded by EditItem; if it is null, this line
            // throws.
            confirmation.Id = selectedDataItem.Id;
            var res = await FreeCommentService.ConfirmCommentAsync(confirmation).ConfigureAwait(false);
            if (res)
            {
                ToastService.ShowSuccess(Translation.SystemMessages.Message4005, Translation.SystemMessages.Message4005Title);
                selectedDataItem = null;
                // On success the selection is cleared and the list is reloaded so the new status
                // shows.
                selectedIndex = -1;
                await GetDataList().ConfigureAwait(false);
            }
            else
            {
                ToastService.ShowError(Translation.SystemMessages.Message9001);
            }
        }



        protected async Task EditItem(Guid Id)
        {
            selectedDataItem = await FreeCommentService.GetByIdAsync(Id).ConfigureAwait(false);
            // This re-render shows the loaded comment in the editor.
            StateHasChanged();
        }
        protected async Task DeleteItemConfirmed()
        {
            if (await FreeCommentService.DeleteAsync(selectedIdToDelete).ConfigureAwait(false))
            {
                await GetDataList().ConfigureAwait(false);
                // If the delete emptied a page other than the first, the page steps back one and
                // is fetched again; for example, removing the only item on page 3 leaves PageNo at
                // 2.
                if (DataItems?.Count == 0 && pagination.PageNo > 1)
                {
                    pagination.PageNo--;
                    await GetDataList().ConfigureAwait(false);
                }
                selectedDataItem = null;
                selectedIndex = -1;
            }
            // The dialog is hidden whether the delete succeeded or not.
            DeleteConfirmation.Hide();
        }

        protected async Task DeleteItem(Guid Id)
        {
            selectedIdToDelete = Id;
            await DeleteConfirmation.Show().ConfigureAwait(false);
        }

        protected async Task FreeCommentListPageChanged(int newPageIndex)
        {
            pagination.PageNo = newPageIndex;
            await GetDataList().ConfigureAwait(false);
        }
        protected async Task Submit(FreeCommentViewModel e)
        {
            // A comment that already has replies is edited; one with null or no replies gets a
            // reply inserted. Either way, the service result replaces selectedDataItem.
            if (selectedDataItem.Replies?.Count > 0)
            {
                selectedDataItem = await FreeCommentService.EditAsync(e).ConfigureAwait(false);
                await this.GetDataList().ConfigureAwait(false);
            }
            else
            {
                selectedDataItem = await FreeCommentService.InsertReplyAsync(e).ConfigureAwait(false);
                await this.GetDataList().ConfigureAwait(false);
            }
        }
        private async Task GetDataList()
        {
            var response = new PaginatedResponse<List<FreeCommentViewModel>>();
            response = await FreeCommentService.GetPaginatedAsync(pagination, stausEnum, commentEnum).ConfigureAwait(false);
            // A null response keeps the previous DataItems and totalPages, but the page is still
            // re-rendered.
            if (response != null)
            {
                DataItems = response.Data;
                this.totalPages = response.TotalPages;
            }

            this.StateHasChanged();
        }
        #endregion [- Methods -]
    }
}
