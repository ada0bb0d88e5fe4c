/*
 * Admin page that lists About Us content items page by page and lets the user view, add, edit and
 * delete them. Every refresh of the list goes through GetDataList, which asks the content service
 * for the current page of the AboutUs part and then re-renders. The form component is switched
 * between insert, edit and idle modes, and Submit sends the form's item to the service. A delete
 * goes through a confirmation dialog that holds the chosen id until the user confirms or cancels.
 */
using ObraZo.Orca.Client.Component.Core.Waiting;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.Client.Services.General;
using ObraZo.Orca.ViewModels.General.Content;
using ObraZo.Orca.Helpers.Enum.General;
using ObraZo.Orca.Client.Infrastructure.PageBase;
using ObraZo.Orca.Helpers.Infrastructure.Attributes;
using ObraZo.Orca.UI.Common.EnumDefintion;
using ObraZo.Orca.Client.Infrastructure.Setting;
using Microsoft.AspNetCore.Components;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;

namespace ObraZo.Orca.Client.Pages.Admin.General.AboutUs
{
    [Route("/admin/aboutus")]
    [Roles(true, "AboutUsRole")]
    [Layout(typeof(Layout.AdminLayout))]
    public partial class Index : AdminPage
    {
        private int contentTotalPages;
        private FormEditorModeEnum formMode;
        /// <summary>
        /// Shared paging state that every list fetch reads; PageNo starts at 1 on initialization
        /// and changes on page clicks and after deletes.
        /// </summary>
        private Pagination pagination = new Pagination();
        private Component.General.Content.ContentForm3 FullForm;
        private UI.Components.Dialog.AvConfirmationDialog DeleteConfirmation;
        private ContentPartTypeEnum PartType = ContentPartTypeEnum.AboutUs;
        [Inject] private ContentService ContentService { get; set; }
        [Inject] private WebAppSetting WebAppSetting { get; set; }
        /// <summary>
        /// -1 means no row is selected. It is reset on a new item, a cancelled or successful
        /// delete, and when the form clears its item.
        /// </summary>
        private int selectedIndex = -1;
        private IList<ContentViewModel> DataItems { get; set; }
        /// <summary>
        /// Carries the id from DeleteItem to DeleteItemConfirmed while the dialog waits for the
        /// user's answer.
        /// </summary>
        private Guid selectedIdToDelete;
        private ContentViewModel selectedDataItem { get; set; }

        #region Initializing
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            pagination.PageNo = 1;
            pagination.PageSize = WebAppSetting.GeneralSettings.DefaultPageSize;
            await GetDataList();
        }
        #endregion

        /// <summary>
        /// Called when the form reports its current item; a null item also clears the row
        /// selection.
        /// </summary>
        protected void FormDataItemChanged(ContentViewModel e)
        {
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
            // Re-renders with the fetched item before the form is switched to edit mode.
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
                // If the deleted item was the last one on a page after the first, the refreshed
                // page comes back empty, so the page steps back one and fetches again. For
                // example, page 3 holds one item; after the delete, page 3 is empty and page 2 is
                // loaded instead.
                if (DataItems?.Count == 0 && pagination.PageNo > 1)
                {
                    pagination.PageNo--;
                    await GetDataList();
                }
                selectedDataItem = null;
                selectedIndex = -1;
            }
            // The dialog is hidden whether or not the delete succeeded.
            DeleteConfirmation.Hide();
        }

        protected void CancelDelete()
        {
            selectedIndex = -1;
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
                ContentViewModel result = await ContentService.InsertAsync(e);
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
                ContentViewModel result = await ContentService.EditAsync(e);
                if (result != null)
                {
                    selectedDataItem = result;
                    await FullForm.ChangeMode(FormEditorModeEnum.None);
                    await GetDataList();
                }
            }
        }

        /// <summary>
        /// Get paginated list of content items
        /// </summary>
        /// <returns>Task</returns>
        private async Task GetDataList()
        {
            PaginatedResponse<IList<ContentViewModel>> res = new PaginatedResponse<IList<ContentViewModel>>();
            res = await ContentService.GetPaginatedAsync(pagination, PartType);
            // On a null response the previous items and page count are kept, but the page still
            // re-renders.
            if (res != null)
            {
                DataItems = res.Data;
                contentTotalPages = res.TotalPages;
            }
            StateHasChanged();
        }
    }
}
