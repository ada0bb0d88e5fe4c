/*
 * Runs the admin page for slide shows: it lists them one page at a time, opens an item for viewing
 * or editing, inserts new ones and deletes them after a confirmation dialog. Data moves between
 * the page and SlideShowService, and every change that succeeds ends by calling GetData to reload
 * the current page. The pagination object is shared state that paging and deletion both change
 * before reloading. A delete needs two calls in order: DeleteItem saves the id and shows the
 * dialog, then DeleteItemConfirmed removes that id.
 */
using ObraZo.Orca.Client.Component.Core.NoData;
using ObraZo.Orca.Client.Component.Core.Waiting;
using ObraZo.Orca.Client.Component.General.SlideShow;
using ObraZo.Orca.Client.Infrastructure.PageBase;
using ObraZo.Orca.Client.Layout;
using ObraZo.Orca.Client.Services.General;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.Helpers.Infrastructure.Attributes;
using ObraZo.Orca.ViewModels.General.SlideShow;
using Microsoft.AspNetCore.Components;
using ObraZo.Orca.UI.Common.EnumDefintion;
using ObraZo.Orca.UI.Components.Dialog;
using ObraZo.Orca.Translation;
using ObraZo.Orca.Assistant;

namespace ObraZo.Orca.Client.Pages.Admin.General.SlideShow
{
    [Route("/admin/slide-show")]
    [Roles(true, "SlideShowRole")]
    [Layout(typeof(AdminLayout))]
    public partial class Index : AdminPage
    {
        #region Dependency Injection
        [Inject] SlideShowService SlideShowService { get; set; }
        #endregion


        #region Properties and Fields
        SlideShowForm1 FullForm;
        AvConfirmationDialog DeleteConfirmation;
        /// <summary>
        /// Keeps the id from DeleteItem until the dialog's confirmation calls DeleteItemConfirmed.
        /// </summary>
        Guid selectedIdToDelete;

        List<SlideShowViewModel> DataItems { get; set; }
        SlideShowViewModel SelectedDataItem { get; set; }
        int slideShowTotalPages;
        Pagination pagination = new Pagination();
        int selectedIndex = -1;
        FormEditorModeEnum formMode;

        #endregion
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            // The list starts on page 1 with 10 rows per page, and later reloads reuse these
            // values.
            pagination.PageNo = 1;
            pagination.PageSize = 10;

            await GetData();
        }


        protected void FormDataItemChanged(SlideShowViewModel e)
        {
            // A null item from the form clears the list selection by resetting selectedIndex to
            // -1.
            if (e == null)
                selectedIndex = -1;
            SelectedDataItem = e;
        }
        protected async Task ShowItem(Guid Id)
        {
            SelectedDataItem = await SlideShowService.GetByIdAsync(Id);
        }
        protected async Task NewItem()
        {
            await FullForm.ChangeMode(FormEditorModeEnum.Insert);
            selectedIndex = -1;
        }
        protected async Task EditItem(Guid Id)
        {
            SelectedDataItem = await SlideShowService.GetByIdAsync(Id);
            // Re-renders so the form holds the fetched item before it is switched into edit mode.
            StateHasChanged();
            await FullForm.ChangeMode(FormEditorModeEnum.Edit);
        }
        protected async Task DeleteItem(Guid Id)
        {
            selectedIdToDelete = Id;
            // Nothing is deleted here; the delete happens only when the dialog confirms.
            await DeleteConfirmation.Show();
        }
        protected async Task DeleteItemConfirmed()
        {
            if (await SlideShowService.DeleteAsync(selectedIdToDelete))
            {
                await GetData();
                // If the deleted item was the only one on its page, for example the last item on
                // page 3, that page comes back empty, so the list steps back to page 2 and
                // reloads. If DataItems is null the check fails and the list stays on the current
                // page.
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
        protected async Task SlideShowListPageChanged(int newPageIndex)
        {
            pagination.PageNo = newPageIndex;
            await GetData();
        }
        protected async Task Submit(SlideShowViewModel e)
        {
            if (CompareDateTime(e))
            {
                // Inserts when formMode is Insert and edits in every other mode; if the service
                // returns null, the form stays as it is.
                if (formMode == FormEditorModeEnum.Insert)
                {
                    SlideShowViewModel result = await SlideShowService.InsertAsync(e);
                    if (result != null)
                    {
                        SelectedDataItem = result;
                        await FullForm.ChangeMode(FormEditorModeEnum.None);
                        await GetData();
                    }
                }
                else
                {

                    SlideShowViewModel result = await SlideShowService.EditAsync(e);
                    if (result != null)
                    {
                        SelectedDataItem = result;
                        await FullForm.ChangeMode(FormEditorModeEnum.None);
                        await GetData();
                    }
                }
            }
            else
            {
                ToastService.ShowError(SystemMessages.Message2009);
            }
        }
        private async Task GetData()
        {
            PaginatedResponse<IList<SlideShowViewModel>> response = new PaginatedResponse<IList<SlideShowViewModel>>();
            response = await SlideShowService.GetPaginatedAsync(pagination);
            // On a null response the previous items and page count stay in place.
            if (response != null)
            {
                DataItems = (List<SlideShowViewModel>)response.Data;
                slideShowTotalPages = response.TotalPages;
            }
            StateHasChanged();
        }
        private bool CompareDateTime(SlideShowViewModel e)
        {
            DateTime StartDate = ShamsiDate.ConvertToGregorianDate(e.StartDatePersian);
            DateTime EndDate = ShamsiDate.ConvertToGregorianDate(e.EndDatePersian);
            // Only a start date strictly before the end date passes, so a start and end on the
            // same day returns 0 and shows the error toast.
            int result = DateTime.Compare(StartDate, EndDate);
            return result < 0;
        }


    }
}
