/*
 * Shows a member's quotas as a paged table, with a QuotaForm1 editor above it, a delete
 * confirmation dialog and a modal for asking to change a quota. On start it loads the office root
 * categories and then the first page of the member's quotas. Every user action arrives as an
 * EventCallback, calls a quota service and then calls GetData, which reloads the university and
 * the current page and queues a re-render. FullForm, DeleteConfirmation and
 * avModalChangeQuotaRequest are set by component reference capture during rendering, so they are
 * null until the first render. SelectedDataItem and changeQuotaRequest are passed to the form as
 * parameters, so whatever the handlers assign is what the form shows on the next render.
 */
using ObraZo.Orca.Client.Infrastructure.PageBase;
using ObraZo.Orca.Client.Services.Custom;
using ObraZo.Orca.Client.Services.General;
using ObraZo.Orca.Helpers.Enum.Custom;
using ObraZo.Orca.Translation;
using ObraZo.Orca.UI.Components.Button;
using ObraZo.Orca.UI.Components.Table;
using ObraZo.Orca.UI.Common.EnumDefintion;
using ObraZo.Orca.UI.Common.Skin;
using ObraZo.Orca.UI.Components.Dialog;
using ObraZo.Orca.UI.Components.Input;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Layout;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.Helpers.Infrastructure.Attributes;
using ObraZo.Orca.ViewModels.General.Category;
using ObraZo.Orca.ViewModels.Custom.Quota;
using ObraZo.Orca.ViewModels.Custom.ChangeQuotaRequest;
using ObraZo.Orca.ViewModels.Custom.University;
using ObraZo.Orca.Client.Component.Custom.Quota;
using ObraZo.Orca.Client.Component.Core.PageHeader;
using ObraZo.Orca.Client.Component.Core.NoData;
using ObraZo.Orca.Client.Component.Core.Waiting;

namespace ObraZo.Orca.Client.Pages.Member.Custom.Quota;

[Route("/member/quota")]
[LayoutAttribute(typeof(MemberLayout))]
[RolesAttribute(false, "MemberRole")]
public class Index : MemberPage
{
    #region Constructor
    public Index()
    {
    }
    #endregion
    #region Properties
    [Inject] public CategoryService CategoryService { get; set; }
    [Inject] public UniversityService UniversityService { get; set; }
    [Inject] public QuotaService QuotaService { get; set; }
    [Inject] public WebAppSetting WebAppSetting { get; set; }
    [Inject] public ChangeQuotaRequestService ChangeQuotaRequestService { get; set; }
    /// <summary>
    /// Reloaded by every GetData call; Submit copies its Id onto the quota being saved, so saving
    /// depends on GetData having run at least once.
    /// </summary>
    private UniversityViewModel university;
    /// <summary>
    /// Stays null until the first fetch returns data, and the render shows WaitingDefault while it
    /// is null. If the service returns null later, the previous page of items is kept.
    /// </summary>
    private IList<QuotaRichViewModel> DataItems;
    private QuotaForm1? FullForm;
    /// <summary>
    /// Passed to the form as QuoteDataItem; setting it to a fetched or saved quota is how the
    /// handlers change what the form displays.
    /// </summary>
    private QuotaViewModel SelectedDataItem;
    /// <summary>
    /// Holds the Id between DeleteItem and DeleteItemConfirmed, because the dialog's OnConfirm
    /// callback carries no argument.
    /// </summary>
    private Guid selectedIdToDelete;
    private AvConfirmationDialog DeleteConfirmation;

    /// <summary>
    /// Taken from the last successful fetch and passed to the pager as TotalPages.
    /// </summary>
    private int QuotaTotalPages;
    #endregion

    #region Events

    private int selectedIndex = -1;
    /// <summary>
    /// Written only by the form's OnModeChanged callback; Submit inserts when it equals Insert and
    /// edits for any other value.
    /// </summary>
    private FormEditorModeEnum formMode;
    /// <summary>
    /// PageNo starts at 1 and is read by GetData on every fetch, so any change to it must come
    /// before the GetData call that should use it.
    /// </summary>
    private Pagination pagination = new Pagination();
    private IList<CategoryViewModel> officeList = new List<CategoryViewModel>();
    private CategoryViewModel officeViewModel = new CategoryViewModel();
    private AvSaveButton saveButton;
    private AvModalDialog avModalChangeQuotaRequest;
    /// <summary>
    /// This and description are bound to the modal's inputs and are never reset, so reopening the
    /// modal shows the values entered last time.
    /// </summary>
    private int quotaRequestedCount;
    private string description;
    private ChangeQuotaRequestViewModel changeQuotaRequestViewModel;
    /// <summary>
    /// Set when the modal opens; the save handler uses it both for the new request and for
    /// reloading the quota and its change request.
    /// </summary>
    private Guid quotaId;
    /// <summary>
    /// Passed to the form as ChangeRequestDataItem; it is null when the shown quota has no change
    /// request.
    /// </summary>
    private ChangeQuotaRequestViewModel changeQuotaRequest;
    private bool isChangeRequested;

    protected override async Task OnInitializedAsync()
    {
        // Pagination must be set before GetData runs, because GetData sends it with the quota
        // query.
        await base.OnInitializedAsync();
        pagination.PageNo = 1;
        pagination.PageSize = WebAppSetting.GeneralSettings.DefaultPageSize;                    
        // Loaded once per page instance and passed to the form as OfficeList; it is not refreshed
        // by GetData.
        officeList = await CategoryService.GetRootCategoriesAsync(Helpers.Enum.General.CategoryPartTypeEnum.Office);
        await GetData();

    }
    /// <summary>
    /// Only switches the form into insert mode; formMode itself is updated when the form raises
    /// OnModeChanged.
    /// </summary>
    protected async Task NewItem()
    {
        await FullForm.ChangeMode(FormEditorModeEnum.Insert);
        
        selectedIndex = -1;

    }

    /// <summary>
    /// Loads the full quota for the form, then uses the ChangeRequested flag of the matching row in
    /// the current page to decide whether to fetch its change request. Single throws if the Id is
    /// not in DataItems.
    /// </summary>
    protected async Task ShowItem(Guid Id)
    {
        SelectedDataItem = await QuotaService.GetByIdAsync(Id);
        if(DataItems.Single(c => c.Id == Id).ChangeRequested)
        {
            changeQuotaRequest = await ChangeQuotaRequestService.GetByQuotaIdAsync(Id);
        }
        else
        {
            // Clearing this stops a change request from a quota viewed earlier from showing with
            // this one.
            changeQuotaRequest = null;
        }

    }

    /// <summary>
    /// Called by the form when its item changes; a null item also resets selectedIndex to -1.
    /// </summary>
    protected void FormDataItemChanged(QuotaViewModel e)
    {
        if (e == null)
        {
            selectedIndex = -1;
        }
        SelectedDataItem = e;
    }

    protected async Task EditItem(Guid Id)
    {
        // The quota is fetched again by Id rather than taken from the list row, because the form
        // works on QuotaViewModel and the rows are QuotaRichViewModel.
        SelectedDataItem = await QuotaService.GetByIdAsync(Id);
        // Queues a render so the form gets the fetched quota as its parameter, then the form is
        // switched to edit mode.
        StateHasChanged();
        await FullForm.ChangeMode(FormEditorModeEnum.Edit);
    }

    protected async Task DeleteItem(Guid Id)
    {
        // The dialog only asks for confirmation; the Id is kept here until OnConfirm calls
        // DeleteItemConfirmed.
        selectedIdToDelete = Id;
        await DeleteConfirmation.Show();
    }

    protected async Task DeleteItemConfirmed()
    {
        if (await QuotaService.DeleteAsync(selectedIdToDelete))
        {
            // After a delete the current page may be empty. Example: page 3 held one quota; once
            // it is deleted page 3 comes back empty, so PageNo becomes 2 and the list is fetched
            // again. When DataItems is null, the comparison with 0 is false and no step back
            // happens.
            await GetData();
            if (DataItems?.Count == 0 && pagination.PageNo > 1)
            {
                pagination.PageNo--;
                await GetData();
            }
            SelectedDataItem = null;
            selectedIndex = -1;
        }

        // The dialog closes whether or not the delete succeeded; on failure the list and selection
        // are left as they were.
        DeleteConfirmation.Hide();
    }

    protected async Task HandleOpenChangeQuotaRequestModal(Guid e)
    {
        // Remembers which quota the request is for before the modal opens; the modal form itself
        // has no quota Id.
        quotaId = e;
        await avModalChangeQuotaRequest.Show();
    }

    protected async Task HandleSaveQuotaRequestChange()
    {
        // Built from the modal's bound fields quotaRequestedCount and description together with
        // the quota Id stored when the modal opened.
        changeQuotaRequestViewModel = new ChangeQuotaRequestViewModel()
        {
            QuotaRequestedCount = quotaRequestedCount,
            Description = description ,
            QuotaId = quotaId

        };
        await ChangeQuotaRequestService.InsertAsync(changeQuotaRequestViewModel);
        // The quota, its change request and the list are all reloaded so that the form and the
        // table show the new request. The result of InsertAsync is not checked before this.
        SelectedDataItem = await QuotaService.GetByIdAsync(quotaId);
        changeQuotaRequest = await ChangeQuotaRequestService.GetByQuotaIdAsync(quotaId);
        await GetData();
        avModalChangeQuotaRequest.Hide();
    }
    #endregion

    #region Main methods
    private async Task GetData()
    {
        // The university is fetched again on every reload, not only once.
        university = await UniversityService.GetUniversityAsync();
        PaginatedResponse<IList<QuotaRichViewModel>> result = new PaginatedResponse<IList<QuotaRichViewModel>>();
        // QuotaStatusEnum.NotDefine is passed as the status argument on every call.
        result = await QuotaService.GetMyQuotasAsync(pagination, QuotaStatusEnum.NotDefine);
        if (result != null)
        {
            DataItems = result.Data;
            QuotaTotalPages = result.TotalPages;
        }
        // Called even when the result is null, so the page re-renders after every fetch attempt.
        StateHasChanged();
    }

    protected async Task Submit(QuotaViewModel e)
    {
        SelectedDataItem = e;
        // Uses the university from the last GetData call; a null university here would throw.
        SelectedDataItem.UniversityId = university.Id;

        if (formMode == FormEditorModeEnum.Insert)
        {
            var saved = await QuotaService.InsertAsync(SelectedDataItem);
            // On a null result the form stays in its current mode and the list is not reloaded.
            if (saved != null)
            {
                SelectedDataItem = saved;
                await FullForm.ChangeMode(FormEditorModeEnum.None);
                await GetData();
            }
        }
        else
        {
            var saved = await QuotaService.EditAsync(SelectedDataItem);
            if (saved != null)
            {                
                SelectedDataItem = saved;
                await FullForm.ChangeMode(FormEditorModeEnum.None);                
                await GetData();
            }
        }
    }

    protected async Task ListPageChanged(int newPageIndex)
    {
        // The pager's page number is stored as is and then fetched.
        pagination.PageNo = newPageIndex;
        await GetData();

    }
    #endregion

    #region Render
    /// <summary>
    /// The render tree is built by hand. Each sequence number marks one fixed place in the code and
    /// must stay the same on every render, because Blazor's diffing compares by these numbers.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "container-lg page-container pos-relative");

        builder.OpenComponent<MemberPageHeaderDefault>(2);
        builder.AddAttribute(3, "PageTitle", DataDictionary.Quota);
        builder.AddAttribute(4, "PageDescription", DataDictionary.QuotaInternRequestInFields);
        builder.CloseComponent();

        builder.OpenComponent<QuotaForm1>(6);
        // These values are read again on every render, so changes the handlers make to
        // SelectedDataItem or changeQuotaRequest reach the form on the next render.
        builder.AddAttribute(7, "QuoteDataItem", SelectedDataItem);
        builder.AddAttribute(8, "ChangeRequestDataItem", changeQuotaRequest);
        builder.AddAttribute(9, "OfficeList", officeList);
        builder.AddAttribute(10, "IsChangeRequested", isChangeRequested);
        builder.AddAttribute(11, "DataItemChanged", EventCallback.Factory.Create<QuotaViewModel>(this, FormDataItemChanged));
        builder.AddAttribute(12, "OnItemDeleting", EventCallback.Factory.Create<Guid>(this, DeleteItem));
        builder.AddAttribute(5, "OnItemEdit", EventCallback.Factory.Create<Guid>(this, EditItem));
        // The form reports each mode change here, and that is the only place formMode is set.
        builder.AddAttribute(13, "OnModeChanged", EventCallback.Factory.Create<FormEditorModeEnum>(this, (FormEditorModeEnum e) => { formMode = e; }));
        builder.AddAttribute(14, "OnValidSubmit", EventCallback.Factory.Create<QuotaViewModel>(this, Submit));
        builder.AddAttribute(15, "OnOpenChangeQuotaRequestModal", EventCallback.Factory.Create<Guid>(this, HandleOpenChangeQuotaRequestModal));
        // Gives the handlers a reference to the form so they can call ChangeMode.
        builder.AddComponentReferenceCapture(16, value => FullForm = (QuotaForm1)value);
        builder.CloseComponent();

        // Three states: null shows a waiting indicator, an empty list shows NoDataDefault, and
        // otherwise the table and the pager are shown. The New button in the table header appears
        // in the last two states.
        if (DataItems != null)
        {
            builder.OpenElement(17, "div");
            builder.AddAttribute(18, "class", "av-data-list mt-3");

            builder.OpenComponent<AvTableHeader>(19);
            builder.AddAttribute(20, "ChildContent", new RenderFragment(header =>
            {
                header.OpenComponent<AvNewButton>(21);
                header.AddAttribute(22, "OnClick", EventCallback.Factory.Create<EventArgs>(this, NewItem));
                header.CloseComponent();
            }));
            builder.CloseComponent();

            if (DataItems.Count > 0)
            {
                builder.OpenComponent<AvTable<QuotaRichViewModel>>(23);
                // The table gets a new list built from DataItems on each render.
                builder.AddAttribute(24, "DataItems", DataItems.ToList());
                builder.AddAttribute(25, "ShowButtons", false);
                builder.AddAttribute(26, "HeaderTemplate", new RenderFragment(BuildTableHeader));
                // Each row is built by BuildTableRow, which gets its own quota through the
                // template argument.
                builder.AddAttribute(47, "ItemTemplate", new RenderFragment<QuotaRichViewModel>(quota => row => BuildTableRow(row, quota)));
                builder.CloseComponent();

                builder.OpenComponent<ObraZo.Orca.UI.Components.Pagination.AvPagination>(95);
                builder.AddAttribute(96, "CurrentPage", pagination.PageNo);
                builder.AddAttribute(97, "TotalPages", QuotaTotalPages);
                builder.AddAttribute(98, "SelectedPageChanged", EventCallback.Factory.Create<int>(this, ListPageChanged));
                builder.CloseComponent();
            }
            else
            {
                builder.OpenComponent<NoDataDefault>(99);
                builder.CloseComponent();
            }

            builder.CloseElement();
        }
        else
        {
            builder.OpenComponent<WaitingDefault>(100);
            builder.CloseComponent();
        }

        builder.CloseElement();

        // Rendered outside the container and regardless of the data state, so DeleteConfirmation
        // is captured even before any data has loaded.
        builder.OpenComponent<AvConfirmationDialog>(102);
        builder.AddAttribute(103, "OnConfirm", EventCallback.Factory.Create(this, DeleteItemConfirmed));
        builder.AddAttribute(104, "OnCancel", EventCallback.Factory.Create(this, () => { DeleteConfirmation.Hide(); }));
        builder.AddAttribute(105, "Title", SystemMessages.Message2001Title);
        builder.AddAttribute(106, "ChildContent", new RenderFragment(content => content.AddContent(107, SystemMessages.Message2001)));
        builder.AddComponentReferenceCapture(108, value => DeleteConfirmation = (AvConfirmationDialog)value);
        builder.CloseComponent();

        // Also always rendered, so avModalChangeQuotaRequest exists before any
        // HandleOpenChangeQuotaRequestModal call.
        builder.OpenComponent<AvModalDialog>(110);
        builder.AddAttribute(111, "IsShowClose", true);
        builder.AddAttribute(112, "Title", DataDictionary.ChangeQuotaRequest);
        builder.AddAttribute(113, "OnClose", EventCallback.Factory.Create(this, () => { avModalChangeQuotaRequest.Hide(); }));
        builder.AddAttribute(114, "ChildContent", new RenderFragment(BuildChangeQuotaRequestForm));
        builder.AddComponentReferenceCapture(158, value => avModalChangeQuotaRequest = (AvModalDialog)value);
        builder.CloseComponent();
    }

    /// <summary>
    /// Seven heads, one for each of the seven cells that BuildTableRow writes, in the same order;
    /// the last head is the two-button column.
    /// </summary>
    private void BuildTableHeader(RenderTreeBuilder header)
    {
        header.OpenComponent<AvTableHead>(27);
        header.AddAttribute(28, "Text", DataDictionary.Title);
        header.CloseComponent();

        header.OpenComponent<AvTableHead>(30);
        header.AddAttribute(31, "Text", DataDictionary.StudyField);
        header.CloseComponent();

        header.OpenComponent<AvTableHead>(33);
        header.AddAttribute(34, "Text", DataDictionary.RequestedQuotaCount);
        header.CloseComponent();

        header.OpenComponent<AvTableHead>(36);
        header.AddAttribute(37, "Text", DataDictionary.ConfirmedQuotaCount);
        header.CloseComponent();

        header.OpenComponent<AvTableHead>(39);
        header.AddAttribute(40, "Text", DataDictionary.ReservedQuotaCount);
        header.CloseComponent();

        header.OpenComponent<AvTableHead>(42);
        header.AddAttribute(43, "Text", DataDictionary.Status);
        header.CloseComponent();

        header.OpenComponent<AvTableHead>(45);
        header.AddAttribute(46, "ColumnType", ColumnTypeEnum.TwoButton);
        header.CloseComponent();
    }

    private void BuildTableRow(RenderTreeBuilder row, QuotaRichViewModel quota)
    {
        row.OpenComponent<AvTableCol>(48);
        row.AddAttribute(49, "Text", quota.Title);
        row.CloseComponent();

        row.OpenComponent<AvTableCol>(51);
        // Needs FieldOfStudy to be non-null on every row, or rendering throws.
        row.AddAttribute(52, "Text", quota.FieldOfStudy.Title);
        row.CloseComponent();

        row.OpenComponent<AvTableCol>(54);
        row.AddAttribute(55, "Text", quota.RequestedQuotaCount.ToString());
        // Cast to the nullable enum so the value matches the column's parameter type, because
        // Blazor does not convert component parameter values.
        row.AddAttribute(56, "TextAlign", (TextAlignEnum?)TextAlignEnum.Center);
        row.CloseComponent();

        // Confirmed and reserved counts appear only when the status is neither DontChecked nor
        // Reject. Example: a rejected quota with ConfirmedQuotaCount 5 still shows "0" in both
        // columns.
        if (quota.Status != QuotaStatusEnum.DontChecked && quota.Status != QuotaStatusEnum.Reject)
        {
            row.OpenComponent<AvTableCol>(57);
            row.AddAttribute(58, "Text", quota.ConfirmedQuotaCount.ToString());
            row.AddAttribute(59, "TextAlign", (TextAlignEnum?)TextAlignEnum.Center);
            row.CloseComponent();

            row.OpenComponent<AvTableCol>(61);
            row.AddAttribute(62, "Text", quota.ReservedQuotaCount.ToString());
            row.AddAttribute(63, "TextAlign", (TextAlignEnum?)TextAlignEnum.Center);
            row.CloseComponent();
        }
        else
        {
            row.OpenComponent<AvTableCol>(64);
            row.AddAttribute(65, "Text", "0");
            row.AddAttribute(66, "TextAlign", (TextAlignEnum?)TextAlignEnum.Center);
            row.CloseComponent();

            row.OpenComponent<AvTableCol>(68);
            row.AddAttribute(69, "Text", "0");
            row.AddAttribute(70, "TextAlign", (TextAlignEnum?)TextAlignEnum.Center);
            row.CloseComponent();
        }

        row.OpenComponent<AvTableCol>(71);
        row.AddAttribute(72, "CssClass", "center");
        row.AddAttribute(73, "ChildContent", new RenderFragment(cell =>
        {
            // Approve, Reject and DontChecked each get a coloured badge; any other status leaves
            // the cell empty.
            switch (quota.Status)
            {
                case QuotaStatusEnum.Approve:
                    cell.OpenElement(74, "span");
                    cell.AddAttribute(75, "class", "badge text-bg-success");
                    cell.AddContent(76, EnumDescription.Confirm);
                    cell.CloseElement();
                    break;
                case QuotaStatusEnum.Reject:
                    cell.OpenElement(77, "span");
                    cell.AddAttribute(78, "class", "badge text-bg-danger");
                    cell.AddContent(79, EnumDescription.Reject);
                    cell.CloseElement();
                    break;
                case QuotaStatusEnum.DontChecked:
                    cell.OpenElement(80, "span");
                    cell.AddAttribute(81, "class", "badge text-bg-warning");
                    cell.AddContent(82, EnumDescription.DontChecked);
                    cell.CloseElement();
                    break;
            }
        }));
        row.CloseComponent();

        row.OpenComponent<AvTableCol>(84);
        row.AddAttribute(85, "ColumnType", ColumnTypeEnum.TwoButton);
        row.AddAttribute(86, "TextAlign", (TextAlignEnum?)TextAlignEnum.End);
        row.AddAttribute(87, "ChildContent", new RenderFragment(cell =>
        {
            cell.OpenComponent<AvViewButton>(88);
            cell.AddAttribute(89, "IconOnly", true);
            // The lambda captures this row's quota, so each row's button acts on its own Id.
            cell.AddAttribute(90, "OnClick", EventCallback.Factory.Create<EventArgs>(this, () => ShowItem(quota.Id)));
            cell.CloseComponent();

            // Quotas with DontChecked status have no delete button, only the view button.
            if (quota.Status != QuotaStatusEnum.DontChecked)
            {
                cell.OpenComponent<AvDeleteButton>(91);
                cell.AddAttribute(92, "IconOnly", true);
                cell.AddAttribute(93, "OnClick", EventCallback.Factory.Create<EventArgs>(this, () => DeleteItem(quota.Id)));
                cell.CloseComponent();
            }
        }));
        row.CloseComponent();
    }

    /// <summary>
    /// Builds the content of the change-request modal. The number and text inputs write straight
    /// into quotaRequestedCount and description through their ValueChanged callbacks.
    /// </summary>
    private void BuildChangeQuotaRequestForm(RenderTreeBuilder form)
    {
        form.OpenElement(115, "div");
        form.AddAttribute(116, "class", "av-form-content");

        form.OpenElement(117, "div");
        form.AddAttribute(118, "class", "mb-3");
        form.OpenElement(119, "label");
        form.AddAttribute(120, "for", "RequestedQuotaCount");
        form.AddContent(121, DataDictionary.RequestedQuotaCount);
        form.CloseElement();
        form.OpenComponent<AvInputNumber<int>>(123);
        form.AddAttribute(124, "Id", "RequestedQuotaCount");
        // MaxLength is passed as a byte so that it matches the input component's parameter type.
        form.AddAttribute(125, "MaxLength", (byte)2);
        form.AddAttribute(126, "Value", quotaRequestedCount);
        form.AddAttribute(127, "ValueChanged", EventCallback.Factory.Create<int>(this, (int value) => { quotaRequestedCount = value; }));
        form.CloseComponent();
        form.OpenElement(129, "div");
        form.AddAttribute(130, "class", "text-muted txt-sm");
        form.AddContent(131, DataDictionary.RequestedQuotaCountHint);
        form.CloseElement();
        form.CloseElement();

        form.OpenElement(133, "div");
        form.AddAttribute(134, "class", "mb-3");
        form.OpenElement(135, "label");
        form.AddAttribute(136, "for", "Description");
        form.AddContent(137, DataDictionary.Description);
        form.CloseElement();
        form.OpenComponent<AvInputTextArea>(139);
        form.AddAttribute(140, "Id", "Description");
        form.AddAttribute(141, "Rows", 4);
        form.AddAttribute(142, "Value", description);
        form.AddAttribute(143, "ValueChanged", EventCallback.Factory.Create<string>(this, (string value) => { description = value; }));
        form.CloseComponent();
        form.OpenElement(145, "div");
        form.AddAttribute(146, "class", "text-muted txt-sm");
        form.AddContent(147, DataDictionary.RequestingNewQuotaReasonHint);
        form.CloseElement();
        form.CloseElement();

        form.OpenElement(149, "div");
        form.AddAttribute(150, "class", "box-command");
        form.OpenComponent<AvButton>(151);
        form.AddAttribute(152, "Mode", ButtonMode.Save);
        form.AddAttribute(153, "OnClick", EventCallback.Factory.Create<EventArgs>(this, HandleSaveQuotaRequestChange));
        // Saving stays disabled while the requested count is 0, which is also its starting value.
        form.AddAttribute(154, "Disabled", quotaRequestedCount == 0);
        form.CloseComponent();
        form.OpenComponent<AvCancelButton>(156);
        // Cancel only hides the modal; the values already entered stay in the fields.
        form.AddAttribute(157, "OnClick", EventCallback.Factory.Create<EventArgs>(this, () => { avModalChangeQuotaRequest.Hide(); }));
        form.CloseComponent();
        form.CloseElement();

        form.CloseElement();
    }
    #endregion
}
