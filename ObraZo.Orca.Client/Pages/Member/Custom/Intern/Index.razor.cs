/*
 * Shows a member's own intern requests as a paged, filterable table, with one shared form for
 * viewing, adding and editing them. OnInitializedAsync sets paging, loads the office list, checks
 * for an approved quota and fetches the first page. GetData is the single loader: paging,
 * filtering, deleting and saving all change the shared pagination or filter state and then call
 * it. Row buttons and form callbacks change selectedDataItem, selectedIndex and the work-order
 * history. BuildRenderTree reads those fields to decide what appears, and it captures the form and
 * dialog references that the handlers later drive.
 */
using ObraZo.Orca.Client.Infrastructure.PageBase;
using ObraZo.Orca.Client.Layout;
using ObraZo.Orca.Helpers.Infrastructure.Attributes;
using ObraZo.Orca.Client.Services.Custom;
using ObraZo.Orca.Client.Services.General;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.Translation;
using ObraZo.Orca.UI.Common.EnumDefintion;
using ObraZo.Orca.ViewModels.General.Category;
using ObraZo.Orca.ViewModels.Custom.Intern;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Helpers.Enum.Custom;
using ObraZo.Orca.ViewModels.Custom.Quota;
using ObraZo.Orca.UI.Components.Table;
using ObraZo.Orca.UI.Components.Alert;
using ObraZo.Orca.UI.Components.Button;
using ObraZo.Orca.UI.Components.Container;
using ObraZo.Orca.ViewModels.WorkFlow.WorkOrder;
using ObraZo.Orca.Client.Services.WorkFlow.WorkOrder;
using ObraZo.Orca.Client.Component.Core.PageHeader;
using ObraZo.Orca.Client.Component.Core.Waiting;
using ObraZo.Orca.Client.Component.Core.NoData;
using ObraZo.Orca.Client.Component.Custom.Intern;
using ObraZo.Orca.Client.Component.WorkFlow.WorkOrder;

namespace ObraZo.Orca.Client.Pages.Member.Custom.Intern
{
    /// <summary>
    /// صفحه فهرست اطلاعات کارآموز
    /// </summary>
    [Route("/member/intern")]
    [Roles(false, "MemberRole")]
    [Layout(typeof(MemberLayout))]
    public class Index : MemberPage
    {
        /// <summary>
        /// Row highlighted in the table; -1 means no row. The table reports changes back through
        /// SelectedIndexChanged, and the page resets it to -1 when the selection ends.
        /// </summary>
        private int selectedIndex = -1;
        /// <summary>
        /// Paging state shared by GetData, ListPageChanged, HandleFilterInterns and
        /// DeleteItemConfirmed. PageNo counts from 1, as set in OnInitializedAsync.
        /// </summary>
        Pagination pagination = new Pagination();
        /// <summary>
        /// Starts as an empty filter and is sent with every GetData call; HandleFilterInterns swaps
        /// in each new filter.
        /// </summary>
        InternFilterDto internFilterDto = new();

        /// <summary>
        /// مجموعه داده ها
        /// </summary>
        IList<InternViewModel> DataItems;

        /// <summary>
        /// کامپوننت ویرایش مشخصات
        /// </summary>
        private Component.Custom.Intern.InternForm1 FullForm;

        /// <summary>
        /// مدل داده انتخاب شده
        /// </summary>
        private InternViewModel selectedDataItem { get; set; }

        /// <summary>
        /// شناسه مورد برای حذف
        /// </summary>
        private Guid selectedIdToDelete { get; set; }

        /// <summary>
        /// کامپوننت پنجره تایید حذف
        /// </summary>
        private UI.Components.Dialog.AvConfirmationDialog DeleteConfirmation;

        /// <summary>
        /// Page count from the last response that was not null; the pager receives it as
        /// TotalPages.
        /// </summary>
        private int totalPages = 0;

        /// <summary>
        /// Updated only by the form's OnModeChanged callback. Submit reads it, and any mode other
        /// than Insert is saved through EditAsync.
        /// </summary>
        private FormEditorModeEnum formMode { get; set; }


        #region ListOfItems
        private List<QuotaViewModel> universityQuotas;

        /// <summary>
        /// Loaded once during initialization and handed to the form as OfficeList.
        /// </summary>
        IList<CategoryViewModel> officeList;
        #endregion

        #region Inject
        [Inject] public InternService InternService { get; set; }

        [Inject] public CategoryService CategoryService { get; set; }

        [Inject] public QuotaService QuotaService { get; set; }

        [Inject] public WebAppSetting WebAppSetting { get; set; }

        [Inject] private WorkOrderService WorkOrderService { get; set; }

        #endregion Inject
        /// <summary>
        /// True only when the approved-quota lookup succeeded and returned no items. It both shows
        /// the warning alert and disables the New button.
        /// </summary>
        bool memberHasNoQuota = false;

        /// <summary>
        /// The steps run in order: base setup, paging defaults, offices, quota check, then the
        /// first page. DataItems stays null until GetData gets a response, so the waiting component
        /// shows until then.
        /// </summary>
        protected async override Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            this.pagination.PageNo = 1;
            // Page size comes from the application settings rather than from the pager.
            this.pagination.PageSize = WebAppSetting.GeneralSettings.DefaultPageSize;

            // Only confirmed quota root categories of the Office part type are offered to the
            // form.
            officeList = await CategoryService.GetConfirmedQuotaRootCategoriesAsync(Helpers.Enum.General.CategoryPartTypeEnum.Office);

            // An approved-quota query decides the warning; if the call returns null the
            // flag stays false, so the warning stays hidden and New stays enabled when the lookup
            // fails.
            var myQuota = await QuotaService.GetMyQuotasAsync(new(), QuotaStatusEnum.Approve);
            if (myQuota != null)
            {
                // Only an empty list counts as no quota; any approved quota, whatever its
                // capacity, keeps the New button enabled.
                memberHasNoQuota = myQuota.Data.Count == 0;
            }

            // Runs after the quota check, so the first full render already has the final
            // memberHasNoQuota value.
            await GetData();
        }
        protected async Task HandleFilterInterns(InternFilterDto e)
        {
            // The new filter replaces the old one and the list restarts at the first page, so the
            // narrower result is never read past its last page.
            internFilterDto = e;
            pagination.PageNo = 1;
            await GetData();
        }

        /// <summary>
        /// Switches the shared form to Insert and clears the row highlight and history, so the
        /// history panel disappears while a new request is entered.
        /// </summary>
        protected async Task NewItem()
        {
            await FullForm.ChangeMode(FormEditorModeEnum.Insert);
            selectedIndex = -1;
            itemWorkOrderHistoris = null;
        }


        /// <summary>
        /// Loads the item and its history and switches the form to None, its read-only view, so
        /// an open editor is closed and the item is shown read-only.
        /// </summary>
        protected async Task ShowItem(Guid Id)
        {
            // When the lookup returns null, the form mode and history are left exactly as they
            // were.
            selectedDataItem = await InternService.GetByIdAsync(Id);
            if (selectedDataItem != null)
            {
                // History is fetched before the re-render, so the panel shows together with the
                // item.
                await GetWorkOrderesHistory(selectedDataItem.Id);
                StateHasChanged();
                await FullForm.ChangeMode(FormEditorModeEnum.None);
            }
        }

        /// <summary>
        /// Reloads the item and fills in display names for its office and field of study, plus its
        /// quota object. A Guid.Empty id counts as not set, and the lookup for it is skipped.
        /// </summary>
        protected async Task EditItem(Guid Id)
        {
            selectedDataItem = await InternService.GetByIdAsync(Id);
            if (selectedDataItem != null)
            {
                if (selectedDataItem.OfficeId != Guid.Empty)
                {
                    var office = await CategoryService.GetByIdAsync(selectedDataItem.OfficeId);
                    selectedDataItem.OfficeName = office.Title;
                }
                if (selectedDataItem.FieldOfStudyId != Guid.Empty)
                {
                    var FieldOfStudies = await CategoryService.GetByIdAsync(selectedDataItem.FieldOfStudyId);
                    selectedDataItem.FieldOfStudyName = FieldOfStudies.Title;
                }
                if (selectedDataItem.QuotaId != Guid.Empty)
                {
                    var quota = await QuotaService.GetByIdAsync(selectedDataItem.QuotaId);
                    selectedDataItem.Quota = quota;
                }

            }
            // The enriched item is pushed to the form first so its DataItem parameter holds the
            // names and quota before the form switches to Edit mode.
            StateHasChanged();
            await FullForm.ChangeMode(FormEditorModeEnum.Edit);
        }

        /// <summary>
        /// Stores the id first because the dialog's confirm handler, DeleteItemConfirmed, reads
        /// selectedIdToDelete rather than getting an argument.
        /// </summary>
        protected async Task DeleteItem(Guid Id)
        {
            selectedIdToDelete = Id;
            await DeleteConfirmation.Show();
        }

        /// <summary>
        /// Deletes the stored id and reloads the list. On failure nothing is reloaded or cleared,
        /// but the dialog is still hidden.
        /// </summary>
        protected async Task DeleteItemConfirmed()
        {
            bool res = await InternService.DeleteAsync(selectedIdToDelete);
            if (res)
            {
                // After deleting the last row on the final page, PageNo is lowered and the list
                // reloaded, so earlier pages with data stay reachable.
                await GetData();
                // For example, if page 3 held one row and it is deleted, the reload returns no
                // rows. PageNo then drops to 2 and a second reload fills the table.
                if (DataItems?.Count == 0 && pagination.PageNo > 1)
                {
                    pagination.PageNo--;
                    await GetData();
                }
                // The selection is cleared so the form no longer shows the deleted intern.
                selectedDataItem = null;
                selectedIndex = -1;
            }
            DeleteConfirmation.Hide();
        }

        /// <summary>
        /// Fetches one page using the current pagination and filter. A null response keeps the
        /// previous DataItems and totalPages, and a re-render is requested either way.
        /// </summary>
        private async Task GetData()
        {
            // This empty instance is always replaced by the service result on the next line.
            var res = new PaginatedResponse<IList<InternViewModel>>();

            res = await InternService.GetMyInternsPaginatedAsync(pagination, internFilterDto);

            if (res != null)
            {
                DataItems = res.Data;
                totalPages = res.TotalPages;
            }
            StateHasChanged();
        }

        /// <summary>
        /// The pager's number is stored directly as PageNo. It received CurrentPage from PageNo, so
        /// both use the same 1-based numbering.
        /// </summary>
        protected async Task ListPageChanged(int newPageIndex)
        {
            pagination.PageNo = newPageIndex;
            await GetData();
        }

        /// <summary>
        /// Called when the form changes its item. A null item also drops the row highlight, and the
        /// history is cleared in every case so it cannot sit next to a different item.
        /// </summary>
        protected void FormDataItemChanged(InternViewModel e)
        {
            if (e is null)
            {
                selectedIndex = -1;
            }
            selectedDataItem = e;
            itemWorkOrderHistoris = null;
        }

        /// <summary>
        /// Saves the submitted item according to formMode. On success it takes the saved copy,
        /// returns the form to None and reloads the list. A null result leaves the form mode
        /// unchanged and the list unreloaded.
        /// </summary>
        protected async Task Submit(InternViewModel e)
        {
            selectedDataItem = e;
            if (formMode == FormEditorModeEnum.Insert)
            {
                var saved = await InternService.InsertAsync(selectedDataItem);
                if (saved != null)
                {
                    selectedDataItem = saved;
                    // After an insert, the same name and quota lookups as in EditItem fill the
                    // saved copy, so the read-only form shows readable values.
                    if (selectedDataItem.OfficeId != Guid.Empty)
                    {
                        var office = await CategoryService.GetByIdAsync(selectedDataItem.OfficeId);
                        selectedDataItem.OfficeName = office.Title;
                    }
                    if (selectedDataItem.FieldOfStudyId != Guid.Empty)
                    {
                        var FieldOfStudies = await CategoryService.GetByIdAsync(selectedDataItem.FieldOfStudyId);
                        selectedDataItem.FieldOfStudyName = FieldOfStudies.Title;
                    }
                    if (selectedDataItem.QuotaId != Guid.Empty)
                    {
                        var quota = await QuotaService.GetByIdAsync(selectedDataItem.QuotaId);
                        selectedDataItem.Quota = quota;
                    }
                    await FullForm.ChangeMode(FormEditorModeEnum.None);


                    await GetData();
                }
            }
            else
            {
                // The edit branch uses the returned copy as it is, without the name and quota
                // lookups.
                var saved = await InternService.EditAsync(selectedDataItem);
                if (saved != null)
                {
                    selectedDataItem = saved;
                    await FullForm.ChangeMode(FormEditorModeEnum.None);
                    await GetData();
                }
            }
        }


        #region History

        /// <summary>
        /// Null or empty hides the history panel. ShowItem fills it, and NewItem and
        /// FormDataItemChanged clear it.
        /// </summary>
        IList<WorkOrderViewModel> itemWorkOrderHistoris;

        /// <summary>
        /// SourceId is the intern's id; the result replaces the list that was shown before.
        /// </summary>
        private async Task GetWorkOrderesHistory(Guid SourceId)
        {
            itemWorkOrderHistoris = await WorkOrderService.GetHistoryAsync(SourceId);
        }

        #endregion

        #region Render

        /// <summary>
        /// The page tree is built by hand. Each sequence number is a constant tied to one call site
        /// so the renderer can match elements between renders. New calls need their own numbers,
        /// and existing numbers must not be reused.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "container-lg page-container pos-relative");

            builder.OpenComponent<MemberPageHeaderDefault>(2);
            builder.AddAttribute(3, "PageTitle", DataDictionary.Intern);
            builder.AddAttribute(4, "PageDescription", DataDictionary.InternIntroductionManagement);
            builder.CloseComponent();

            // The warning holds a message and a link to the quota capacity page, where the member
            // can see quota details.
            if (memberHasNoQuota)
            {
                builder.OpenComponent<AvAlert>(5);
                builder.AddAttribute(6, "Title", DataDictionary.Warning);
                builder.AddAttribute(7, "ChildContent", (RenderFragment)(alert =>
                {
                    alert.AddContent(8, SystemMessages.Message5115);
                    alert.AddMarkupContent(9, "\r\n");
                    alert.OpenElement(10, "a");
                    alert.AddAttribute(11, "href", "/member/quota-capacity");
                    alert.AddContent(12, DataDictionary.QuotaDesc);
                    alert.CloseElement();
                }));
                builder.CloseComponent();
            }

            // فرم ثبت و ویرایش درخواست کارآموزی
            builder.OpenComponent<InternForm1>(13);
            // The form always receives the current selectedDataItem, so assigning that field and
            // re-rendering is how the page changes what the form shows.
            builder.AddAttribute(14, "DataItem", selectedDataItem);
            builder.AddAttribute(15, "DataItemChanged", EventCallback.Factory.Create<InternViewModel>(this, FormDataItemChanged));
            builder.AddAttribute(16, "OnItemDeleting", EventCallback.Factory.Create<Guid>(this, DeleteItem));
            // Keeps formMode in step with the form so Submit can choose between insert and edit.
            builder.AddAttribute(17, "OnModeChanged", EventCallback.Factory.Create<FormEditorModeEnum>(this, mode => formMode = mode));
            builder.AddAttribute(18, "OnValidSubmit", EventCallback.Factory.Create<InternViewModel>(this, Submit));
            builder.AddAttribute(19, "OfficeList", officeList);
            // FullForm is set only after this component has rendered. The handlers that call
            // ChangeMode are triggered from rendered buttons and form events, which come after
            // that.
            builder.AddComponentReferenceCapture(20, value => FullForm = (InternForm1)value);
            builder.CloseComponent();

            // The null-conditional check means a null history and an empty history both skip the
            // panel.
            if (itemWorkOrderHistoris?.Count > 0)
            {
                builder.OpenComponent<AvPanel>(21);
                builder.AddAttribute(22, "CssClassAdditional", "mb-3");
                builder.AddAttribute(23, "TitleTemplate", (RenderFragment)(title =>
                {
                    title.AddMarkupContent(24, "<i class=\"bi-list me-2\"></i>");
                    title.AddContent(25, DataDictionary.WorkOrderHistory);
                }));
                builder.AddAttribute(26, "ChildContent", (RenderFragment)(content =>
                {
                    content.OpenComponent<WorkOrderHistoryList4>(27);
                    // The panel receives a List copy of the history collection.
                    content.AddAttribute(28, "HistoryWorkOrderItems", itemWorkOrderHistoris.ToList());
                    content.CloseComponent();
                }));
                builder.CloseComponent();
            }

            // A null DataItems means no page has loaded yet, so only the waiting component shows.
            // Once a response arrives, the filter and New button show even when the list is empty.
            if (this.DataItems != null)
            {
                builder.OpenComponent<InternFilter1>(29);
                builder.AddAttribute(30, "OnFilteredData", EventCallback.Factory.Create<InternFilterDto>(this, HandleFilterInterns));
                builder.CloseComponent();

                builder.OpenElement(31, "div");
                builder.AddAttribute(32, "class", "av-data-list mt-3");

                builder.OpenComponent<AvTableHeader>(33);
                builder.AddAttribute(34, "ChildContent", (RenderFragment)(header =>
                {
                    header.OpenComponent<AvNewButton>(35);
                    header.AddAttribute(36, "OnClick", EventCallback.Factory.Create<EventArgs>(this, NewItem));
                    // New requests are blocked while the member has no approved quota, matching
                    // the warning shown above.
                    header.AddAttribute(37, "Disabled", memberHasNoQuota);
                    header.CloseComponent();
                }));
                builder.CloseComponent();

                // An empty page shows the no-data component and hides the pager as well.
                if (DataItems.Count > 0)
                {
                    builder.OpenComponent<AvTable<InternViewModel>>(38);
                    builder.AddAttribute(39, "DataItems", DataItems.ToList());
                    builder.AddAttribute(40, "ShowButtons", false);
                    builder.AddAttribute(41, "SelectedIndex", selectedIndex);
                    // Stores the table's reported row index so the highlight survives later
                    // re-renders.
                    builder.AddAttribute(42, "SelectedIndexChanged", EventCallback.Factory.Create<int>(this, index => selectedIndex = index));
                    builder.AddAttribute(43, "HeaderTemplate", (RenderFragment)(head =>
                    {
                        head.OpenComponent<AvTableHead>(44);
                        head.AddAttribute(45, "Text", DataDictionary.FirstName);
                        head.CloseComponent();
                        head.OpenComponent<AvTableHead>(46);
                        head.AddAttribute(47, "Text", DataDictionary.LastName);
                        head.CloseComponent();
                        head.OpenComponent<AvTableHead>(48);
                        head.AddAttribute(49, "Text", DataDictionary.StudentNumber);
                        head.CloseComponent();
                        head.OpenComponent<AvTableHead>(50);
                        head.AddAttribute(51, "Text", DataDictionary.NationalCode);
                        head.CloseComponent();
                        head.OpenComponent<AvTableHead>(52);
                        head.AddAttribute(53, "Text", DataDictionary.StudyField);
                        head.CloseComponent();
                        head.OpenComponent<AvTableHead>(54);
                        head.AddAttribute(55, "Text", DataDictionary.AcceptanceStatus);
                        head.CloseComponent();
                        head.OpenComponent<AvTableHead>(56);
                        head.AddAttribute(57, "ColumnType", ColumnTypeEnum.ThreeButton);
                        head.CloseComponent();
                    }));
                    // The row template is called once for each intern in DataItems. Its lambdas
                    // capture that intern, so each button acts on its own row's id.
                    builder.AddAttribute(58, "ItemTemplate", (RenderFragment<InternViewModel>)(intern => row =>
                    {
                        row.OpenComponent<AvTableCol>(59);
                        row.AddAttribute(60, "Text", intern.FirstName);
                        row.CloseComponent();
                        row.OpenComponent<AvTableCol>(61);
                        row.AddAttribute(62, "Text", intern.LastName);
                        row.CloseComponent();
                        row.OpenComponent<AvTableCol>(63);
                        row.AddAttribute(64, "Text", intern.StudentNumber);
                        row.CloseComponent();
                        row.OpenComponent<AvTableCol>(65);
                        row.AddAttribute(66, "Text", intern.NationalCode);
                        row.CloseComponent();
                        row.OpenComponent<AvTableCol>(67);
                        row.AddAttribute(68, "Text", intern.FieldOfStudyName);
                        row.CloseComponent();

                        row.OpenComponent<AvTableCol>(69);
                        row.AddAttribute(70, "CssClass", "center");
                        row.AddAttribute(71, "ColumnType", ColumnTypeEnum.Status);
                        row.AddAttribute(72, "ChildContent", (RenderFragment)(status =>
                        {
                            // Each status has its own badge colour. Any value not listed falls to
                            // default and leaves the cell empty.
                            switch (intern.Status)
                            {
                                case InternStatusEnum.CompletionOfInternship:
                                    status.OpenElement(73, "span");
                                    status.AddAttribute(74, "class", "badge text-bg-success");
                                    status.AddContent(75, DataDictionary.CompletionOfInternship);
                                    status.CloseElement();
                                    break;
                                case InternStatusEnum.Reject:
                                    status.OpenElement(76, "span");
                                    status.AddAttribute(77, "class", "badge text-bg-danger");
                                    status.AddContent(78, DataDictionary.Reject);
                                    status.CloseElement();
                                    break;
                                case InternStatusEnum.Closed:
                                    status.OpenElement(79, "span");
                                    status.AddAttribute(80, "class", "badge text-bg-danger");
                                    status.AddContent(81, DataDictionary.Closed);
                                    status.CloseElement();
                                    break;
                                case InternStatusEnum.DontChecked:
                                    status.OpenElement(82, "span");
                                    status.AddAttribute(83, "class", "badge text-bg-warning");
                                    status.AddContent(84, DataDictionary.DontChecked);
                                    status.CloseElement();
                                    break;
                                case InternStatusEnum.InInternProcess:
                                    status.OpenElement(85, "span");
                                    status.AddAttribute(86, "class", "badge text-bg-info");
                                    status.AddContent(87, DataDictionary.InInternProcess);
                                    status.CloseElement();
                                    break;

                                default:
                                    break;
                            }
                        }));
                        row.CloseComponent();

                        row.OpenComponent<AvTableCol>(88);
                        row.AddAttribute(89, "ColumnType", ColumnTypeEnum.ThreeButton);
                        row.AddAttribute(90, "ChildContent", (RenderFragment)(buttons =>
                        {
                            buttons.OpenComponent<AvViewButton>(91);
                            buttons.AddAttribute(92, "IconOnly", true);
                            // Viewing is offered for every row whatever its status.
                            buttons.AddAttribute(93, "OnClick", EventCallback.Factory.Create<EventArgs>(this, () => ShowItem(intern.Id)));
                            buttons.CloseComponent();

                            // Edit and Delete are offered only for rejected requests; every other
                            // status gets just the View button.
                            if (intern.Status == InternStatusEnum.Reject)
                            {
                                buttons.OpenComponent<AvEditButton>(94);
                                buttons.AddAttribute(95, "IconOnly", true);
                                buttons.AddAttribute(96, "OnClick", EventCallback.Factory.Create<EventArgs>(this, () => EditItem(intern.Id)));
                                buttons.CloseComponent();
                                buttons.AddMarkupContent(97, "\r\n");
                                buttons.OpenComponent<AvDeleteButton>(98);
                                buttons.AddAttribute(99, "IconOnly", true);
                                buttons.AddAttribute(100, "OnClick", EventCallback.Factory.Create<EventArgs>(this, () => DeleteItem(intern.Id)));
                                buttons.CloseComponent();
                            }
                        }));
                        row.CloseComponent();
                    }));
                    builder.CloseComponent();

                    // The pager is built only when the current page has rows.
                    builder.OpenComponent<UI.Components.Pagination.AvPagination>(101);
                    builder.AddAttribute(102, "CurrentPage", pagination.PageNo);
                    builder.AddAttribute(103, "TotalPages", totalPages);
                    builder.AddAttribute(104, "SelectedPageChanged", EventCallback.Factory.Create<int>(this, ListPageChanged));
                    builder.CloseComponent();
                }
                else
                {
                    builder.OpenComponent<NoDataDefault>(105);
                    builder.CloseComponent();
                }

                builder.CloseElement();
            }
            else
            {
                builder.OpenComponent<WaitingDefault>(106);
                builder.CloseComponent();
            }

            builder.CloseElement();

            // The dialog sits outside the container div and is always rendered. Its captured
            // reference is what DeleteItem shows and what DeleteItemConfirmed hides.
            builder.OpenComponent<UI.Components.Dialog.AvConfirmationDialog>(107);
            builder.AddAttribute(108, "OnConfirm", EventCallback.Factory.Create(this, DeleteItemConfirmed));
            // Cancel only hides the dialog. selectedIdToDelete keeps its value until the next
            // DeleteItem call overwrites it.
            builder.AddAttribute(109, "OnCancel", EventCallback.Factory.Create(this, () => DeleteConfirmation.Hide()));
            builder.AddAttribute(110, "Title", SystemMessages.Message2001Title);
            builder.AddAttribute(111, "ChildContent", (RenderFragment)(dialog =>
            {
                dialog.AddContent(112, SystemMessages.Message2001);
            }));
            builder.AddComponentReferenceCapture(113, value => DeleteConfirmation = (UI.Components.Dialog.AvConfirmationDialog)value);
            builder.CloseComponent();
        }

        #endregion
    }
}
