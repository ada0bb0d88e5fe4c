/*
 * An admin page that lists workflow processes one page at a time, next to a single form for
 * viewing, inserting, editing and deleting one process. On initialization it applies the
 * configured page size and loads the first page. Page switches, successful saves and confirmed
 * deletes reload the current page through GetDataList. The form reports its mode through
 * OnModeChanged into formMode, and Submit reads that to choose between insert and edit. Deletion
 * has two steps: the requested id is stored first, and the confirmation dialog's confirm handler
 * deletes it. The render tree is built by hand, and component references are captured into
 * FullForm and DeleteConfirmation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using ObraZo.Orca.Client.Component.Core.List;
using ObraZo.Orca.Client.Component.Core.NoData;
using ObraZo.Orca.Client.Component.Core.PageHeader;
using ObraZo.Orca.Client.Component.Core.Waiting;
using ObraZo.Orca.Client.Component.WorkFlow.Process;
using ObraZo.Orca.Client.Infrastructure.PageBase;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Layout;
using ObraZo.Orca.Client.Services.WorkFlow.Process;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.Helpers.Infrastructure.Attributes;
using ObraZo.Orca.Translation;
using ObraZo.Orca.UI.Common.EnumDefintion;
using ObraZo.Orca.UI.Components.Button;
using ObraZo.Orca.UI.Components.Dialog;
using ObraZo.Orca.UI.Components.Pagination;
using ObraZo.Orca.ViewModels.WorkFlow.Process;

namespace ObraZo.Orca.Client.Pages.Admin.WorkFlow.Process
{
    [Route("/admin/workflow/process")]
    [Roles]
    [Layout(typeof(AdminLayout))]
    public class Index : AdminPage
    {
        [Inject] private  ProcessService ProcessService { get; set; }
        [Inject]  private WebAppSetting WebAppSetting { get; set; }
        /// <summary>
        /// -1 means no list row is highlighted. The value is passed to the list as SelectedIndex
        /// and updated through its SelectedIndexChanged callback.
        /// </summary>
        private int selectedIndex = -1;
        private Pagination pagination = new();
        /// <summary>
        /// While this is null, the render shows the waiting component instead of the list.
        /// </summary>
        private IList<ProcessViewModel> DataItems;
        private ProcessViewModel? selectedDataItem;
        private int processTotalPages;
        /// <summary>
        /// Holds the last mode reported by the form. Until the form reports one, it keeps the
        /// enum's default value.
        /// </summary>
        private FormEditorModeEnum formMode;


        /// <summary>
        /// Assigned by the component reference capture during rendering, so it is null until the
        /// form has rendered once.
        /// </summary>
        private ProcessForm1 FullForm;
        private AvConfirmationDialog DeleteConfirmation;







        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            // This must be set before GetDataList, because the pagination object is what the
            // service receives.
            pagination.PageSize = WebAppSetting.GeneralSettings.DefaultPageSize;
            DataItems = new List<ProcessViewModel>();
            await GetDataList();

        }
        /// <summary>
        /// When the form reports a null item, the list highlight is cleared as well, so the list
        /// does not point at a row the form no longer shows.
        /// </summary>
        protected void FormDataItemChanged(ProcessViewModel e)
        {
            if (e ==null)
            {
                selectedIndex = -1;
            }
            selectedDataItem = e;
        }

        protected async Task ShowItem(Guid Id)
        {
            selectedDataItem = await ProcessService.GetByIdAsync(Id);
        }
        protected async Task NewItem()
        {
            await FullForm.ChangeMode(FormEditorModeEnum.Insert);
            selectedIndex = -1;
        }
        /// <summary>
        /// Requests a render so the fetched item reaches the form as DataItem before the form is
        /// switched to edit mode.
        /// </summary>
        protected async Task EditItem(Guid Id)
        {
           
            selectedDataItem = await ProcessService.GetByIdAsync(Id);
            StateHasChanged();
            await FullForm.ChangeMode(FormEditorModeEnum.Edit);

        }

        //  Delete
        private Guid selectedIdToDelete;

        /// <summary>
        /// The id is kept in a field because the dialog's confirm callback carries no argument.
        /// </summary>
        protected async Task DeleteItem(Guid Id)
        {
            selectedIdToDelete = Id;
            await DeleteConfirmation.Show();
        }
        protected async Task DeleteItemConfirmed()
        {
            var deleteResponse = await ProcessService.DeleteAsync(selectedIdToDelete);
            if (deleteResponse)
            {
                await GetDataList();
                // If the deleted row was the last one on its page, the list steps back one page.
                // For example, page 3 held one item; after the delete it reloads empty, so PageNo
                // becomes 2 and the list loads again. The PageNo > 1 check stops it from going
                // below page 1.
                if (DataItems?.Count == 0 && pagination.PageNo > 1)
                {
                    pagination.PageNo--;
                    await GetDataList();
                }
                selectedDataItem = null;
                selectedIndex = -1;
            }
            // The dialog is hidden whether or not the delete succeeded. On failure, the list and
            // the selection are left unchanged.
            DeleteConfirmation.Hide();
        }
        protected void CancelDelete()
        {
            // Clears the list highlight along with closing the dialog.
            selectedIndex = -1;
            DeleteConfirmation.Hide();
        }
        //  End Delete

        // Grid
        protected async Task ProcessListPageChanged(int newPageIndex)
        {
            pagination.PageNo = newPageIndex;
            await GetDataList();
        }
        // End Grid


        protected async Task Submit(ProcessViewModel e)
        {

            // Only Insert leads to InsertAsync. Every other mode, including View, is sent to
            // EditAsync.
            if (formMode == FormEditorModeEnum.Insert)
            {
                var saved = await ProcessService.InsertAsync(e);
                // A null result is treated as a failed save: the form keeps its mode and the
                // selection is not replaced.
                if (saved != null)
                {
                    selectedDataItem = saved;
                    await FullForm.ChangeMode(FormEditorModeEnum.View);
                    await GetDataList();
                }
            }
            else
            {
                var saved = await ProcessService.EditAsync(e);
                if (saved != null)
                {
                    selectedDataItem = saved;
                    // After a successful edit, the form switches to View, and the current page
                    // reloads so the list shows the saved values.
                    await FullForm.ChangeMode(FormEditorModeEnum.View);
                    await GetDataList();
                }
            }
        }

        private async Task GetDataList()
        {
            PaginatedResponse<IList<ProcessViewModel>> response = new();
            response = await ProcessService.GetPaginatedAsync(pagination);
            // The service's Data replaces the list as returned. If it is null, the page falls back
            // to the waiting component, and the empty-page check in DeleteItemConfirmed does not
            // fire.
            DataItems = response.Data;
            processTotalPages = response.TotalPages;
            
            // GetDataList is called from initialization and from callbacks, so it asks for a
            // render itself once the new page and total are in place.
            StateHasChanged();
        }

        // Layout
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The sequence numbers are fixed literals, one per source position, which Blazor's
            // diffing relies on. They must stay constant and must not be computed at run time.
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "container-lg pos-relative");

            builder.OpenComponent<AdminPageHeaderDefault>(2);
            builder.AddAttribute(3, "PageTitle", DataDictionary.Process);
            builder.AddAttribute(4, "PageDescription", DataDictionary.ProcessDesc);
            builder.CloseComponent();

            builder.OpenComponent<ProcessForm1>(5);
            builder.AddAttribute(6, "DataItem", selectedDataItem);
            builder.AddAttribute(7, "DataItemChanged", EventCallback.Factory.Create<ProcessViewModel>(this, FormDataItemChanged));
            builder.AddAttribute(8, "OnItemDeleting", EventCallback.Factory.Create<Guid>(this, DeleteItem));
            builder.AddAttribute(9, "OnModeChanged", EventCallback.Factory.Create<FormEditorModeEnum>(this, mode => { formMode = mode; }));
            builder.AddAttribute(10, "OnValidSubmit", EventCallback.Factory.Create<ProcessViewModel>(this, Submit));
            builder.AddComponentReferenceCapture(11, form => FullForm = (ProcessForm1)form);
            builder.CloseComponent();

            // Three states: null shows the waiting component; an empty list shows the header with
            // its New button plus the no-data component; otherwise the list and the pager are
            // shown.
            if (DataItems != null)
            {
                builder.OpenElement(12, "div");
                builder.AddAttribute(13, "class", "av-data-list");

                builder.OpenComponent<ListHeader1>(14);
                builder.AddAttribute(15, "ChildContent", (RenderFragment)(header =>
                {
                    header.OpenComponent<AvNewButton>(16);
                    header.AddAttribute(17, "OnClick", EventCallback.Factory.Create<EventArgs>(this, NewItem));
                    header.CloseComponent();
                }));
                builder.CloseComponent();

                if (DataItems.Count > 0)
                {
                    builder.OpenComponent<ProcessViewList1>(18);
                    // ToList hands the list component a List copy of the current items.
                    builder.AddAttribute(19, "DataItems", DataItems.ToList());
                    builder.AddAttribute(20, "OnSelectedItemIdChanged", EventCallback.Factory.Create<Guid>(this, ShowItem));
                    builder.AddAttribute(21, "OnItemDeleting", EventCallback.Factory.Create<Guid>(this, DeleteItem));
                    builder.AddAttribute(22, "OnItemEdit", EventCallback.Factory.Create<Guid>(this, EditItem));
                    builder.AddAttribute(23, "SelectedIndex", selectedIndex);
                    builder.AddAttribute(24, "SelectedIndexChanged", EventCallback.Factory.Create<int>(this, index => { selectedIndex = index; }));
                    builder.CloseComponent();

                    // The pager shows the stored page number against the total from the last load,
                    // and a page change triggers a reload.
                    builder.OpenComponent<AvPagination>(25);
                    builder.AddAttribute(26, "CurrentPage", pagination.PageNo);
                    builder.AddAttribute(27, "TotalPages", processTotalPages);
                    builder.AddAttribute(28, "SelectedPageChanged", EventCallback.Factory.Create<int>(this, ProcessListPageChanged));
                    builder.CloseComponent();
                }
                else
                {
                    builder.OpenComponent<NoDataDefault>(29);
                    builder.CloseComponent();
                }

                builder.CloseElement();
            }
            else
            {
                builder.OpenComponent<WaitingDefault>(30);
                builder.CloseComponent();
            }

            builder.CloseElement();

            // The dialog is rendered outside the container div, and its reference is captured for
            // DeleteItem. Cancelling only hides it and leaves selectedIdToDelete as it was.
            builder.OpenComponent<AvConfirmationDialog>(31);
            builder.AddAttribute(32, "OnConfirm", EventCallback.Factory.Create(this, DeleteItemConfirmed));
            builder.AddAttribute(33, "OnCancel", EventCallback.Factory.Create(this, () => { DeleteConfirmation.Hide(); }));
            builder.AddAttribute(34, "Title", SystemMessages.Message2001Title);
            builder.AddAttribute(35, "ChildContent", (RenderFragment)(content =>
            {
                content.AddContent(36, SystemMessages.Message2001);
            }));
            builder.AddComponentReferenceCapture(37, dialog => DeleteConfirmation = (AvConfirmationDialog)dialog);
            builder.CloseComponent();
        }
        // End Layout
    }
}
