/*
 * An admin page that lists FAQ entries a page at a time in a table and drives one FAQForm2 editor
 * for viewing, inserting and editing them, with deletion gated by a confirmation dialog. Every
 * load goes through GetData, which fetches the current page from FaqService using the shared
 * pagination object and stores the items and total page count. Each successful insert, edit or
 * delete calls it again so the table shows the change. The form reports its mode back into
 * formMode, and Submit reads that field to choose between insert and edit. FullForm and
 * DeleteConfirmation are captured from the render tree, so the handlers that use them need the
 * page to have rendered once.
 */
using ObraZo.Orca.Client.Component.General.FAQ;
using ObraZo.Orca.Client.Component.Core.NoData;
using ObraZo.Orca.Client.Component.Core.PageHeader;
using ObraZo.Orca.Client.Component.Core.Waiting;
using ObraZo.Orca.Client.Infrastructure.PageBase;
using ObraZo.Orca.Client.Infrastructure.Setting;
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
using ObraZo.Orca.ViewModels.General.FAQ;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;


namespace ObraZo.Orca.Client.Pages.Admin.General.FAQ
{
    [Route("/admin/faq")]
    [Roles(true, "FAQRole")]
    [Layout(typeof(Layout.AdminLayout))]
    public class Index : AdminPage
    {
        [Inject]
        private FAQService FaqService { get; set; }

        /// <summary>
        /// Stays null until a fetch returns a non-null response; while it is null the page shows
        /// the waiting component instead of the list.
        /// </summary>
        IList<FAQViewModel>? DataItems;
        /// <summary>
        /// Bound to the form's DataItem; set by ShowItem, EditItem and Submit, and by the form
        /// itself through DataItemChanged.
        /// </summary>
        FAQViewModel SelectedDataItem;
        /// <summary>
        /// Last mode reported by the form through OnModeChanged; Submit inserts only when this is
        /// Insert and sends every other mode to EditAsync.
        /// </summary>
        FormEditorModeEnum formMode;
        /// <summary>
        /// Reset to -1 whenever the selection is cleared.
        /// </summary>
        int selectedIndex = -1;
        /// <summary>
        /// Assigned by the reference capture in BuildRenderTree, so it is null before the first
        /// render.
        /// </summary>
        FAQForm2 FullForm;
        int faqTotalPages;
        /// <summary>
        /// Shared by GetData and the pager; PageNo is 1-based, as set in OnInitializedAsync.
        /// </summary>
        Pagination pagination = new Pagination();
        AvConfirmationDialog DeleteConfirmation;
        [Inject]
        private WebAppSetting WebAppSetting { get; set; }
        /// <summary>
        /// Carries the id from DeleteItem to DeleteItemConfirmed, because the dialog's confirm
        /// callback takes no argument.
        /// </summary>
        private Guid selectedIdToDelete;
        /// <summary>
        /// Page number and size must be set before the first GetData, since the fetch sends this
        /// pagination object as it stands.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            pagination.PageNo = 1;
            pagination.PageSize = this.WebAppSetting.GeneralSettings.DefaultPageSize;
            await GetData();

        }
        protected void FormDataItemChanged(FAQViewModel? e)
        {
            if (e == null) { selectedIndex = -1; }
            this.SelectedDataItem = e;
        }
        /// <summary>
        /// Loads a fresh copy from the service instead of using the table row; the form shows it on
        /// the next render through its DataItem binding.
        /// </summary>
        protected async Task ShowItem(Guid Id)
        {
            this.SelectedDataItem = await FaqService.GetByIdAsync(Id);
        }
        protected async Task NewItem()
        {
            await FullForm.ChangeMode(FormEditorModeEnum.Insert);
            selectedIndex = -1;
        }
        /// <summary>
        /// StateHasChanged requests a render so the newly loaded item is passed to the form, then
        /// the form is switched to edit mode.
        /// </summary>
        protected async Task EditItem(Guid Id)
        {
            this.SelectedDataItem = await FaqService.GetByIdAsync(Id);
            StateHasChanged();
            await FullForm.ChangeMode(FormEditorModeEnum.Edit);
        }
        /// <summary>
        /// Only records the id and opens the dialog; nothing is deleted until OnConfirm fires.
        /// </summary>
        protected async Task DeleteItem(Guid Id)
        {
            selectedIdToDelete = Id;
            await this.DeleteConfirmation.Show();
        }
        /// <summary>
        /// After a successful delete the list is reloaded; if that empties a page past the first,
        /// the page number drops and the list is reloaded again. Example: on page 3 holding one
        /// item, deleting it returns an empty page 3, so PageNo becomes 2 and page 2 is fetched.
        /// The dialog is hidden whether or not the delete succeeded.
        /// </summary>
        protected async Task DeleteItemConfirmed()
        {
            if (await FaqService.DeleteAsync(selectedIdToDelete))
            {
                await GetData();
                if (DataItems?.Count == 0 && pagination.PageNo > 1)
                {
                    pagination.PageNo--;
                    await GetData();
                }
                SelectedDataItem = null;
                selectedIndex = -1;

            }
            this.DeleteConfirmation.Hide();
        }
        protected void CancelDelete()
        {
            selectedIndex = -1;
            this.DeleteConfirmation.Hide();
        }
        /// <summary>
        /// Receives the page number chosen in the pager and refetches that page; the selection and
        /// form state are left as they are.
        /// </summary>
        protected async Task FAQListPageChanged(int newPageIndex)
        {
            this.pagination.PageNo = newPageIndex;
            await GetData();
        }
        /// <summary>
        /// A null result from the service leaves the form in its current mode with the entered
        /// values and does not reload the list. On success the form switches to View showing the
        /// returned item, and the list is reloaded.
        /// </summary>
        protected async Task Submit(FAQViewModel e)
        {
            if (this.formMode == FormEditorModeEnum.Insert)
            {
                FAQViewModel result = await FaqService.InsertAsync(e);
                if (result != null)
                {
                    this.SelectedDataItem = result;
                    await FullForm.ChangeMode(FormEditorModeEnum.View);
                    await GetData();
                }
            }
            else
            {
                FAQViewModel result = await FaqService.EditAsync(e);
                if (result != null)
                {
                    this.SelectedDataItem = result;
                    await FullForm.ChangeMode(FormEditorModeEnum.View);
                    await GetData();
                }
            }
        }
        /// <summary>
        /// A null response keeps the previous DataItems and faqTotalPages; a render is requested
        /// either way.
        /// </summary>
        private async Task GetData()
        {
            PaginatedResponse<IList<FAQViewModel>?> paginatedItems = new PaginatedResponse<IList<FAQViewModel>?>();
            paginatedItems = await this.FaqService.GetPaginatedAsync(this.pagination);
            if (paginatedItems != null)
            {
                this.DataItems = paginatedItems.Data;
                this.faqTotalPages = paginatedItems.TotalPages;
            }
            StateHasChanged();
        }
        /// <summary>
        /// Sequence numbers are fixed literals so Blazor's diff can match frames across renders;
        /// each must stay unique and stable within its builder.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "container-lg pos-relative");

            builder.OpenComponent<AdminPageHeaderDefault>(2);
            builder.AddAttribute(3, "PageTitle", DataDictionary.FAQ);
            builder.AddAttribute(4, "PageDescription", DataDictionary.FAQDesc);
            builder.CloseComponent();
            builder.AddMarkupContent(5, "\r\n    ");

            // The form is rendered in every list state, so FullForm is captured even while data is
            // loading.
            builder.OpenComponent<FAQForm2>(6);
            builder.AddAttribute(7, "DataItem", SelectedDataItem);
            builder.AddAttribute(8, "DataItemChanged", EventCallback.Factory.Create<FAQViewModel>(this, e => FormDataItemChanged(e)));
            builder.AddAttribute(9, "OnItemDeleting", EventCallback.Factory.Create<Guid>(this, DeleteItem));
            builder.AddAttribute(10, "OnModeChanged", EventCallback.Factory.Create<FormEditorModeEnum>(this, mode => formMode = mode));
            builder.AddAttribute(11, "OnValidSubmit", EventCallback.Factory.Create<FAQViewModel>(this, Submit));
            builder.AddComponentReferenceCapture(12, value => FullForm = (FAQForm2)value);
            builder.CloseComponent();

            // Three states: null shows the waiting component, an empty list shows NoDataDefault,
            // and otherwise the table and pager appear. The header with the New button appears in
            // both loaded states.
            if (DataItems != null)
            {
                builder.OpenElement(13, "div");
                builder.AddAttribute(14, "class", "av-data-list mt-3");

                builder.OpenComponent<AvTableHeader>(15);
                builder.AddAttribute(16, "ChildContent", (RenderFragment)(headerBuilder =>
                {
                    headerBuilder.OpenComponent<AvNewButton>(17);
                    headerBuilder.AddAttribute(18, "OnClick", EventCallback.Factory.Create<EventArgs>(this, NewItem));
                    headerBuilder.CloseComponent();
                }));
                builder.CloseComponent();

                if (DataItems.Count > 0)
                {
                    builder.OpenComponent<AvTable<FAQViewModel>>(19);
                    // ToList passes the table a new List built from the current page's items.
                    builder.AddAttribute(20, "DataItems", DataItems.ToList());
                    builder.AddAttribute(21, "OnItemView", EventCallback.Factory.Create<Guid>(this, ShowItem));
                    builder.AddAttribute(22, "OnItemEdit", EventCallback.Factory.Create<Guid>(this, EditItem));
                    builder.AddAttribute(23, "OnItemDeleting", EventCallback.Factory.Create<Guid>(this, DeleteItem));
                    builder.AddAttribute(24, "HeaderTemplate", (RenderFragment)(headBuilder =>
                    {
                        headBuilder.OpenComponent<AvTableHead>(25);
                        headBuilder.AddAttribute(26, "Text", DataDictionary.Title);
                        headBuilder.CloseComponent();
                        headBuilder.AddMarkupContent(27, "\r\n                        ");
                        headBuilder.OpenComponent<AvTableHead>(28);
                        headBuilder.AddAttribute(29, "Text", DataDictionary.ViewingPriority);
                        headBuilder.CloseComponent();
                        headBuilder.AddMarkupContent(30, "\r\n                        ");
                        headBuilder.OpenComponent<AvTableHead>(31);
                        headBuilder.AddAttribute(32, "Text", DataDictionary.IsActive);
                        headBuilder.CloseComponent();
                    }));
                    // Each row renders title, viewing priority as text, and IsActive through
                    // AvBooleanView in a centred cell; this template is attached with sequence 33
                    // below.
                    RenderFragment<FAQViewModel> rowTemplate = faq => rowBuilder =>
                    {
                        rowBuilder.OpenComponent<AvTableCol>(34);
                        rowBuilder.AddAttribute(35, "Text", faq.Title);
                        rowBuilder.CloseComponent();
                        rowBuilder.AddMarkupContent(36, "\r\n                        ");
                        rowBuilder.OpenComponent<AvTableCol>(37);
                        rowBuilder.AddAttribute(38, "Text", faq.ViewingPriority.ToString());
                        rowBuilder.CloseComponent();
                        rowBuilder.AddMarkupContent(39, "\r\n                        ");
                        rowBuilder.OpenComponent<AvTableCol>(40);
                        rowBuilder.AddAttribute(41, "CssClass", "center");
                        rowBuilder.AddAttribute(42, "ChildContent", (RenderFragment)(cellBuilder =>
                        {
                            cellBuilder.OpenComponent<AvBooleanView>(43);
                            cellBuilder.AddAttribute(44, "Value", faq.IsActive);
                            cellBuilder.CloseComponent();
                        }));
                        rowBuilder.CloseComponent();
                    };
                    builder.AddAttribute(33, "ItemTemplate", rowTemplate);
                    builder.CloseComponent();
                    builder.AddMarkupContent(45, "\r\n                ");

                    // The pager reads PageNo and the total page count from the last successful
                    // fetch.
                    builder.OpenComponent<AvPagination>(46);
                    builder.AddAttribute(47, "CurrentPage", pagination.PageNo);
                    builder.AddAttribute(48, "TotalPages", faqTotalPages);
                    builder.AddAttribute(49, "SelectedPageChanged", EventCallback.Factory.Create<int>(this, FAQListPageChanged));
                    builder.CloseComponent();
                }
                else
                {
                    builder.OpenComponent<NoDataDefault>(50);
                    builder.CloseComponent();
                }

                builder.CloseElement();
            }
            else
            {
                builder.OpenComponent<WaitingDefault>(51);
                builder.CloseComponent();
            }

            builder.CloseElement();
            builder.AddMarkupContent(52, "\r\n");

            // The dialog sits outside the list container and renders in every state, so
            // DeleteConfirmation is set once the page has rendered.
            builder.OpenComponent<AvConfirmationDialog>(53);
            builder.AddAttribute(54, "OnConfirm", EventCallback.Factory.Create(this, DeleteItemConfirmed));
            // Cancel only hides the dialog; selectedIdToDelete keeps its old value until the next
            // DeleteItem overwrites it.
            builder.AddAttribute(55, "OnCancel", EventCallback.Factory.Create(this, () => { DeleteConfirmation.Hide(); }));
            builder.AddAttribute(56, "Title", SystemMessages.Message2001Title);
            builder.AddAttribute(57, "ChildContent", (RenderFragment)(dialogBuilder =>
            {
                dialogBuilder.AddContent(58, SystemMessages.Message2001);
            }));
            builder.AddComponentReferenceCapture(59, value => DeleteConfirmation = (AvConfirmationDialog)value);
            builder.CloseComponent();
        }
    }
}
