/*
 * Admin page for intern work orders. It loads every work order of the intern part type into a
 * filterable list. Selecting a row loads that order, its intern, the intern's office units, the
 * order history and the process task the order points to. A WorkOrderRegister form then lets staff
 * pick a status. On submit, an Accept status can first confirm the intern, save a chosen unit or
 * store an evaluation, and then a follow-up work order linked through PreviousWorkOrderId is
 * inserted. State lives in page fields shared by the handlers and the hand-built render tree, so
 * the form must have rendered before submit or close can call into it.
 */
using ObraZo.Orca.ViewModels;
using ObraZo.Orca.ViewModels.Base;
using ObraZo.Orca.UI.Components.Dialog;
using ObraZo.Orca.UI.Components.Container;
using ObraZo.Orca.UI.Components.DropDown;
using ObraZo.Orca.UI.Components.Input;
using ObraZo.Orca.UI.Components.Button;
using ObraZo.Orca.UI.Common.Skin;
using ObraZo.Orca.Client.Infrastructure.PageBase;
using ObraZo.Orca.ViewModels.WorkFlow.WorkOrder;
using ObraZo.Orca.ViewModels.WorkFlow.Process;
using ObraZo.Orca.Client.Services.WorkFlow.WorkOrder;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Component.WorkFlow.WorkOrder;
using ObraZo.Orca.Client.Component.Core.PageHeader;
using ObraZo.Orca.Client.Component.Core.NoData;
using ObraZo.Orca.Client.Component.Core.Waiting;
using ObraZo.Orca.Client.Component.Core.List;
using ObraZo.Orca.Client.Component.Custom.Intern;
using ObraZo.Orca.Helpers.Infrastructure.Attributes;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using ObraZo.Orca.Client.Layout;
using ObraZo.Orca.Client.Services.Custom;
using ObraZo.Orca.ViewModels.Custom.Intern;
using ObraZo.Orca.ViewModels.General.Category;
using ObraZo.Orca.Client.Services.General;
using ObraZo.Orca.Translation;
using ObraZo.Orca.Helpers.Enum.Auth;
using ObraZo.Orca.Helpers.Enum.General;
using ObraZo.Orca.Helpers.Enum.WorkFlow;
using ObraZo.Orca.Client.Services.WorkFlow.Process;
using ObraZo.Orca.Helpers.DTO;

namespace ObraZo.Orca.Client.Pages.Admin.WorkFlow.WorkOrder
{
    /// <summary>
    /// Served at the admin intern work order route inside AdminLayout, and tagged with
    /// RolesAttribute for the three listed roles.
    /// </summary>
    [Route("/admin/workorder/intern")]
    [RolesAttribute(true, 
        "OfficeManagerRole",
        "HumanResourcesManagerRole", 
        "UniversityRelationRole"
    )]
    [Layout(typeof(AdminLayout))]
    public class InternWorkOrders : AdminPage
    {
        /// <summary>
        /// WebAppSetting supplies the default page size. The other services load and save interns,
        /// work orders, process tasks and unit categories.
        /// </summary>
        [Inject] private InternService InternService { get; set; }
        [Inject] private WorkOrderService WorkOrderService { get; set; }
        [Inject] private WebAppSetting WebAppSetting { get; set; }
        [Inject] private ProcessTaskService ProcessTaskService { get; set; }
        [Inject] private CategoryService CategoryService { get; set; }

        /// <summary>
        /// Set by the component reference capture in BuildRenderTree. It is null until the first
        /// render has run, and BlockItem and the dialog's cancel handler both dereference it.
        /// </summary>
        private AvConfirmationDialog DeleteConfirmation;
        /// <summary>
        /// Null until GetWorkOrderes completes. While it is null the list area shows a waiting
        /// indicator, and when it is empty it shows a no-data block.
        /// </summary>
        private List<WorkOrderViewModel> workOrders { get; set; }
        /// <summary>
        /// The intern behind the open work order. While it is non-null the detail and history
        /// panels render. HandleCancel and a successful insert set it back to null, which hides
        /// them.
        /// </summary>
        private InternViewModel selectedDataItem { get; set; }
        /// <summary>
        /// The order opened by ShowItem. Its Id becomes PreviousWorkOrderId, and its
        /// StartCompanyInfoId is copied onto any order created from it.
        /// </summary>
        private WorkOrderViewModel currentWorkOrder { get; set; }
        /// <summary>
        /// Loaded from the current order's EndPointProcessTaskID. Only its IsEnableBlock flag is
        /// read, when deciding whether the Close button is shown.
        /// </summary>
        private ProcessTaskViewModel nextProcessTask { get; set; }

        /// <summary>
        /// Gates the work order form panel. It is only consulted while selectedDataItem is
        /// non-null.
        /// </summary>
        private bool showWorkOrder { get; set; } = false;

        /// <summary>
        /// Captured when BuildWorkOrderForm renders the register. Submit, close and the DataBound
        /// handler all call methods on it, so they rely on the form having been rendered at least
        /// once.
        /// </summary>
        private WorkOrderRegister WorkOrderRegister;
        /// <summary>
        /// History of every work order for the selected intern. It is shown in the history panel
        /// and also passed to the register.
        /// </summary>
        private IList<WorkOrderViewModel> itemWorkOrderHistoris;
        /// <summary>
        /// Mirrors the status picked in the register through OnStatusChanged. BuildWorkOrderForm
        /// uses it to choose which extra inputs and buttons to draw.
        /// </summary>
        private WorkOrderStatusEnum selectedStatus;
        /// <summary>
        /// The current step's action, cast from the register's integer action. It is set on
        /// DataBound, and again on submit from the saved task's ActionType.
        /// </summary>
        private InternActionsEnum allowAction;

        #region pagination

        /// <summary>
        /// Only PageSize is assigned here, taken from the general settings during initialization.
        /// </summary>
        private Pagination pagination = new();

        /// <summary>
        /// -1 means no row is selected. The list reports changes back through SelectedIndexChanged,
        /// and cancel or submit reset it to -1.
        /// </summary>
        private int selectedIndex = -1;
        #endregion

        #region sort & search

        /// <summary>
        /// A copy of workOrders that the filter component replaces through its FilteredData
        /// callback. The list renders this copy, not workOrders.
        /// </summary>
        private List<WorkOrderViewModel> FilteredData;

        #endregion

        #region select unit

        /// <summary>
        /// Units under the intern's office, loaded per opened order for the unit dropdown.
        /// </summary>
        private IList<CategoryViewModel> unitsRequest { get; set; }
        /// <summary>
        /// Bound to the dropdown. Guid.Empty matches the dropdown's first "choose" entry and counts
        /// as no choice on submit.
        /// </summary>
        private Guid unitRequestedId;
        private string unitsRequestErrorMessage = string.Empty;
        private bool unitsRequestHasError = false;

        #endregion

        #region evaluateResult

        /// <summary>
        /// Evaluation text and evaluator name are bound to the evaluate inputs and cleared each
        /// time an order is opened. The paired HasError and ErrorMessage fields hold the result of
        /// the checks in SubmitWorkOrder.
        /// </summary>
        private string evaluateDesc;
        private string evaluateDescErrorMessage = string.Empty;
        private bool evaluateDescHasError = false;

        private string evaluatorName;
        private string evaluatorNameErrorMessage = string.Empty;
        private bool evaluatorNameHasError = false;

        #endregion

        /// <summary>
        /// Base initialization runs first, then the page size is set, then the list is fetched.
        /// Until the fetch completes, workOrders stays null and the waiting indicator is rendered.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();

            pagination.PageSize = WebAppSetting.GeneralSettings.DefaultPageSize;

            await GetWorkOrderes();
        }

        /// <summary>
        /// Called by the list with the selected order's Id. Each await fills one piece of page
        /// state, in dependency order: the order, then its task and intern, then the intern's
        /// units, then the history. Any exception from these calls ends in the error toast, and the
        /// form is not shown.
        /// </summary>
        protected async Task ShowItem(Guid Id)
        {
            try
            {
                currentWorkOrder = await WorkOrderService.GetByIdAsync(Id);
                if (currentWorkOrder is not null)
                {
                    // Reads EndPointProcessTaskID.Value directly. A null id throws
                    // InvalidOperationException, which lands in the catch below.
                    nextProcessTask = await ProcessTaskService.GetByIdAsync(currentWorkOrder.EndPointProcessTaskID.Value);
                    selectedDataItem = await InternService.GetByIdAsync(currentWorkOrder.SourceId);

                    // Units are looked up by the intern's OfficeId. The dropdown starts on the
                    // intern's stored UnitRequestedId, so an unchanged choice is not sent again on
                    // submit.
                    unitsRequest = await CategoryService.GetSubCategoriesByPartTypeAsync(selectedDataItem.OfficeId, CategoryItemPartTypeEnum.Unit);
                    unitRequestedId = selectedDataItem.UnitRequestedId;
                    // Evaluation inputs start empty for every opened order, so text typed for one
                    // intern is not carried over to the next.
                    evaluatorName = null;
                    evaluateDesc = null;

                    await GetWorkOrderesHistory(currentWorkOrder.SourceId);
                    // When a form is already open, the flag is cleared and a render is requested
                    // before it is set again. This gives the renderer a pass without the old
                    // register, and the status goes back to Accept.
                    if (showWorkOrder)
                    {
                        selectedStatus = WorkOrderStatusEnum.Accept;
                        showWorkOrder = false;
                        StateHasChanged();
                    }

                    showWorkOrder = true;
                }
            }
            catch (Exception) 
            {
                // A single generic error toast covers failures from any of the loads above. Fields
                // assigned before the failure keep their new values.
                ToastService.ShowError(SystemMessages.Message9000, SystemMessages.ErrorTitle);
            }
        }

        /// <summary>
        /// Hides the form and the detail panels and clears the row selection. Other loaded state
        /// such as currentWorkOrder is left in place.
        /// </summary>
        protected void HandleCancel()
        {
            showWorkOrder = false;
            selectedDataItem = null;
            selectedIndex = -1;
        }

        /// <summary>
        /// Only opens the dialog. The actual close runs in DeleteItemConfirmed when the user
        /// confirms.
        /// </summary>
        protected async Task BlockItem()
        {
            await DeleteConfirmation.Show();
        }
         
        /// <summary>
        /// Runs when the register reports its data is bound. It reads the step action for the
        /// current task and resets the status to Accept, so the unit or evaluation inputs show by
        /// default.
        /// </summary>
        protected void HandleWorkOrderRegisterDataBound()
        {
            allowAction = (InternActionsEnum)WorkOrderRegister.GetStepAction();

            selectedStatus = WorkOrderStatusEnum.Accept;
        }

        /// <summary>
        /// Closes the work order chain for the intern. Nothing happens if the register fails
        /// validation. For a Reject status the intern is first marked unconfirmed. Either way, a
        /// Done order is then inserted after the current one. A failed confirm shows an error toast
        /// and inserts nothing.
        /// </summary>
        protected async Task CloseWorkOrder()
        {
            bool success = true;

            if (WorkOrderRegister.Validate())
            {
                WorkOrderViewModel workOrderDataToSave = WorkOrderRegister.GetData();
                
                // staffconfirn or block the internPerson
                if (workOrderDataToSave.Status == WorkOrderStatusEnum.Reject)
                {
                    // A rejected close is addressed back to the user who started the current
                    // order.
                    workOrderDataToSave.EndPointUserId = currentWorkOrder.StartPointUserId;
                    workOrderDataToSave.Status = WorkOrderStatusEnum.Done;

                    var ConfirmationObj = new Confirmation { Id = currentWorkOrder.SourceId, IsConfirmed = false  };

                    // The ConfirmAsync result decides whether the closing order is inserted. For
                    // any status other than Reject, success stays true and this call is skipped.
                    success = await InternService.ConfirmAsync(ConfirmationObj);
                }

                if (success)
                {
                    //create workorder and awaiting next send
                    workOrderDataToSave.Status = WorkOrderStatusEnum.Done;
                    workOrderDataToSave.PartType = ProcessPartTypeEnum.Intern;
                    // The title here is the intern's LastName alone, unlike SubmitWorkOrder, which
                    // appends the personal name to the register's title.
                    workOrderDataToSave.Title = selectedDataItem.LastName;
                    workOrderDataToSave.SourceId = selectedDataItem.Id;
                    workOrderDataToSave.PreviousWorkOrderId = currentWorkOrder.Id;
                    workOrderDataToSave.StartCompanyInfoId = currentWorkOrder.StartCompanyInfoId;

                    // A null result means nothing was created. In that case no toast is shown and
                    // the form stays open, but the row selection is still reset.
                    var createItem = await WorkOrderService.InsertAsync(workOrderDataToSave, false);
                    if (createItem is not null)
                    {
                        ToastService.ShowSuccess(SystemMessages.Message4100, SystemMessages.Message4100Title);

                        showWorkOrder = false;
                        selectedDataItem = null;

                        await GetWorkOrderes();
                    }
                    selectedIndex = -1;
                }
                else
                {
                    // Reached only when ConfirmAsync returned false.
                    ToastService.ShowError(SystemMessages.Message4101, SystemMessages.Message4101Title);
                }
            }
        }

        /// <summary>
        /// Dialog confirm handler. The close completes before the dialog is hidden, so the dialog
        /// stays up while the service calls run.
        /// </summary>
        protected async Task DeleteItemConfirmed()
        {
            await CloseWorkOrder();

            DeleteConfirmation.Hide();
        }

        /// <summary>
        /// Passes the order to the next step. For an Accept status, the step's action (choose unit or
        /// evaluate) runs first. Any validation failure in that action returns before a work order
        /// is written.
        /// </summary>
        protected async Task SubmitWorkOrder()
        {
            // Clears the evaluation errors from the previous attempt, so the checks below start
            // from empty messages.
            ClearValidation();

            bool success = true;

            // Read before validation and data retrieval. It decides whether an Accept also
            // confirms the intern.
            var isLastStep = WorkOrderRegister.GetIsLastStep();

            if (WorkOrderRegister.Validate())
            {
                WorkOrderViewModel workOrderDataToSave = WorkOrderRegister.GetData();

                // Only an Accept status runs the step action. A return or confirm status goes
                // straight to creating the next work order.
                if (workOrderDataToSave.Status == WorkOrderStatusEnum.Accept) // ignore when send for return or confirm also check if there is not intern evaluateResult data 
                {
                    // The action comes from the saved task's ActionType and replaces the value set
                    // on DataBound.
                    allowAction = (InternActionsEnum)workOrderDataToSave.ProcessTask.ActionType;

                    // On the last step an Accept confirms the intern before the step action runs.
                    // The action step can overwrite this success value, so a successful unit save
                    // after a failed confirm still lets the order be inserted.
                    if (isLastStep)
                    {
                        var Confirm = new Confirmation { Id = currentWorkOrder.SourceId, IsConfirmed = true};

                        success = await InternService.ConfirmAsync(Confirm);
                    }

                    // Only ChooseUnit and Evaluate have cases. Any other action goes straight to
                    // creating the next order.
                    switch (allowAction)
                    {

                        case InternActionsEnum.ChooseUnit:
                            // Guid.Empty is the dropdown's placeholder value. Selecting it is
                            // treated as no unit chosen and stops the submit with a required
                            // message.
                            if(unitRequestedId != Guid.Empty)
                            {
                                // The unit is only sent when it differs from the intern's stored
                                // one. Resubmitting the same unit leaves success as it was, which
                                // is true unless confirm failed.
                                if(unitRequestedId != selectedDataItem.UnitRequestedId)
                                {
                                    var Obj = new ChooseUnitDto()
                                    {
                                        InternId = selectedDataItem.Id,
                                        UnitRequestedId = unitRequestedId,
                                    };

                                    success = await InternService.ChooseUnitAsync(Obj);
                                }
                            }
                            else
                            {
                                unitsRequestHasError = true;
                                unitsRequestErrorMessage = string.Format(SystemMessages.Required, DataDictionary.RequestedIndustrialUnitForInternship);

                                // Returns without inserting a work order. The form stays open
                                // showing the unit error.
                                return;
                            }
                            break;
                        case InternActionsEnum.Evaluate:
                            // Both fields are checked before returning, so both errors can show
                            // together. For example, an empty name with 4001 characters of text
                            // yields a required message for the name and a 4000 max-length message
                            // for the text.
                            if (string.IsNullOrEmpty(evaluatorName))
                            {
                                evaluatorNameHasError = true;
                                evaluatorNameErrorMessage = string.Format(SystemMessages.Required, DataDictionary.EvaluatorName);
                            }
                            else if (evaluatorName.Length > 64)
                            {
                                evaluatorNameHasError = true;
                                // The messages were emptied by ClearValidation and the required
                                // branch is exclusive, so this separator only matters if the
                                // message already holds text.
                                if (!string.IsNullOrEmpty(evaluatorNameErrorMessage))
                                {
                                    evaluatorNameErrorMessage += "<br />";
                                }
                                evaluatorNameErrorMessage += string.Format(SystemMessages.MaxLength, DataDictionary.EvaluatorName, 64);
                            }

                            if (string.IsNullOrEmpty(evaluateDesc))
                            {
                                evaluateDescHasError = true;
                                evaluateDescErrorMessage = string.Format(SystemMessages.Required, DataDictionary.EvaluateDesc);
                            }
                            else if (evaluateDesc.Length > 4000)
                            {
                                evaluateDescHasError = true;
                                if (!string.IsNullOrEmpty(evaluateDescErrorMessage))
                                {
                                    evaluateDescErrorMessage += "<br />";
                                }
                                evaluateDescErrorMessage += string.Format(SystemMessages.MaxLength, DataDictionary.EvaluateDesc, 4000);
                            }

                            // Any evaluation error returns before the evaluation or the work order
                            // is saved.
                            if (evaluatorNameHasError || evaluateDescHasError)
                            {
                                return;
                            }

                            var obj = new EvaluateDto() // add intern evaluateResult object
                            {
                                InternId = selectedDataItem.Id,
                                EvaluatorName = evaluatorName,
                                EvaluateDesc = evaluateDesc
                            };

                            // The result of InsertEvaluate is not checked. success keeps whatever
                            // value it had before this case.
                            await InternService.InsertEvaluate(obj);

                            // Clears the evaluation errors after a successful save, before the
                            // next order is written.
                            ClearValidation();

                            break;
                    };
                }

                // For Return or Confirm statuses, and for Accept with no listed action, success is
                // still true at this point and the order is inserted directly.
                if (success)
                {
                    workOrderDataToSave.PartType = ProcessPartTypeEnum.Intern;
                    // Appends the intern's personal name in parentheses to the title from the
                    // register, so a title "Review" becomes "Review (name)".
                    workOrderDataToSave.Title += $" ({selectedDataItem.GetPersonalName()})";
                    workOrderDataToSave.SourceId = selectedDataItem.Id;
                    workOrderDataToSave.PreviousWorkOrderId = currentWorkOrder.Id;
                    workOrderDataToSave.StartCompanyInfoId = currentWorkOrder.StartCompanyInfoId;

                    // On success the form and detail panels close and the list is reloaded. A null
                    // result leaves the form open with no message.
                    var createItem = await WorkOrderService.InsertAsync(workOrderDataToSave, false);
                    if (createItem is not null)
                    {
                        ToastService.ShowSuccess(SystemMessages.Message4100, SystemMessages.Message4100Title);

                        showWorkOrder = false;
                        selectedDataItem = null;

                        await GetWorkOrderes();
                    }
                    selectedIndex = -1;
                }
                else
                {
                    // Shown when confirm or unit selection reported failure. The form stays open
                    // for another attempt.
                    ToastService.ShowError(SystemMessages.Message4101, SystemMessages.Message4101Title);
                }
            }
        }

        /// <summary>
        /// Replaces both lists with fresh data. The cast requires the service to return a List; any
        /// other IList implementation throws InvalidCastException.
        /// </summary>
        private async Task GetWorkOrderes()
        {
            IList<WorkOrderViewModel> items = await WorkOrderService.GetAllByPartTypeAsync(ProcessPartTypeEnum.Intern);
            workOrders = (List<WorkOrderViewModel>)items;
            // A separate copy, so the filter can swap FilteredData without changing the source
            // list it receives.
            FilteredData = new List<WorkOrderViewModel>(workOrders);
        }

        /// <summary>
        /// History is fetched by the intern's id (the order's SourceId), not by the order id.
        /// </summary>
        private async Task GetWorkOrderesHistory(Guid SourceId)
        {
            itemWorkOrderHistoris = await WorkOrderService.GetHistoryAsync(SourceId);
        }

        /// <summary>
        /// Resets only the evaluation name and text errors. The unit error flag and message are not
        /// touched here.
        /// </summary>
        private void ClearValidation()
        {
            evaluatorNameErrorMessage = string.Empty;
            evaluatorNameHasError = false;

            evaluateDescErrorMessage = string.Empty;
            evaluateDescHasError = false;
        }

        /// <summary>
        /// Sequence numbers are fixed per source position, as Blazor's diffing expects. Branches
        /// that render or skip content each keep their own numbers so the diff stays stable.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "av-container-fluid pos-relative");

            builder.OpenComponent<AdminPageHeaderDefault>(2);
            builder.AddAttribute(3, "PageTitle", DataDictionary.InternCartable);
            builder.AddAttribute(4, "PageDescription", DataDictionary.WorkOrderInternDesc);
            builder.CloseComponent();

            // The detail, history and form panels appear only while an intern is selected. The
            // filter, the list and the dialog always render.
            if (selectedDataItem is not null)
            {
                // intern details
                builder.OpenComponent<AvPanel>(5);
                builder.AddAttribute(6, "CssClassAdditional", "mb-3");
                builder.AddAttribute(7, "TitleTemplate", (RenderFragment)(title =>
                {
                    title.OpenElement(8, "i");
                    title.AddAttribute(9, "class", "bi-person-square me-2");
                    title.CloseElement();
                    title.AddContent(10, DataDictionary.Intern);
                }));
                builder.AddAttribute(11, "ChildContent", (RenderFragment)(content =>
                {
                    content.OpenComponent<InternDetail1>(12);
                    content.AddAttribute(13, "DataItem", selectedDataItem);
                    content.CloseComponent();
                }));
                builder.CloseComponent();

                // work order history
                builder.OpenComponent<AvPanel>(14);
                builder.AddAttribute(15, "CssClassAdditional", "mb-3");
                builder.AddAttribute(16, "TitleTemplate", (RenderFragment)(title =>
                {
                    title.AddMarkupContent(17, "<i class=\"bi-list me-2\"></i>");
                    title.AddContent(18, DataDictionary.WorkOrderHistory);
                }));
                builder.AddAttribute(19, "ChildContent", (RenderFragment)(content =>
                {
                    // The null-conditional check covers a history that has not been loaded yet as
                    // well as an empty one. Both show the no-data block.
                    if (itemWorkOrderHistoris?.Count > 0)
                    {
                        content.OpenComponent<WorkOrderHistoryList3>(20);
                        // Passed as a new List copy, while the register receives the same history
                        // as the original IList.
                        content.AddAttribute(21, "HistoryWorkOrderItems", itemWorkOrderHistoris.ToList());
                        content.AddAttribute(22, "ViewerUserType", GeneralUserTypeEnum.Staff);
                        content.CloseComponent();
                    }
                    else
                    {
                        content.OpenComponent<NoDataDefault>(23);
                        content.CloseComponent();
                    }
                }));
                builder.CloseComponent();

                // The form needs currentWorkOrder's task id. showWorkOrder is only set true after
                // ShowItem has loaded it.
                if (showWorkOrder)
                {
                    // work order form
                    builder.OpenComponent<AvPanel>(24);
                    builder.AddAttribute(25, "IsCollapsible", false);
                    builder.AddAttribute(26, "CssClassAdditional", "mb-3");
                    builder.AddAttribute(27, "TitleTemplate", (RenderFragment)(title =>
                    {
                        title.OpenElement(28, "i");
                        title.AddAttribute(29, "class", "bi-pencil-fill me-2");
                        title.CloseElement();
                        title.AddContent(30, DataDictionary.WorkOrder);
                    }));
                    // The form body is built by BuildWorkOrderForm, which has its own sequence
                    // numbers starting at 0 inside this fragment.
                    builder.AddAttribute(31, "ChildContent", (RenderFragment)BuildWorkOrderForm);
                    builder.CloseComponent();
                }
            }

            builder.OpenElement(32, "div");
            builder.AddAttribute(33, "class", "container-fluid");
            builder.OpenComponent<WorkOrderFilter1>(34);
            builder.AddAttribute(35, "DataItems", workOrders);
            // The filter receives the full list and reports its result through this callback. The
            // list below then renders the filtered copy.
            builder.AddAttribute(36, "FilteredData", EventCallback.Factory.Create<List<WorkOrderViewModel>>(this, items => FilteredData = items));
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(37, "div");
            builder.AddAttribute(38, "class", "av-data-list my-4");
            builder.OpenComponent<ListHeader1>(39);
            builder.CloseComponent();
            // Null means still loading, an empty list means no intern orders, and anything else
            // renders the list.
            if (workOrders is not null)
            {
                if (workOrders.Count > 0)
                {
                    builder.OpenComponent<WorkOrderList>(40);
                    builder.AddAttribute(41, "DataItems", FilteredData);
                    // Row selection calls ShowItem with the order's Id, which loads all the detail
                    // state above.
                    builder.AddAttribute(42, "OnSelectedItemIdChanged", EventCallback.Factory.Create<Guid>(this, ShowItem));
                    builder.AddAttribute(43, "SelectedIndex", selectedIndex);
                    // Two-way binding of the highlighted row. HandleCancel and the save paths
                    // reset it to -1.
                    builder.AddAttribute(44, "SelectedIndexChanged", EventCallback.Factory.Create<int>(this, index => selectedIndex = index));
                    builder.CloseComponent();
                }
                else
                {
                    builder.OpenComponent<NoDataDefault>(45);
                    builder.CloseComponent();
                }
            }
            else
            {
                builder.OpenComponent<WaitingDefault>(46);
                builder.CloseComponent();
            }
            builder.CloseElement();

            builder.CloseElement();

            // Always rendered, so the reference capture has a dialog available for BlockItem once
            // the first render has run.
            builder.OpenComponent<AvConfirmationDialog>(47);
            builder.AddAttribute(48, "OnConfirm", EventCallback.Factory.Create(this, DeleteItemConfirmed));
            builder.AddAttribute(49, "OnCancel", EventCallback.Factory.Create(this, () => { DeleteConfirmation.Hide(); }));
            builder.AddAttribute(50, "Title", SystemMessages.Message2014Title);
            builder.AddAttribute(51, "ChildContent", (RenderFragment)(content => content.AddContent(52, SystemMessages.Message2014)));
            // This capture is how DeleteConfirmation gets its value. It runs during rendering, not
            // at construction.
            builder.AddComponentReferenceCapture(53, value => DeleteConfirmation = (AvConfirmationDialog)value);
            builder.CloseComponent();
        }

        /// <summary>
        /// Renders the register, then the inputs the current step needs, then the command buttons.
        /// What appears depends on selectedStatus, allowAction and nextProcessTask at render time.
        /// </summary>
        private void BuildWorkOrderForm(RenderTreeBuilder form)
        {
            form.OpenComponent<WorkOrderRegister>(0);
            // The register reports when its data is bound. The handler sets allowAction and resets
            // the status to Accept, which decides whether the unit or evaluation inputs are drawn.
            form.AddAttribute(1, "DataBound", EventCallback.Factory.Create<string>(this, HandleWorkOrderRegisterDataBound));
            form.AddAttribute(2, "OnStatusChanged", EventCallback.Factory.Create<WorkOrderStatusEnum>(this, status => selectedStatus = status));
            // The register is built from the task the current order points to, and the same
            // history is passed in.
            form.AddAttribute(3, "ProcessTaskId", currentWorkOrder.EndPointProcessTaskID.Value);
            form.AddAttribute(4, "WorkOrderHistory", itemWorkOrderHistoris);
            form.AddAttribute(5, "ViewerUserType", GeneralUserTypeEnum.Staff);
            // Captures the rendered register so the submit and close handlers can validate it and
            // read its data.
            form.AddComponentReferenceCapture(6, value => WorkOrderRegister = (WorkOrderRegister)value);
            form.CloseComponent();

            // The unit and evaluation inputs appear only while the register's status is Accept.
            // Choosing another status hides them.
            if (selectedStatus == WorkOrderStatusEnum.Accept)
            {
                // The unit picker also waits for unitsRequest to load. Without it no dropdown is
                // drawn, even for a ChooseUnit step.
                if (allowAction == InternActionsEnum.ChooseUnit && unitsRequest is not null)
                {
                    form.OpenElement(7, "div");
                    form.AddAttribute(8, "class", "mb-3");
                    form.OpenElement(9, "label");
                    form.AddAttribute(10, "for", "Quota");
                    form.AddContent(11, DataDictionary.RequestedIndustrialUnitForInternship);
                    form.CloseElement();

                    // The dropdown binds to unitRequestedId. SubmitWorkOrder compares that value
                    // with the intern's stored unit to decide whether to call ChooseUnitAsync.
                    form.OpenComponent<AvDropdown<CategoryViewModel, Guid>>(12);
                    form.AddAttribute(13, "Id", "Quota");
                    form.AddAttribute(14, "IsRequired", true);
                    form.AddAttribute(15, "DataItems", unitsRequest);
                    form.AddAttribute(16, "SelectedValue", unitRequestedId);
                    form.AddAttribute(17, "SelectedValueChanged", EventCallback.Factory.Create<Guid>(this, id => unitRequestedId = id));
                    form.AddAttribute(18, "FirstItemText", DataDictionary.Choose);
                    // The placeholder's value is Guid.Empty, which SubmitWorkOrder treats as a
                    // missing choice.
                    form.AddAttribute(19, "FirstItemValue", Guid.Empty.ToString());
                    form.AddAttribute(20, "ItemTemplate", (RenderFragment<CategoryViewModel>)(unit => option =>
                    {
                        option.OpenElement(21, "option");
                        option.AddAttribute(22, "value", unit.Id);
                        // Marks the intern's stored unit as selected, regardless of the current
                        // value of unitRequestedId.
                        option.AddAttribute(23, "selected", unit.Id == selectedDataItem.UnitRequestedId);
                        option.AddContent(24, unit.Title);
                        option.CloseElement();
                    }));
                    form.CloseComponent();

                    // Set only by the empty-unit check on submit. The unit picker shows this
                    // message while the flag stays true.
                    if (unitsRequestHasError)
                    {
                        form.OpenElement(25, "div");
                        form.AddAttribute(26, "class", "form-control-validation");
                        form.OpenElement(27, "div");
                        form.AddAttribute(28, "class", "validation-message");
                        form.AddContent(29, unitsRequestErrorMessage);
                        form.CloseElement();
                        form.CloseElement();
                    }
                    form.CloseElement();
                }

                // Evaluation inputs are only drawn for an Evaluate step. Their limits of 64 and
                // 4000 characters match the checks in SubmitWorkOrder.
                if (allowAction == InternActionsEnum.Evaluate)
                {
                    form.OpenElement(30, "div");
                    form.AddAttribute(31, "class", "row");
                    form.OpenElement(32, "div");
                    form.AddAttribute(33, "class", "col-12 col-md-6");
                    form.OpenElement(34, "div");
                    form.AddAttribute(35, "class", "mb-3");
                    form.OpenElement(36, "label");
                    form.AddAttribute(37, "for", "EvaluatorName");
                    form.AddContent(38, DataDictionary.EvaluatorName);
                    form.CloseElement();

                    // Input limits are also enforced on submit, so text longer than MaxLength is
                    // still rejected with a message there.
                    form.OpenComponent<AvInputText>(39);
                    form.AddAttribute(40, "Id", "EvaluatorName");
                    form.AddAttribute(41, "IsRequired", true);
                    form.AddAttribute(42, "MaxLength", 64);
                    form.AddAttribute(43, "Value", evaluatorName);
                    form.AddAttribute(44, "ValueChanged", EventCallback.Factory.Create<string>(this, value => evaluatorName = value));
                    form.CloseComponent();

                    if (evaluatorNameHasError)
                    {
                        form.OpenElement(45, "div");
                        form.AddAttribute(46, "class", "form-control-validation");
                        form.OpenElement(47, "div");
                        form.AddAttribute(48, "class", "form-control-validation");
                        form.OpenElement(49, "div");
                        form.AddAttribute(50, "class", "validation-message");
                        form.AddContent(51, evaluatorNameErrorMessage);
                        form.CloseElement();
                        form.CloseElement();
                        form.CloseElement();
                    }
                    form.CloseElement();
                    form.CloseElement();
                    form.CloseElement();

                    form.OpenElement(52, "div");
                    form.AddAttribute(53, "class", "row");
                    form.OpenElement(54, "div");
                    form.AddAttribute(55, "class", "col-12");
                    form.OpenElement(56, "div");
                    form.AddAttribute(57, "class", "mb-3");
                    form.OpenElement(58, "label");
                    form.AddAttribute(59, "for", "EvaluateDesc");
                    form.AddContent(60, DataDictionary.EvaluateDesc);
                    form.CloseElement();

                    form.OpenComponent<AvInputTextArea>(61);
                    form.AddAttribute(62, "Id", "EvaluateDesc");
                    form.AddAttribute(63, "IsRequired", true);
                    form.AddAttribute(64, "MaxLength", 4000);
                    form.AddAttribute(65, "Value", evaluateDesc);
                    form.AddAttribute(66, "ValueChanged", EventCallback.Factory.Create<string>(this, value => evaluateDesc = value));
                    form.CloseComponent();

                    if (evaluateDescHasError)
                    {
                        form.OpenElement(67, "div");
                        form.AddAttribute(68, "class", "form-control-validation");
                        form.OpenElement(69, "div");
                        form.AddAttribute(70, "class", "form-control-validation");
                        form.OpenElement(71, "div");
                        form.AddAttribute(72, "class", "validation-message");
                        form.AddContent(73, evaluateDescErrorMessage);
                        form.CloseElement();
                        form.CloseElement();
                        form.CloseElement();
                    }
                    form.CloseElement();
                    form.CloseElement();
                    form.CloseElement();
                }
            }

            // Submit is always offered. Close is added only under the condition below, and Cancel
            // always follows.
            form.OpenElement(74, "div");
            form.AddAttribute(75, "class", "box-command");

            form.OpenComponent<AvButton>(76);
            form.AddAttribute(77, "Type", ButtonTypeEnum.Button);
            form.AddAttribute(78, "Text", Buttons.Submit);
            form.AddAttribute(79, "Theme", (ThemeTypeEnum?)ThemeTypeEnum.Primary);
            form.AddAttribute(80, "IconCssClass", "bi-save-fill");
            // Submit runs the full step logic, including any unit or evaluation action for an
            // Accept status.
            form.AddAttribute(81, "OnClick", EventCallback.Factory.Create<EventArgs>(this, SubmitWorkOrder));
            form.CloseComponent();

            // The Close button appears only when Reject is chosen and the next process task permits
            // blocking. It opens the confirmation dialog rather than closing the order directly.
            if (selectedStatus == WorkOrderStatusEnum.Reject && nextProcessTask.IsEnableBlock)
            {
                form.OpenComponent<AvButton>(82);
                form.AddAttribute(83, "Type", ButtonTypeEnum.Button);
                form.AddAttribute(84, "Text", Buttons.Close);
                form.AddAttribute(85, "Theme", (ThemeTypeEnum?)ThemeTypeEnum.Danger);
                form.AddAttribute(86, "IconCssClass", "bi-x-circle-fill");
                form.AddAttribute(87, "OnClick", EventCallback.Factory.Create<EventArgs>(this, BlockItem));
                form.CloseComponent();
            }

            // Cancel only hides the form and details. No service is called.
            form.OpenComponent<AvCancelButton>(88);
            form.AddAttribute(89, "OnClick", EventCallback.Factory.Create<EventArgs>(this, HandleCancel));
            form.CloseComponent();

            form.CloseElement();
        }
    }
}
