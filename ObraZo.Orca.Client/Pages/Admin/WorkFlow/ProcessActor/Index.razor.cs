/*
 * Drives an admin page that lists process actors one page at a time and lets the user view,
 * insert, edit and delete them through a shared form and a confirmation dialog. Every list refresh
 * goes through GetDataList, which fetches the current page from ProcessActorService using the
 * shared pagination state and then re-renders. The form component's mode is switched with
 * ChangeMode, and Submit reads formMode to choose between insert and edit. Deleting takes two
 * steps: DeleteItem stores the id and opens the dialog, and DeleteItemConfirmed acts on that
 * stored id.
 */
using ObraZo.Orca.Translation;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.Helpers.Infrastructure.Attributes;
using ObraZo.Orca.Client.Infrastructure.PageBase;
using ObraZo.Orca.Client.Component.WorkFlow.ProcessActor;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Services.WorkFlow.ProcessActor;
using ObraZo.Orca.UI.Common.EnumDefintion;
using ObraZo.Orca.ViewModels.WorkFlow.ProcessActor;


namespace ObraZo.Orca.Client.Pages.Admin.WorkFlow.ProcessActor
{
    public partial class Index
    {
        [Inject]private ProcessActorService ProcessActorService { get; set; } = default!;
        [Inject]private WebAppSetting WebAppSetting { get; set; } = default!;
        
        //List
        private IList<ProcessActorViewModel>? DataItems;
        ProcessActorViewModel? selectedDataItem = null;
        /// <summary>
        /// A value of -1 means no row is selected.
        /// </summary>
        private int selectedIndex = -1;
        //Pagination
        private int processActorTotalPages;
        private Pagination pagination = new Pagination();
        private FormEditorModeEnum formMode;
        //Components
        private ProcessActorForm1 FullForm = default!;
        private ObraZo.Orca.UI.Components.Dialog.AvConfirmationDialog DeleteConfirmation = default!;
        //to delete
        private Guid selectedIdToDelete;
        
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            // The page size must be set before the first fetch so that the first page uses the
            // configured size.
            pagination.PageSize = WebAppSetting.GeneralSettings.DefaultPageSize;
            await GetDataList();
        }

        protected void FormDataItemChanged(ProcessActorViewModel? e)
        {
            // A null item from the form also clears the row selection.
            if (e is null) selectedIndex = -1;
            selectedDataItem = e;
        }

        protected async Task ShowItem(Guid Id)
        {
            selectedDataItem = await ProcessActorService.GetByIdAsync(Id);
        }
        protected async Task NewItem()
        {
        
            // Only the form's mode changes here; selectedDataItem keeps whatever it held before.
            await FullForm.ChangeMode(FormEditorModeEnum.Insert);
            selectedIndex = -1;
        }
        protected async Task EditItem(Guid Id)
        {
            
           selectedDataItem = await ProcessActorService.GetByIdAsync(Id);
           // Queues a render so the form can receive the loaded item before it switches to Edit
           // mode.
           StateHasChanged();
           await FullForm.ChangeMode(FormEditorModeEnum.Edit);
        }
        protected async Task DeleteItem(Guid Id)
        {
            selectedIdToDelete=Id;
            await DeleteConfirmation.Show();
        }

        protected async Task DeleteItemConfirmed()
        {
            var result = await ProcessActorService.DeleteAsync(selectedIdToDelete);
            if (result)
            {
                 await GetDataList();
                 // If the delete emptied a page after the first, step back one page and fetch
                 // again. For example, deleting the only row on page 3 leaves page 3 empty, so
                 // page 2 is loaded.
                 if (DataItems?.Count == 0 && pagination.PageNo > 1)
                 {
                     pagination.PageNo--;
                     await GetDataList();
                 }
                 selectedDataItem=null;
                 selectedIndex=-1;
            }
            // The dialog closes whether or not the delete succeeded.
            DeleteConfirmation.Hide();
        }
        
        protected void CancelDelete()
        {
            selectedIndex = -1;
            DeleteConfirmation.Hide();
        }

        protected async Task ProcessActorListPageChanged(int newPageIndex)
        {
            pagination.PageNo = newPageIndex;
            await GetDataList();
        }

        protected async Task Submit(ProcessActorViewModel e)
        {
            // formMode is kept in step by the form's OnModeChanged callback, so any mode other
            // than Insert is treated as an edit.
            if (formMode == FormEditorModeEnum.Insert)
            {
                var saved = await ProcessActorService.InsertAsync(e);
                // A null result leaves the form in its current mode and the list unchanged.
                if (saved is not null)
                {
                    selectedDataItem = saved;
                    await FullForm.ChangeMode(FormEditorModeEnum.View);
                    await GetDataList();
                }
            }
            else
            {
                var saved = await ProcessActorService.EditAsync(e);
                if (saved is not null)
                {
                    selectedDataItem = saved;
                    await FullForm.ChangeMode(FormEditorModeEnum.View);
                    await GetDataList();
                }
            }
        }

        private async Task GetDataList()
        {
            // This empty response is replaced at once by the service result.
            PaginatedResponse<IList<ProcessActorViewModel>> response = new ();
            response= await ProcessActorService.GetPaginatedAsync(pagination);
            DataItems = response.Data;
            processActorTotalPages = response.TotalPages;
        
            // Re-renders once both the page data and the total page count are updated.
            StateHasChanged();
        }

    }
}
