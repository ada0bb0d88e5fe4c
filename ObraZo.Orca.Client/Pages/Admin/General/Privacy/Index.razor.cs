/*
 * Admin page that lists Privacy content entries one page at a time and lets the user view, insert,
 * edit and delete them. Every reload goes through GetDataList, which asks ContentService for the
 * page described by the shared pagination object and PartType, then rerenders. Editing is
 * delegated to the FullForm component: handlers switch its mode, and Submit inserts or edits
 * depending on formMode before returning the form to None and reloading. Deletion takes two steps,
 * with DeleteItem storing the id and opening the dialog and DeleteItemConfirmed carrying it out.
 */
using ObraZo.Orca.Client.Component.Core.NoData;
using ObraZo.Orca.Client.Component.Core.PageHeader;
using ObraZo.Orca.Client.Component.General.Content;
using ObraZo.Orca.Client.Infrastructure.PageBase;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Layout;
using ObraZo.Orca.Client.Services.General;
using ObraZo.Orca.UI.Common.EnumDefintion;
using ObraZo.Orca.UI.Components.Button;
using ObraZo.Orca.UI.Components.Dialog;
using ObraZo.Orca.UI.Components.Pagination;
using ObraZo.Orca.UI.Components.Table;
using ObraZo.Orca.ViewModels.General.Content;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.Helpers.Enum.General;
using ObraZo.Orca.UI.Components.Viewer;
using Microsoft.AspNetCore.Components;
using ObraZo.Orca.Client.Component.Core.Waiting;
using ObraZo.Orca.Helpers.Infrastructure.Attributes;
using ObraZo.Orca.Translation;

namespace ObraZo.Orca.Client.Pages.Admin.General.Privacy
{
    [Route("/admin/Privacy")]
    [Roles(true, "ArticleRole")]
    [Layout(typeof(AdminLayout))]
    public partial class Index : AdminPage
    {
        [Inject] private ContentService ContentService { get; set; }
        [Inject] private WebAppSetting WebAppSetting { get; set; }
        private IList<ContentViewModel> DataItems { get; set; }
        private ContentViewModel? selectedDataItem { get; set; }
        /// <summary>
        /// Minus one means no row is selected; it is reset whenever the selection is cleared.
        /// </summary>
        private int selectedIndex = -1;
        private ObraZo.Orca.Helpers.DTO.Pagination pagination = new ObraZo.Orca.Helpers.DTO.Pagination();
        

        /// <summary>
        /// Keeps the total page count from the last non-null fetch.
        /// </summary>
        private int contentTotalPages = 0;

        private ContentPartTypeEnum PartType = ContentPartTypeEnum.Privacy;
        private FormEditorModeEnum formMode = FormEditorModeEnum.None;

        private ContentForm1 FullForm;
        private AvConfirmationDialog DeleteConfirmation;
        /// <summary>
        /// Carries the id from DeleteItem to DeleteItemConfirmed while the dialog is open.
        /// </summary>
        private Guid selectedIdToDelete;

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            // Page number and page size must be set before the first fetch, which reads them from
            // pagination.
            pagination.PageNo = 1;
            pagination.PageSize = WebAppSetting.GeneralSettings.DefaultPageSize;
            await GetDataList();
        }

        #region Handlers
        protected void FormDataItemChanged(ContentViewModel? e)
        {
            // A null item also clears the selected index, so no stale row stays marked.
            if (e == null)
            {
                selectedIndex = -1;
            }

            selectedDataItem = e;
        }

        protected async Task ShowItem(Guid Id)
        {
            selectedDataItem = await ContentService.GetByIdAsync(Id);
        }

        protected async Task NewItem()
        {
            await FullForm.ChangeMode(FormEditorModeEnum.Insert);
            selectedIndex = -1;
        }

        protected async Task EditItem(Guid Id)
        {
            selectedDataItem = await ContentService.GetByIdAsync(Id);
            // Rerenders with the fetched item before the form is switched to edit mode.
            StateHasChanged();
            await FullForm.ChangeMode(FormEditorModeEnum.Edit);
        }

        protected async Task DeleteItem(Guid Id)
        {
            selectedIdToDelete = Id;
            await DeleteConfirmation.Show();
        }

        protected async Task DeleteItemConfirmed()
        {
            if (await ContentService.DeleteAsync(selectedIdToDelete))
            {
                await GetDataList();
                // If the delete emptied the current page, step back one page and reload; deleting
                // the only item on page 3 reloads page 2. A null list gives no step back.
                if (DataItems?.Count == 0 && pagination.PageNo > 1)
                {
                    pagination.PageNo--;
                    await GetDataList();
                }
                selectedDataItem = null;
                selectedIndex = -1;
            }

            // The dialog closes whether or not the delete succeeded.
            DeleteConfirmation.Hide();
        }

        protected async Task ContentListPageChanged(int newPageIndex)
        {
            pagination.PageNo = newPageIndex;
            await GetDataList();
        }

        protected async Task Submit(ContentViewModel e)
        {
            if (formMode == FormEditorModeEnum.Insert)
            {
                var result = await ContentService.InsertAsync(e);
                // A null result leaves the form in its current mode and the list unchanged.
                if (result != null)
                {
                    selectedDataItem = result;
                    await FullForm.ChangeMode(FormEditorModeEnum.None);
                    await GetDataList();
                }
            }
            else
            {
                var result = await ContentService.EditAsync(e);
                if (result != null)
                {
                    selectedDataItem = result;
                    await FullForm.ChangeMode(FormEditorModeEnum.None);
                    await GetDataList();
                }
            }
        }
        #endregion
        #region Helpers
        private async Task GetDataList()
        {
            // This instance is replaced at once by the service result.
            var paginatedList = new ObraZo.Orca.Helpers.DTO.PaginatedResponse<IList<ContentViewModel>>();
            paginatedList = await ContentService.GetPaginatedAsync(pagination, PartType);
            // On a null response the previous items and page count are kept, but the page still
            // rerenders.
            if (paginatedList != null)
            {
                DataItems = paginatedList.Data;
                contentTotalPages = paginatedList.TotalPages;
            }

            StateHasChanged();
        }

        #endregion
    }
}
