/*
 * Admin page for blocked IP ranges: a paginated table with an editor form above it and a delete
 * confirmation dialog below. Initialization fixes page 1 and the configured page size, then
 * GetData fills DataItems and blockIPTotalPages from BlockIPService, and the render rebuilds the
 * table and pager from those. The form reports its mode through OnModeChanged into formMode, which
 * Submit reads to choose insert or edit. Deletes from the table or the form store the id and open
 * the dialog, whose confirm runs DeleteItemConfirmed. FullForm and DeleteConfirmation are captured
 * during rendering, so the handlers that call them depend on a render having happened.
 */
using ObraZo.Orca.Client.Component.Core.NoData;
using ObraZo.Orca.Client.Component.Core.PageHeader;
using ObraZo.Orca.Client.Component.Core.Waiting;
using ObraZo.Orca.Client.Component.Security.BlockIP;
using ObraZo.Orca.Client.Infrastructure.PageBase;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Layout;
using ObraZo.Orca.Client.Services.Security;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.Helpers.Infrastructure.Attributes;
using ObraZo.Orca.Translation;
using ObraZo.Orca.UI.Common.EnumDefintion;
using ObraZo.Orca.UI.Components.Button;
using ObraZo.Orca.UI.Components.Dialog;
using ObraZo.Orca.UI.Components.Pagination;
using ObraZo.Orca.UI.Components.Table;
using ObraZo.Orca.UI.Components.Viewer;
using ObraZo.Orca.ViewModels.Security.BlockIP;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ObraZo.Orca.Client.Pages.Admin.Security.BlockIP
{
    [Route("/admin/blocked-ip")]
    [Roles(false, "BlockedIPsRole")]
    [Layout(typeof(AdminLayout))]
    public class Index : AdminPage
    {
        /// <summary>
        /// Shared paging state: GetData sends it to the service, and page changes and post-delete
        /// adjustments write PageNo.
        /// </summary>
        private Pagination pagination = new Pagination();
        /// <summary>
        /// Set only from a non-null paginated response; a null response leaves the previous value
        /// for the pager.
        /// </summary>
        private int blockIPTotalPages;
        /// <summary>
        /// -1 marks no selected row; it is reset on new item, delete, cancel and when the form
        /// clears its item.
        /// </summary>
        private int selectedIndex = -1;
        /// <summary>
        /// Follows the form's mode through the OnModeChanged callback and is not set anywhere else;
        /// Submit relies on it to choose insert or edit.
        /// </summary>
        private FormEditorModeEnum formMode = FormEditorModeEnum.View;
        /// <summary>
        /// Assigned by the reference capture in BuildRenderTree, so it is null until the first
        /// render completes.
        /// </summary>
        private BlockIPForm1 FullForm;
#pragma warning disable CS8618 // Non-nullable field 'DeleteConfirmation' must contain a non-null value when exiting constructor. Consider declaring it as nullable.
        /// <summary>
        /// Captured from the rendered dialog like FullForm; DeleteItem and the dialog callbacks use
        /// it after rendering.
        /// </summary>
        private AvConfirmationDialog DeleteConfirmation;
#pragma warning restore CS8618 // Non-nullable field 'DeleteConfirmation' must contain a non-null value when exiting constructor. Consider declaring it as nullable.
        [Inject] private BlockIPService BlockIPService { get; set; }
        [Inject] private WebAppSetting WebAppSetting { get; set; }
        /// <summary>
        /// Null means nothing has loaded yet and shows the waiting indicator; an empty list shows
        /// the no-data view instead.
        /// </summary>
        private IList<BlockIPViewModel>? DataItems { get; set; }
        private BlockIPViewModel? SelectedDataItem { get; set; }
        /// <summary>
        /// Holds the id between DeleteItem and DeleteItemConfirmed; Guid.Empty until the first
        /// delete request, and it is not cleared afterwards.
        /// </summary>
        private Guid selectedIdToDelete = Guid.Empty;
#pragma warning disable CS8618 // Non-nullable field 'DeleteConfirmation' must contain a non-null value when exiting constructor. Consider declaring it as nullable.


        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            pagination.PageNo = 1;
            // Page size comes from application settings, so the service is asked for that many
            // rows per page.
            pagination.PageSize = WebAppSetting.GeneralSettings.DefaultPageSize;
            await GetData();


        }

        /// <summary>
        /// The item is assigned even when null, so the form's binding sees the cleared value on the
        /// next render.
        /// </summary>
        protected void FormDataItemChanged(BlockIPViewModel e)
        {
            if (e == null)
            {
                selectedIndex = -1;
            }
            SelectedDataItem = e;
        }

        /// <summary>
        /// Fetches a fresh copy by id rather than using the row's data; the form receives it as
        /// DataItem on the next render.
        /// </summary>
        protected async Task ShowItem(Guid Id)
        {
            SelectedDataItem = await BlockIPService.GetByIdAsync(Id);
        }

        protected async Task NewItem()
        {
            // Only the form changes mode here; formMode updates when the form raises
            // OnModeChanged.
            await FullForm.ChangeMode(FormEditorModeEnum.Insert);

            selectedIndex = -1;
        }
        protected async Task EditItem(Guid Id)
        {
            SelectedDataItem = await BlockIPService.GetByIdAsync(Id);
            // Requests a render so the fetched item can reach the form as its DataItem parameter
            // along with the switch to Edit.
            StateHasChanged();
            await FullForm.ChangeMode(FormEditorModeEnum.Edit);
        }
        /// <summary>
        /// Reached from both the table and the form; nothing is removed until the dialog is
        /// confirmed.
        /// </summary>
        protected async Task DeleteItem(Guid Id)
        {
            selectedIdToDelete = Id;
            await DeleteConfirmation.Show();
        }

        protected async Task DeleteItemConfirmed()
        {
            // If the service reports failure, the list, page and selection stay unchanged and the
            // dialog still closes.
            if (await BlockIPService.DeleteAsync(selectedIdToDelete))
            {
                await GetData();
                // Removing the last row of a later page moves back one page so rows remain visible.
                if (DataItems != null && DataItems.Count == 0 && pagination.PageNo > 1)
                {
                    // For example, on page 3 holding one row, the delete leaves the reload empty,
                    // so page 2 is requested and shown.
                    pagination.PageNo--;
                    await GetData();
                }
                SelectedDataItem = null;
                selectedIndex = -1;
            }
            // Runs whether or not the delete succeeded.
            DeleteConfirmation.Hide();
        }

        protected void CancelDelete()
        {
            // Also clears the row selection; selectedIdToDelete keeps its value until the next
            // DeleteItem.
            selectedIndex = -1;
            DeleteConfirmation.Hide();
        }

        protected async Task GetAllItems()
        {
            // Replaces DataItems with the unpaginated result and leaves pagination and
            // blockIPTotalPages as they were.
            DataItems = await BlockIPService.GetAsync();
        }
        protected async Task BlockIPListPageChanged(int newPageIndex)
        {
            // The pager's index is stored as PageNo directly, so pager and service use the same
            // numbering, starting at 1 as set during initialization.
            pagination.PageNo = newPageIndex;
            await GetData();
        }

       

        protected async Task Submit(BlockIPViewModel e)
        {
            // Any mode other than Insert is sent to EditAsync.
            if (formMode == FormEditorModeEnum.Insert)
            {
                var saved = await BlockIPService.InsertAsync(e);
                if (saved != null)
                {
                    SelectedDataItem = saved;
                    // The form switches to View and the list reloads only on a non-null result.
                    // Otherwise the form stays in Insert or Edit mode with its input intact.
                    await FullForm.ChangeMode(FormEditorModeEnum.View);
                    await GetData();
                }
            }
            else
            {
                // Any non-Insert mode reaches here, and the item is saved through EditAsync.
                var saved = await BlockIPService.EditAsync(e);
                if (saved != null)
                {
                    SelectedDataItem = saved;
                    await FullForm.ChangeMode(FormEditorModeEnum.View);
                    await GetData();
                }
            }
        }
        private async Task GetData()
        {
            PaginatedResponse<IList<BlockIPViewModel>> response = new PaginatedResponse<IList<BlockIPViewModel>>();
            // A null response keeps the previous rows and total pages; StateHasChanged runs either
            // way so the view refreshes.
            response = await BlockIPService.GetPaginatedAsync(pagination);

            if (response != null) { 
            DataItems = response.Data;
            blockIPTotalPages = response.TotalPages;
            }
            StateHasChanged();
        }

        /// <summary>
        /// Sequence numbers are fixed literals per call site so Blazor can diff renders; any new
        /// call needs a number not used elsewhere in this method.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "container-lg pos-relative");

            builder.OpenComponent<AdminPageHeaderDefault>(2);
            builder.AddAttribute(3, "PageTitle", DataDictionary.BlockIP);
            builder.AddAttribute(4, "PageDescription", DataDictionary.BlockIPDesc);
            builder.CloseComponent();

            // The form is rendered even while data is loading, so FullForm is captured on the
            // first render.
            builder.OpenComponent<BlockIPForm1>(6);
            builder.AddAttribute(7, "DataItem", SelectedDataItem);
            builder.AddAttribute(8, "DataItemChanged", EventCallback.Factory.Create<BlockIPViewModel>(this, FormDataItemChanged));
            builder.AddAttribute(9, "OnItemDeleting", EventCallback.Factory.Create<Guid>(this, DeleteItem));
            builder.AddAttribute(10, "OnModeChanged", EventCallback.Factory.Create<FormEditorModeEnum>(this, mode => { formMode = mode; }));
            builder.AddAttribute(11, "OnValidSubmit", EventCallback.Factory.Create<BlockIPViewModel>(this, Submit));
            builder.AddComponentReferenceCapture(12, reference => { FullForm = (BlockIPForm1)reference; });
            builder.CloseComponent();

            // Three states: null shows the waiting indicator; an empty list shows the header and
            // no-data view; otherwise the table and pager.
            if (DataItems != null)
            {
                builder.OpenElement(13, "div");
                builder.AddAttribute(14, "class", "av-data-list");

                // The header holding the New button is rendered even when the list is empty, so
                // the first item can still be added.
                RenderFragment tableHeaderContent = header =>
                {
                    header.OpenComponent<AvNewButton>(17);
                    header.AddAttribute(18, "OnClick", EventCallback.Factory.Create<EventArgs>(this, NewItem));
                    header.CloseComponent();
                };
                builder.OpenComponent<AvTableHeader>(15);
                builder.AddAttribute(16, "ChildContent", tableHeaderContent);
                builder.CloseComponent();

                if (DataItems.Count > 0)
                {
                    RenderFragment headerTemplate = head =>
                    {
                        head.OpenComponent<AvTableHead>(25);
                        head.AddAttribute(26, "Text", DataDictionary.StartIPAddress);
                        head.CloseComponent();
                        head.OpenComponent<AvTableHead>(28);
                        head.AddAttribute(29, "Text", DataDictionary.EndIPAddress);
                        head.CloseComponent();
                        head.OpenComponent<AvTableHead>(31);
                        head.AddAttribute(32, "Text", DataDictionary.BlockedReason);
                        head.CloseComponent();
                        head.OpenComponent<AvTableHead>(34);
                        head.AddAttribute(35, "Text", DataDictionary.IsActive);
                        head.CloseComponent();
                    };

                    // Builds one row per item; BlockedReason is shown through ToString.
                    RenderFragment<BlockIPViewModel> itemTemplate = blockIP => row =>
                    {
                        row.OpenComponent<AvTableCol>(37);
                        row.AddAttribute(38, "Text", blockIP.StartIPAddress);
                        row.CloseComponent();
                        row.OpenComponent<AvTableCol>(40);
                        row.AddAttribute(41, "Text", blockIP.EndIPAddress);
                        row.CloseComponent();
                        row.OpenComponent<AvTableCol>(43);
                        row.AddAttribute(44, "Text", blockIP.BlockedReason.ToString());
                        row.CloseComponent();

                        // IsActive is rendered as a boolean view through ChildContent in a
                        // centered cell rather than as plain text.
                        RenderFragment activeCell = cell =>
                        {
                            cell.OpenComponent<AvBooleanView>(49);
                            cell.AddAttribute(50, "Value", blockIP.IsActive);
                            cell.CloseComponent();
                        };
                        row.OpenComponent<AvTableCol>(46);
                        row.AddAttribute(47, "CssClass", "center");
                        row.AddAttribute(48, "ChildContent", activeCell);
                        row.CloseComponent();
                    };

                    builder.OpenComponent<AvTable<BlockIPViewModel>>(19);
                    // ToList passes a new list on each render rather than the DataItems instance.
                    builder.AddAttribute(20, "DataItems", DataItems.ToList());
                    builder.AddAttribute(21, "OnItemView", EventCallback.Factory.Create<Guid>(this, ShowItem));
                    builder.AddAttribute(22, "OnItemEdit", EventCallback.Factory.Create<Guid>(this, EditItem));
                    builder.AddAttribute(23, "OnItemDeleting", EventCallback.Factory.Create<Guid>(this, DeleteItem));
                    builder.AddAttribute(24, "HeaderTemplate", headerTemplate);
                    builder.AddAttribute(36, "ItemTemplate", itemTemplate);
                    builder.CloseComponent();

                    builder.OpenComponent<AvPagination>(52);
                    // The pager gets the current page and total, and a selection calls back into
                    // BlockIPListPageChanged.
                    builder.AddAttribute(53, "CurrentPage", pagination.PageNo);
                    builder.AddAttribute(54, "TotalPages", blockIPTotalPages);
                    builder.AddAttribute(55, "SelectedPageChanged", EventCallback.Factory.Create<int>(this, BlockIPListPageChanged));
                    builder.CloseComponent();
                }
                else
                {
                    builder.OpenComponent<NoDataDefault>(56);
                    builder.CloseComponent();
                }

                builder.CloseElement();
            }
            else
            {
                builder.OpenComponent<WaitingDefault>(57);
                builder.CloseComponent();
            }

            builder.CloseElement();

            // The dialog sits outside the container div and stays hidden until DeleteItem shows
            // it.
            RenderFragment confirmationContent = content =>
            {
                content.AddContent(64, SystemMessages.Message2001);
            };
            builder.OpenComponent<AvConfirmationDialog>(59);
            builder.AddAttribute(60, "OnConfirm", EventCallback.Factory.Create(this, DeleteItemConfirmed));
            // Cancel here only hides the dialog; the stored id and the selection index are left as
            // they are.
            builder.AddAttribute(61, "OnCancel", EventCallback.Factory.Create(this, () => { DeleteConfirmation.Hide(); }));
            builder.AddAttribute(62, "Title", SystemMessages.Message2001Title);
            builder.AddAttribute(63, "ChildContent", confirmationContent);
            builder.AddComponentReferenceCapture(65, reference => { DeleteConfirmation = (AvConfirmationDialog)reference; });
            builder.CloseComponent();
        }
    }
}
