/*
 * Admin page that lists provinces page by page and lets the user view, add, edit and delete them.
 * On initialization it starts at page 1 with the configured default page size and loads that page
 * through ProvinceService. GetDataList is the one path that refreshes DataItems and
 * ProvinceTotalPages and re-renders. Item actions drive the embedded FullForm component by
 * switching its mode. Deletion goes through a confirmation dialog, and the target id is held in
 * selectedIdToDelete between DeleteItem and DeleteItemConfirmed.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ObraZo.Orca.Client.Component.Core.NoData;
using ObraZo.Orca.Client.Component.Core.PageHeader;
using ObraZo.Orca.Client.Component.Core.Waiting;
using ObraZo.Orca.Client.Component.Lookup.Province;
using ObraZo.Orca.Client.Infrastructure.PageBase;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Layout;
using ObraZo.Orca.Client.Services.Lookup;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.Helpers.Infrastructure.Attributes;
using ObraZo.Orca.Translation;
using ObraZo.Orca.UI.Common.EnumDefintion;
using ObraZo.Orca.UI.Components.Button;
using ObraZo.Orca.UI.Components.Dialog;
using ObraZo.Orca.UI.Components.Pagination;
using ObraZo.Orca.UI.Components.Table;
using ObraZo.Orca.ViewModels.Lookup.Province;
using Microsoft.AspNetCore.Components;

namespace ObraZo.Orca.Client.Pages.Admin.Lookup.Province
{
    [Route("/admin/location/province")]
    [Roles(false, "LocationRole")]
    [Layout(typeof(AdminLayout))]
    public partial class Index : AdminPage
    {
        #region Page Parameters
        [Inject] public ProvinceService ProvinceService { get; set; }
        [Inject] private WebAppSetting WebAppSetting { get; set; }

        #endregion

        #region Page Fields
        /// <summary>
        /// -1 means no row is selected; it is reset when the form reports a null item, when a new
        /// item starts and after a successful delete.
        /// </summary>
        private int selectedIndex = -1;
        private int ProvinceTotalPages;

        private FormEditorModeEnum formMode = FormEditorModeEnum.None;
        private Pagination pagination = new Pagination();
        private ProvinceForm1 FullForm;
        private AvConfirmationDialog DeleteConfirmation;
        private Guid selectedIdToDelete;

        #endregion

        #region Page Properties
        private IList<ProvinceViewModel> DataItems { get; set; }
        private ProvinceViewModel SelectedDataItem { get; set; }

        #endregion

        #region Page Event Handlers
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();

            // Page numbers are 1-based here, which the step back after deletion relies on.
            pagination.PageNo = 1;
            pagination.PageSize = WebAppSetting.GeneralSettings.DefaultPageSize;
            await GetDataList();
        }
        #endregion

        #region Page Methods

        protected void FormDataItemChanged(ProvinceViewModel e)
        {
            // Only a null item clears the row selection; a non-null item leaves selectedIndex as
            // it was.
            if (e == null)
            {
                selectedIndex = -1;
            }
            SelectedDataItem = e;
        }
        #endregion

        #region Item Events

        protected async Task ShowItem(Guid Id)
        {
            SelectedDataItem = await ProvinceService.GetByIdAsync(Id);
        }
        protected async Task NewItem()
        {
            // SelectedDataItem is not cleared here, so the form's Insert mode must not rely on it
            // being empty.
            await FullForm.ChangeMode(FormEditorModeEnum.Insert);
            selectedIndex = -1;
        }
        protected async Task EditItem(Guid Id)
        {
            SelectedDataItem = await ProvinceService.GetByIdAsync(Id);
            // Render first so the form receives the fetched item through its DataItem binding
            // before it switches to Edit mode.
            StateHasChanged();
            await FullForm.ChangeMode(FormEditorModeEnum.Edit);
        }
        protected async Task DeleteItem(Guid Id)
        {
            // The id is kept until the dialog calls back into DeleteItemConfirmed.
            selectedIdToDelete = Id;
            await DeleteConfirmation.Show();
        }

        protected async Task DeleteItemConfirmed()
        {
            // Only a true result reloads the list and clears the selection; otherwise the dialog
            // still closes and the current item stays.
            if ((await ProvinceService.DeleteAsync(selectedIdToDelete)) == true)
            {
                await GetDataList();
                // If the delete emptied a page after the first, step back one page and reload. For
                // example, deleting the only row on page 3 reloads page 2. A null DataItems makes
                // this test false.
                if (DataItems?.Count == 0 && pagination.PageNo > 1)
                {
                    pagination.PageNo--;
                    await GetDataList();
                }
                SelectedDataItem = null;
                selectedIndex = -1;
            }
            DeleteConfirmation.Hide();
        }
        protected async Task ProvinceListPageChanged(int newPageIndex)
        {
            pagination.PageNo = newPageIndex;
            await GetDataList();
        }

        protected void CancelDelete()
        {
            DeleteConfirmation.Hide();
        }

        protected async Task Submit(ProvinceViewModel e)
        {
            // Any other mode, including None or View, goes to EditAsync.
            if (formMode == FormEditorModeEnum.Insert)
            {
                var saved = await ProvinceService.InsertAsync(e);
                // A null result leaves the form in its current mode and the list unchanged.
                if (saved != null)
                {
                    SelectedDataItem = saved;
                    await FullForm.ChangeMode(FormEditorModeEnum.View);
                    await GetDataList();
                }
            }
            else
            {
                var saved = await ProvinceService.EditAsync(e);
                if (saved != null)
                {
                    SelectedDataItem = saved;
                    await FullForm.ChangeMode(FormEditorModeEnum.View);
                    await GetDataList();
                }
            }
        }

        #endregion

        #region Methods

        private async Task GetDataList()
        {
            // This instance is replaced at once by the service result.
            PaginatedResponse<IList<ProvinceViewModel>> dataResult = new PaginatedResponse<IList<ProvinceViewModel>>();

            dataResult = await ProvinceService.GetPaginatedAsync(pagination);
            // On a null result the previous rows and page count stay, but the page still
            // re-renders.
            if (dataResult != null)
            {
                DataItems = dataResult.Data;
                ProvinceTotalPages = dataResult.TotalPages;
            }
            StateHasChanged();
        }

        #endregion
    }
}
