/*
 * Admin page that shows video gallery entries one page at a time and lets a user view, insert,
 * edit and delete them through a form component and a confirmation dialog. GetData fetches the
 * current page from the service using the shared pagination object, stores the rows and total page
 * count, and re-renders. Insert and edit switch the form with FullForm.ChangeMode, and Submit
 * calls InsertAsync or EditAsync depending on formMode. Deletion takes two steps: DeleteItem
 * stores the id and opens the dialog, and DeleteItemConfirmed deletes it.
 */
using ObraZo.Orca.Client.Component.Core.NoData;
using ObraZo.Orca.Client.Component.Core.PageHeader;
using ObraZo.Orca.Client.Component.Core.Waiting;
using ObraZo.Orca.Client.Component.General.VideoGallery;
using ObraZo.Orca.Client.Infrastructure.PageBase;
using ObraZo.Orca.Client.Layout;
using ObraZo.Orca.Client.Services.General;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.Helpers.Infrastructure.Attributes;
using ObraZo.Orca.UI.Common.EnumDefintion;
using ObraZo.Orca.UI.Components.Button;
using ObraZo.Orca.UI.Components.Dialog;
using ObraZo.Orca.UI.Components.Pagination;
using ObraZo.Orca.UI.Components.Table;
using ObraZo.Orca.UI.Components.Viewer;
using ObraZo.Orca.ViewModels.General.VideoGallery;
using Microsoft.AspNetCore.Components;

namespace ObraZo.Orca.Client.Pages.Admin.General.VideoGallery
{
    [Route("/admin/video-gallery")]
    [Roles(true, "VideoGelleryRole")]
    [Layout(typeof(AdminLayout))]
    public partial class Index : AdminPage
    {
        #region injection      
        [Inject] 
        VideoGalleryService VideoGalleryService { get; set; }
        #endregion

        #region properties
        public IList<VideoGalleryViewModel> DataItems { get; set; }

        public VideoGalleryViewModel SelectedDataItem { get; set; }
        #endregion

        #region field
        int videoGalleryTotalPages;
        FormEditorModeEnum formMode;
        VideoGalleryForm1 FullForm;
        AvConfirmationDialog DeleteConfirmation;
        Guid selectedIdToDelete;
        #endregion

        #region methods

        #region internal

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            // GetData reads pagination, so page 1 and a size of 10 must be set before the first
            // fetch.
            pagination.PageNo = 1;
            pagination.PageSize = 10;
            await GetData();
        }

        protected void FormDataItemChanged(VideoGalleryViewModel e)
        {
            // A null item means the form has nothing selected, so the row selection is cleared to
            // -1 as well.
            if (e == null)
            {
                selectedIndex = -1;
            }
            SelectedDataItem = e;
        }


        protected async Task ShowItem(Guid Id)
        {
            SelectedDataItem = await VideoGalleryService.GetByIdAsync(Id);
        }

        protected async Task NewItem()
        {
            await FullForm.ChangeMode(FormEditorModeEnum.Insert);
            selectedIndex = -1;
        }

        protected async Task EditItem(Guid Id)
        {
            SelectedDataItem = await VideoGalleryService.GetByIdAsync(Id);
            // Re-renders so the form receives the newly loaded item before it is switched to edit
            // mode.
            StateHasChanged();
            await FullForm.ChangeMode(FormEditorModeEnum.Edit);
        }

        protected async Task DeleteItem(Guid Id)
        {
            // The id is kept in a field because DeleteItemConfirmed takes no argument and deletes
            // whatever id is stored here.
            selectedIdToDelete = Id;
            await DeleteConfirmation.Show();
        }

        protected async Task DeleteItemConfirmed()
        {

            if (await VideoGalleryService.DeleteAsync(selectedIdToDelete))
            {
                await GetData();
                // Example: page 3 held one row, and after that row is deleted page 3 is empty, so
                // the page moves back to 2 and is fetched again. If DataItems is null, the
                // comparison is false and the page stays.
                if (DataItems?.Count == 0 && pagination.PageNo > 1)
                {
                    pagination.PageNo--;
                    await GetData();
                }
                SelectedDataItem = null;
                selectedIndex = -1;
            }
            // The dialog closes whether or not the delete succeeded.
            DeleteConfirmation.Hide();
        }

        protected void CancelDelete()
        {
            selectedIndex = -1;
            DeleteConfirmation.Hide();
        }

        protected async Task VideoGalleryListPageChanged(int newPageIndex)
        {
            pagination.PageNo = newPageIndex;
            await GetData();
        }

        protected async Task Submit(VideoGalleryViewModel e)
        {
            // Any mode other than Insert is saved through EditAsync. A null result leaves the form
            // in its current mode and does not reload the list.
            if (formMode == FormEditorModeEnum.Insert)
            {
                VideoGalleryViewModel result = await VideoGalleryService.InsertAsync(e);
                if (result != null)
                {
                    SelectedDataItem = result;
                    await FullForm.ChangeMode(FormEditorModeEnum.View);
                    await GetData();
                }
            }
            else
            {
                VideoGalleryViewModel result = await VideoGalleryService.EditAsync(e);
                if (result != null)
                {
                    SelectedDataItem = result;
                    await FullForm.ChangeMode(FormEditorModeEnum.View);
                    await GetData();
                }
            }

        }


        #endregion

        #region private
        private async Task GetData()
        {
            PaginatedResponse<IList<VideoGalleryViewModel>> response = new PaginatedResponse<IList<VideoGalleryViewModel>>();
            
            response = await VideoGalleryService.GetPaginatedAsync(pagination);
            // On a null response the previous rows and page count stay, but the page still
            // re-renders.
            if (response != null)
            {
                DataItems = response.Data;
                videoGalleryTotalPages = response.TotalPages;
            }

            StateHasChanged();


        }

        /// <summary>
        /// Page numbers start at 1 and are shared by every fetch and page handler.
        /// </summary>
        Pagination pagination = new Pagination();
        int selectedIndex = -1;
        #endregion

        #endregion
    }
}
