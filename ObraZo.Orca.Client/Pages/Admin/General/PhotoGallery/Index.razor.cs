/*
 * Admin page that lists photo gallery records ten per page and edits them through a single form
 * component and a delete confirmation dialog. The render tree builds a header, the form, the list
 * area and the dialog, and it captures the form and dialog instances into FullForm and
 * DeleteConfirmation for the handlers to call. The handlers share the pagination state, the loaded
 * items, the selected item and the form mode. Any change to the data ends with GetData, which
 * reloads the current page and asks for a re-render. The handlers that call FullForm or
 * DeleteConfirmation depend on a render having already set those references.
 */
using ObraZo.Orca.Client.Component.Core.NoData;
using ObraZo.Orca.Client.Component.Core.PageHeader;
using ObraZo.Orca.Client.Component.Core.Waiting;
using ObraZo.Orca.Client.Component.General.PhotoGallery;
using ObraZo.Orca.Client.Infrastructure.PageBase;
using ObraZo.Orca.Client.Layout;
using ObraZo.Orca.Client.Services.General;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.Helpers.Infrastructure.Attributes;
using ObraZo.Orca.Translation;
using ObraZo.Orca.UI.Common.EnumDefintion;
using ObraZo.Orca.UI.Components.Button;
using ObraZo.Orca.UI.Components.Dialog;
using ObraZo.Orca.UI.Components.Pagination;
using ObraZo.Orca.UI.Components.Table;
using ObraZo.Orca.UI.Components.Viewer;
using ObraZo.Orca.ViewModels.General.PhotoGallery;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ObraZo.Orca.Client.Pages.Admin.General.PhotoGallery;

[Route("/admin/photo-gallery")]
[Roles(true, new[] { "PhotoGalleryRole" })]
[Layout(typeof(AdminLayout))]
public class Index : AdminPage
{
    [Inject] private PhotoGalleryService PhotoGalleryService { get; set; }
    private IList<PhotoGalleryViewModel> DataItems { get; set; }
    // Holds the total page count from the last successful fetch and is passed to AvPagination as
    // TotalPages.
    private int photoGalleryTotalPages = 0;

    private Pagination pagination = new Pagination();
    // Tracks the form's mode through the OnModeChanged callback, and Submit reads it to choose
    // between insert and edit.
    private FormEditorModeEnum formMode = FormEditorModeEnum.None;
    private int selectedIndex = -1;
    private PhotoGalleryViewModel SelectedDataItem { get; set; }
    private PhotoGalleryForm1 FullForm;
    private AvConfirmationDialog DeleteConfirmation;
    // Keeps the id chosen in DeleteItem until the dialog is confirmed.
    private Guid selectedIdToDelete = new Guid();

    protected override async Task OnInitializedAsync()
    {
        // The base initialization runs before the first fetch. While DataItems is still null, the
        // render shows the waiting indicator.
        await base.OnInitializedAsync();
        pagination.PageNo = 1;
        pagination.PageSize = 10;
        await GetData();
    }

    // Called by the form when its item changes. A null item also resets the selection index.
    protected void FormDataItemChanged(PhotoGalleryViewModel e)
    {
        if (e == null)
        {
            this.selectedIndex = -1;
        }

        this.SelectedDataItem = e;
    }

    protected async Task ShowItem(Guid Id)
    {
        this.SelectedDataItem = await this.PhotoGalleryService.GetByIdAsync(Id);
    }

    protected async Task NewItem()
    {
        await this.FullForm.ChangeMode(FormEditorModeEnum.Insert);
        this.selectedIndex = -1;
    }

    // Loads the full record, then requests a render so the form can receive it as DataItem before
    // it switches to Edit mode.
    protected async Task EditItem(Guid Id)
    {
        this.SelectedDataItem = await this.PhotoGalleryService.GetByIdAsync(Id);
        this.StateHasChanged();
        await this.FullForm.ChangeMode(FormEditorModeEnum.Edit);
    }

    // Only records the id and opens the dialog. Deletion happens later in DeleteItemConfirmed, on
    // OnConfirm.
    protected async Task DeleteItem(Guid Id)
    {
        this.selectedIdToDelete = Id;
        await this.DeleteConfirmation.Show();
    }

    protected async Task DeleteItemConfirmed()
    {
        bool res = await this.PhotoGalleryService.DeleteAsync(this.selectedIdToDelete);
        if (res)
        {
            // Reloads the current page after a successful delete. For example, with 11 items the
            // only row on page 2 is deleted, page 2 comes back empty, PageNo drops to 1 and the
            // data is fetched again. A null DataItems does not count as empty here.
            await this.GetData();
            if (this.DataItems?.Count == 0 && this.pagination.PageNo > 1)
            {
                this.pagination.PageNo--;
                await this.GetData();
            }
            this.SelectedDataItem = null;
            this.selectedIndex = -1;
        }

        // The dialog closes whether or not the delete succeeded.
        this.DeleteConfirmation.Hide();
    }

    protected void CancelDelete()
    {
        this.selectedIndex = -1;
        this.DeleteConfirmation.Hide();
    }

    protected async Task GalleryListPageChanged(int newPageIndex)
    {
        // AvPagination supplies the new page number, which becomes the requested page before the
        // reload.
        this.pagination.PageNo = newPageIndex;
        await this.GetData();
    }

    protected async Task Submit(PhotoGalleryViewModel e)
    {
        // Only Insert mode inserts. Every other mode, including View and None, goes through
        // EditAsync.
        if (this.formMode == FormEditorModeEnum.Insert)
        {
            PhotoGalleryViewModel result = await this.PhotoGalleryService.InsertAsync(e);
            // A null result leaves the form in its current mode, skips the reload and keeps the
            // selected item.
            if (result != null)
            {
                this.SelectedDataItem = result;
                await this.FullForm.ChangeMode(FormEditorModeEnum.View);
                await this.GetData();
            }
        }
        else
        {
            PhotoGalleryViewModel result = await this.PhotoGalleryService.EditAsync(e);
            if (result != null)
            {
                this.SelectedDataItem = result;
                await this.FullForm.ChangeMode(FormEditorModeEnum.View);
                await this.GetData();
            }
        }
    }

    private async Task GetData()
    {
        // This placeholder instance is replaced by the service result at once.
        PaginatedResponse<IList<PhotoGalleryViewModel>> res = new PaginatedResponse<IList<PhotoGalleryViewModel>>();

        res = await this.PhotoGalleryService.GetPaginatedAsync(this.pagination);
        // A null response leaves the previous items and page count in place. On the first load it
        // leaves DataItems null, so the waiting indicator stays.
        if (res != null)
        {
            this.DataItems = res.Data;
            this.photoGalleryTotalPages = res.TotalPages;
        }

        this.StateHasChanged();
    }

    // The page is built by hand with hard-coded sequence numbers, which the renderer compares
    // between renders. Each new frame needs its own literal number and must not reuse or compute
    // one.
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "container-lg pos-relative");

        builder.OpenComponent<AdminPageHeaderDefault>(2);
        builder.AddAttribute(3, "PageDescription", DataDictionary.PhotoGalleryDesc);
        builder.AddAttribute(4, "PageTitle", DataDictionary.PhotoGallery);
        builder.CloseComponent();

        // The form is rendered whether or not the list has loaded, so its reference is available
        // before any handler needs it.
        builder.OpenComponent<PhotoGalleryForm1>(6);
        builder.AddAttribute(7, "DataItem", this.SelectedDataItem);
        builder.AddAttribute(8, "DataItemChanged", EventCallback.Factory.Create<PhotoGalleryViewModel>(this, FormDataItemChanged));
        builder.AddAttribute(9, "OnItemDeleting", EventCallback.Factory.Create<Guid>(this, DeleteItem));
        // Copies each mode change from the form into formMode, which Submit depends on.
        builder.AddAttribute(10, "OnModeChanged", EventCallback.Factory.Create<FormEditorModeEnum>(this, e => { this.formMode = e; }));
        builder.AddAttribute(11, "OnValidSubmit", EventCallback.Factory.Create<PhotoGalleryViewModel>(this, Submit));
        builder.AddComponentReferenceCapture(12, value => { this.FullForm = (PhotoGalleryForm1)value; });
        builder.CloseComponent();

        // There are three states: null shows the waiting indicator, an empty list shows the New
        // button and the no-data notice, and a non-empty list adds the table and pagination.
        if (this.DataItems != null)
        {
            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "av-data-list");

            builder.OpenComponent<AvTableHeader>(15);
            builder.AddAttribute(16, "ChildContent", (RenderFragment)(headerBuilder =>
            {
                headerBuilder.OpenComponent<AvNewButton>(17);
                headerBuilder.AddAttribute(18, "OnClick", EventCallback.Factory.Create<EventArgs>(this, NewItem));
                headerBuilder.CloseComponent();
            }));
            builder.CloseComponent();

            if (this.DataItems.Count > 0)
            {
                builder.OpenComponent<AvTable<PhotoGalleryViewModel>>(19);
                // Passes the items to the table as a List built from the current DataItems.
                builder.AddAttribute(20, "DataItems", this.DataItems.ToList());
                builder.AddAttribute(21, "OnItemView", EventCallback.Factory.Create<Guid>(this, ShowItem));
                builder.AddAttribute(22, "OnItemEdit", EventCallback.Factory.Create<Guid>(this, EditItem));
                builder.AddAttribute(23, "OnItemDeleting", EventCallback.Factory.Create<Guid>(this, DeleteItem));
                // The header cells must stay in the same order as the row cells below: Title, then
                // IsActive.
                builder.AddAttribute(24, "HeaderTemplate", (RenderFragment)(headBuilder =>
                {
                    headBuilder.OpenComponent<AvTableHead>(25);
                    headBuilder.AddAttribute(26, "Text", DataDictionary.Title);
                    headBuilder.CloseComponent();
                    headBuilder.OpenComponent<AvTableHead>(28);
                    headBuilder.AddAttribute(29, "Text", DataDictionary.IsActive);
                    headBuilder.CloseComponent();
                }));
                // Each row renders the title as text and the active flag as a centered boolean
                // view.
                builder.AddAttribute(30, "ItemTemplate", (RenderFragment<PhotoGalleryViewModel>)(photoGallery => rowBuilder =>
                {
                    rowBuilder.OpenComponent<AvTableCol>(31);
                    rowBuilder.AddAttribute(32, "Text", photoGallery.Title);
                    rowBuilder.CloseComponent();
                    rowBuilder.OpenComponent<AvTableCol>(34);
                    rowBuilder.AddAttribute(35, "CssClass", "center");
                    rowBuilder.AddAttribute(36, "ChildContent", (RenderFragment)(colBuilder =>
                    {
                        colBuilder.OpenComponent<AvBooleanView>(37);
                        colBuilder.AddAttribute(38, "Value", photoGallery.IsActive);
                        colBuilder.CloseComponent();
                    }));
                    rowBuilder.CloseComponent();
                }));
                builder.CloseComponent();

                builder.OpenComponent<AvPagination>(40);
                builder.AddAttribute(41, "CurrentPage", this.pagination.PageNo);
                builder.AddAttribute(42, "TotalPages", this.photoGalleryTotalPages);
                builder.AddAttribute(43, "SelectedPageChanged", EventCallback.Factory.Create<int>(this, GalleryListPageChanged));
                builder.CloseComponent();
            }
            else
            {
                builder.OpenComponent<NoDataDefault>(44);
                builder.CloseComponent();
            }

            builder.CloseElement();
        }
        else
        {
            builder.OpenComponent<WaitingDefault>(45);
            builder.CloseComponent();
        }

        builder.CloseElement();

        // The dialog is rendered outside the container div on every render, so DeleteItem can show
        // it at any time.
        builder.OpenComponent<AvConfirmationDialog>(47);
        builder.AddAttribute(48, "OnConfirm", EventCallback.Factory.Create(this, DeleteItemConfirmed));
        // Cancelling only hides the dialog. The stored id stays until the next DeleteItem
        // overwrites it.
        builder.AddAttribute(49, "OnCancel", EventCallback.Factory.Create(this, () => { this.DeleteConfirmation.Hide(); }));
        builder.AddAttribute(50, "Title", SystemMessages.Message2001Title);
        builder.AddAttribute(51, "ChildContent", (RenderFragment)(dialogBuilder =>
        {
            dialogBuilder.AddContent(52, SystemMessages.Message2001);
        }));
        // Gives DeleteItem and DeleteItemConfirmed the instance they call Show and Hide on.
        builder.AddComponentReferenceCapture(53, value => { this.DeleteConfirmation = (AvConfirmationDialog)value; });
        builder.CloseComponent();
    }
}
