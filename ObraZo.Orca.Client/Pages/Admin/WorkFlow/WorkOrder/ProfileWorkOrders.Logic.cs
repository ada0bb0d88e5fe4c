/*
 * Admin page that lists interactive work orders and lets a reviewer act on one. On initialization
 * the list is loaded and copied into a filtered view; the filter component and the list component
 * write back into page state through callbacks. Picking a row calls ShowItem, which loads the
 * order, the member's details and their history. If the order points to a process task, it also
 * opens a register panel whose component reference is captured while rendering. Submit or Close
 * then reads that register, may change the profile's confirmation through ProfileService, and
 * inserts a follow-up order linked by PreviousWorkOrderId, after which the list is reloaded.
 */
using ObraZo.Orca.Client.Infrastructure.PageBase;
using ObraZo.Orca.Helpers.Enum.Auth;
using ObraZo.Orca.Helpers.Enum.WorkFlow;
using ObraZo.Orca.Helpers.Infrastructure.Attributes;
using ObraZo.Orca.Client.Layout;
using ObraZo.Orca.Client.Services.Auth;
using ObraZo.Orca.Client.Services.WorkFlow.WorkOrder;
using ObraZo.Orca.Translation;
using ObraZo.Orca.UI.Components.Dialog;
using Microsoft.AspNetCore.Components;
using ObraZo.Orca.ViewModels.Auth.General;
using ObraZo.Orca.ViewModels.WorkFlow.WorkOrder;
using ObraZo.Orca.Client.Component.WorkFlow.WorkOrder;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.Client.Component.Auth.Membership;
using ObraZo.Orca.Client.Component.Core.List;
using ObraZo.Orca.Client.Component.Core.NoData;
using ObraZo.Orca.Client.Component.Core.PageHeader;
using ObraZo.Orca.Client.Component.Core.Waiting;
using ObraZo.Orca.UI.Common.Skin;
using ObraZo.Orca.UI.Components.Button;
using ObraZo.Orca.UI.Components.Container;
using Microsoft.AspNetCore.Components.Rendering;

namespace ObraZo.Orca.Client.Pages.Admin.WorkFlow.WorkOrder
{
    [Route("/admin/workorder/profile")]
    [Layout(typeof(AdminLayout))]
    [Roles(true, "ProfileWorkOrderRole")]
    public class ProfileWorkOrders : AdminPage
    {
        /// <summary>
        /// The three injected services carry all data traffic; the page keeps no other store, so
        /// every refresh goes back to WorkOrderService.
        /// </summary>
        [Inject] private ProfileService ProfileService { get; set; }
        [Inject] private WorkOrderService WorkOrderService { get; set; }
        [Inject] private MembershipService MembershipService { get; set; }

        #region Helper
        /// <summary>
        /// Assigned by the reference capture at the end of BuildRenderTree; BlockItem and the
        /// dialog's OnCancel use it.
        /// </summary>
        private AvConfirmationDialog DeleteConfirmation { get; set; }
        /// <summary>
        /// Assigned only while the register panel is rendered, so it stays null until an order with
        /// a process task has been opened.
        /// </summary>
        private WorkOrderRegister WorkOrderRegister { get; set; }
        #endregion

        #region Data
        /// <summary>
        /// Full result of the last load, and the source handed to the filter component.
        /// </summary>
        private List<WorkOrderViewModel> DataItems { get; set; }
        /// <summary>
        /// What the list actually shows; the filter callback replaces it, and null means the first
        /// load has not finished yet.
        /// </summary>
        private List<WorkOrderViewModel> FilteredData { get; set; }

        /// <summary>
        /// Membership details of the selected order's source; a non-null value is what makes the
        /// detail container render.
        /// </summary>
        private MembershipDetailViewModel selectedDataItem { get; set; }
        private WorkOrderViewModel currentWorkOrder { get; set; }

        /// <summary>
        /// Gates the register panel and is set by ShowItem from the order's EndPointProcessTaskID.
        /// </summary>
        private bool showWorkOrder { get; set; } = false;

        /// <summary>
        /// History of the selected source, shown in the history panel and also passed to the
        /// register.
        /// </summary>
        private IList<WorkOrderViewModel> historyList;

        /// <summary>
        /// Row index shared two-way with WorkOrderList; -1 is its starting value.
        /// </summary>
        private int selectedIndex = -1;
        #endregion
        #region Data For Collaboration
        /// <summary>
        /// Written only by the register's OnStatusChanged callback; until then it holds the enum's
        /// default value.
        /// </summary>
        private WorkOrderStatusEnum selectedStatus;
        /// <summary>
        /// Set from the register's step action on DataBound, then overwritten in SubmitWorkOrder on
        /// the Accept path.
        /// </summary>
        private GeneralProfileActionsEnum allowAction { get; set; }

        #endregion

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            // Base initialization runs first; until this load completes FilteredData is null and
            // the waiting indicator is rendered.
            await GetWorkOrderes();
        }


        /// <summary>
        /// Handler for the list's OnSelectedItemIdChanged, so this runs each time a row is chosen.
        /// </summary>
        protected async Task ShowItem(Guid Id)
        {
            // The three awaits run in order, because the membership lookup and the history query
            // both need the SourceId of the loaded order.
            try
            {
                currentWorkOrder = await WorkOrderService.GetByIdAsync(Id);
                //جمع آوری اطلاعات شخصیت حقیقی و حقوقی از سرویس احراز هویت پیشخوان
                selectedDataItem = await MembershipService.GetByIdAsync(currentWorkOrder.SourceId);
                await GetWorkOrderesHistory(currentWorkOrder.SourceId);
                // Both null and Guid.Empty hide the register panel: an order whose
                // EndPointProcessTaskID is Guid.Empty is shown read-only, with its profile and
                // history but no actions.
                showWorkOrder = (currentWorkOrder.EndPointProcessTaskID.HasValue && currentWorkOrder.EndPointProcessTaskID != Guid.Empty);
            }
            catch (Exception ex)
            {
                // Any failure in the three calls ends here with a generic error toast; fields
                // already assigned before the exception keep their new values.
                ToastService.ShowError(SystemMessages.Message9000, SystemMessages.ErrorTitle, null);
            }
        }
        /// <summary>
        /// Clearing selectedDataItem removes the whole detail container, not just the register
        /// panel.
        /// </summary>
        protected void HandleCancel()
        {
            showWorkOrder = false;
            selectedDataItem = null;
        }


        #region Active / DeActive
        protected async Task BlockItem()
        {
            // Only opens the dialog; the close itself runs later through the dialog's OnConfirm,
            // which calls DeleteItemConfirmed.
            await DeleteConfirmation.Show();
        }

        #endregion
        protected void HandleWorkOrderRegisterDataBound()
        {
            // Wired to the register's DataBound callback, so this reads the step action once the
            // register has its data; the integer is cast straight to the enum.
            allowAction = (GeneralProfileActionsEnum)WorkOrderRegister.GetStepAction();
        }
        /// <summary>
        /// Closes the current order by inserting a follow-up order. A Reject status also
        /// unconfirms the user's profile first.
        /// </summary>
        protected async Task CloseWorkOrder()
        {
            // Starts true so that statuses other than Reject skip the profile call and go straight
            // to insertion.
            bool result = true;
            // When validation fails, nothing is saved and no toast is shown here.
            if (WorkOrderRegister.Validate())
            {
                var workOrderData = WorkOrderRegister.GetData();

                // Only a Reject status unconfirms the profile before the order is closed. For
                // any other status, result stays true and the new order is inserted directly.
                if (workOrderData.Status == WorkOrderStatusEnum.Reject)
                {

                    // Only this path sets EndPointUserId, and it points it at the source user of
                    // the order being closed.
                    workOrderData.EndPointUserId = currentWorkOrder.SourceId;
                    Confirmation confirmation = new Confirmation()
                    {
                        Id = currentWorkOrder.SourceId,
                        IsConfirmed = false

                    };
                    // A false result skips insertion and leads to the error toast below.
                    result = await ProfileService.ConfirmProfileAsync(confirmation);
                }

                if (result)
                {
                    // The follow-up order copies its title and source from the selected membership
                    // and links back through PreviousWorkOrderId. The chain therefore depends on
                    // ShowItem having set both currentWorkOrder and selectedDataItem.
                    workOrderData.PartType = ProcessPartTypeEnum.Interactive;
                    workOrderData.Title = selectedDataItem.GetPersonalName();
                    workOrderData.SourceId = selectedDataItem.UserId;
                    workOrderData.PreviousWorkOrderId = currentWorkOrder.Id;

                    // A null result from the insert leaves the panel open and shows no toast.
                    if (await WorkOrderService.InsertAsync(workOrderData) != null)
                    {

                        ToastService.ShowSuccess(SystemMessages.Message4100, SystemMessages.Message4100Title, null);
                        showWorkOrder = false;
                        selectedDataItem = null;
                        // The reload rebuilds FilteredData from the new DataItems, so any filter
                        // applied earlier no longer applies to the list.
                        await GetWorkOrderes();
                    }
                }
                else
                {
                    ToastService.ShowError(SystemMessages.Message4101, SystemMessages.Message4101Title, null);
                }

            }

        }
        protected async Task DeleteItemConfirmed()
        {
            // The dialog is hidden only after CloseWorkOrder has returned, whatever its outcome.
            await CloseWorkOrder();
            DeleteConfirmation.Hide();
        }

        #region Submmit

        protected async Task SubmitWorkOrder()
        {

            if (WorkOrderRegister.Validate())
            {
                var workOrderData = WorkOrderRegister.GetData();
                bool result = true;
                // Accept changes the profile only when the task's action type is OneWayConfirm;
                // other action types keep result true and only insert the order.
                if (workOrderData.Status == WorkOrderStatusEnum.Accept)
                {
                    // This takes the action type from the task in the submitted data, replacing
                    // the value HandleWorkOrderRegisterDataBound stored.
                    allowAction = (GeneralProfileActionsEnum)workOrderData.ProcessTask.ActionType;
                    if (allowAction == GeneralProfileActionsEnum.OneWayConfirm)
                    {
                        Confirmation confirmation = new Confirmation()
                        {
                            Id = currentWorkOrder.SourceId,
                            IsConfirmed = true

                        };
                        result = await ProfileService.ConfirmProfileAsync(confirmation);
                    }

                }

                else if (workOrderData.Status == WorkOrderStatusEnum.Reject || workOrderData.Status == WorkOrderStatusEnum.Expired)
                {

                    Confirmation confirmation = new Confirmation()
                    {
                        Id = currentWorkOrder.SourceId,
                        IsConfirmed = false

                    };
                    result = await ProfileService.ConfirmProfileAsync(confirmation);

                }

                if (result)
                {
                    // This follows the same insertion steps as CloseWorkOrder, except that
                    // EndPointUserId is never set here.
                    workOrderData.PartType = ProcessPartTypeEnum.Interactive;
                    workOrderData.Title = selectedDataItem.GetPersonalName();
                    workOrderData.SourceId = selectedDataItem.UserId;
                    workOrderData.PreviousWorkOrderId = currentWorkOrder.Id;

                    if (await WorkOrderService.InsertAsync(workOrderData) != null)
                    {

                        ToastService.ShowSuccess(SystemMessages.Message4100, SystemMessages.Message4100Title, null);

                        showWorkOrder = false;
                        selectedDataItem = null;
                        await GetWorkOrderes();
                    }
                }
                else
                {
                    ToastService.ShowError(SystemMessages.Message4101, SystemMessages.Message4101Title, null);
                }

            }
        }




        private async Task GetWorkOrderes()
        {
            var data = await WorkOrderService.GetAllByPartTypeAsync(ProcessPartTypeEnum.Interactive);
            // The cast succeeds only if the service returns an actual List instance; any other
            // IList type throws InvalidCastException.
            DataItems = (List<WorkOrderViewModel>)data;
            // A separate copy, so a filtered list from the callback never alters DataItems.
            FilteredData = new(DataItems);
        }
        private async Task GetWorkOrderesHistory(Guid SourceId)
        {
            // History is queried by the member's source id, not by the work order id, so it covers
            // all orders for that source.
            historyList = await WorkOrderService.GetHistoryAsync(SourceId);
        }

        #endregion

        #region Layout

        /// <summary>
        /// The render tree is built by hand. Each sequence number must stay fixed for its call site
        /// so that the diff matches frames between renders.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "pos-relative");
            builder.OpenComponent<AdminPageHeaderDefault>(2);
            builder.AddAttribute(3, "PageTitle", DataDictionary.WorkOrderProfile);
            builder.AddAttribute(4, "PageDescription", DataDictionary.WorkOrderProfileDesc);
            builder.CloseComponent();
            if (selectedDataItem != null)
            {
                builder.OpenComponent<AvContainer>(5);
                builder.AddAttribute(6, "ChildContent", (RenderFragment)(container =>
                {
                    container.OpenComponent<AvPanel>(7);
                    container.AddAttribute(8, "CssClassAdditional", "mb-2");
                    container.AddAttribute(9, "TitleTemplate", (RenderFragment)(title =>
                    {
                        title.AddContent(10, DataDictionary.Profile);
                    }));
                    container.AddAttribute(11, "ChildContent", (RenderFragment)(panel =>
                    {
                        panel.OpenComponent<MembershipInfoViewData2>(12);
                        panel.AddAttribute(13, "DataItem", selectedDataItem);
                        panel.CloseComponent();
                    }));
                    container.CloseComponent();
                    container.AddMarkupContent(14, "\r\n            ");
                    container.OpenComponent<AvPanel>(15);
                    container.AddAttribute(16, "CssClassAdditional", "mb-2");
                    container.AddAttribute(17, "TitleTemplate", (RenderFragment)(title =>
                    {
                        title.AddMarkupContent(18, "<i class=\"bi-list me-2\"></i>");
                        title.AddContent(19, DataDictionary.WorkOrderHistory);
                    }));
                    container.AddAttribute(20, "ChildContent", (RenderFragment)(panel =>
                    {
                        // Both a null history and an empty one fall through to NoDataDefault.
                        if (historyList != null && historyList.Count > 0)
                        {
                            panel.OpenComponent<WorkOrderHistoryList3>(21);
                            panel.AddAttribute(22, "HistoryWorkOrderItems", historyList.ToList());
                            panel.AddAttribute(23, "ViewerUserType", GeneralUserTypeEnum.Admin);
                            panel.CloseComponent();
                        }
                        else
                        {
                            panel.OpenComponent<NoDataDefault>(24);
                            panel.CloseComponent();
                        }
                    }));
                    container.CloseComponent();
                    if (showWorkOrder)
                    {
                        container.OpenComponent<AvPanel>(25);
                        container.AddAttribute(26, "IsCollapsible", false);
                        container.AddAttribute(27, "TitleTemplate", (RenderFragment)(title =>
                        {
                            title.AddContent(28, DataDictionary.WorkOrder);
                        }));
                        container.AddAttribute(29, "ChildContent", (RenderFragment)(panel =>
                        {
                            panel.OpenComponent<WorkOrderRegister>(30);
                            panel.AddAttribute(31, "DataBound", EventCallback.Factory.Create<string>(this, HandleWorkOrderRegisterDataBound));
                            panel.AddAttribute(32, "OnStatusChanged", EventCallback.Factory.Create<WorkOrderStatusEnum>(this, status => selectedStatus = status));
                            // showWorkOrder is true only when EndPointProcessTaskID has a value,
                            // and this .Value relies on that.
                            panel.AddAttribute(33, "ProcessTaskId", currentWorkOrder.EndPointProcessTaskID.Value);
                            panel.AddAttribute(34, "WorkOrderHistory", historyList);
                            panel.AddAttribute(35, "ViewerUserType", GeneralUserTypeEnum.Admin);
                            // Runs after render and assigns the register field used by Submit,
                            // Close and DataBound; before the first render of this panel the field
                            // is null.
                            panel.AddComponentReferenceCapture(36, value => WorkOrderRegister = (WorkOrderRegister)value);
                            panel.CloseComponent();
                            panel.AddMarkupContent(37, "\r\n                        ");
                            panel.OpenElement(38, "div");
                            panel.AddAttribute(39, "class", "box-command");
                            panel.OpenComponent<AvButton>(40);
                            panel.AddAttribute(41, "Type", ButtonTypeEnum.Button);
                            panel.AddAttribute(42, "Text", Buttons.Submit);
                            panel.AddAttribute(43, "Theme", (ThemeTypeEnum?)ThemeTypeEnum.Primary);
                            panel.AddAttribute(44, "IconCssClass", "bi-save-fill");
                            panel.AddAttribute(45, "OnClick", EventCallback.Factory.Create<EventArgs>(this, SubmitWorkOrder));
                            panel.CloseComponent();
                            // The Close button appears only after the register reports Reject
                            // through OnStatusChanged. selectedStatus is not reset when another
                            // order is opened.
                            if (selectedStatus == WorkOrderStatusEnum.Reject)
                            {
                                panel.OpenComponent<AvButton>(46);
                                panel.AddAttribute(47, "Type", ButtonTypeEnum.Button);
                                panel.AddAttribute(48, "Text", Buttons.Close);
                                panel.AddAttribute(49, "Theme", (ThemeTypeEnum?)ThemeTypeEnum.Danger);
                                panel.AddAttribute(50, "IconCssClass", "bi-trash");
                                panel.AddAttribute(51, "OnClick", EventCallback.Factory.Create<EventArgs>(this, BlockItem));
                                panel.CloseComponent();
                            }
                            panel.OpenComponent<AvCancelButton>(52);
                            panel.AddAttribute(53, "OnClick", EventCallback.Factory.Create<EventArgs>(this, () => HandleCancel()));
                            panel.CloseComponent();
                            panel.CloseElement();
                        }));
                        container.CloseComponent();
                    }
                }));
                builder.CloseComponent();
            }
            builder.OpenElement(54, "div");
            builder.AddAttribute(55, "class", "container-fluid");
            builder.OpenComponent<WorkOrderFilter1>(56);
            builder.AddAttribute(57, "DataItems", DataItems);
            // Lets the filter component replace FilteredData; DataItems stays as the unfiltered
            // source.
            builder.AddAttribute(58, "FilteredData", EventCallback.Factory.Create<List<WorkOrderViewModel>>(this, items => FilteredData = items));
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(59, "\r\n    ");
            builder.OpenElement(60, "div");
            builder.AddAttribute(61, "class", "av-data-list my-4");
            builder.OpenComponent<ListHeader1>(62);
            builder.CloseComponent();
            // Null means loading is still in progress, while an empty list means the load finished
            // with no matches.
            if (FilteredData != null)
            {
                if (FilteredData.Count > 0)
                {
                    builder.OpenComponent<WorkOrderList>(63);
                    builder.AddAttribute(64, "DataItems", FilteredData);
                    // Selecting a row triggers ShowItem with that row's id, and the index travels
                    // separately through SelectedIndexChanged.
                    builder.AddAttribute(65, "OnSelectedItemIdChanged", EventCallback.Factory.Create<Guid>(this, ShowItem));
                    builder.AddAttribute(66, "SelectedIndex", selectedIndex);
                    builder.AddAttribute(67, "SelectedIndexChanged", EventCallback.Factory.Create<int>(this, index => selectedIndex = index));
                    builder.CloseComponent();
                }
                else
                {
                    builder.OpenComponent<NoDataDefault>(68);
                    builder.CloseComponent();
                }
            }
            else
            {
                builder.OpenComponent<WaitingDefault>(69);
                builder.CloseComponent();
            }
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(70, "\r\n");
            builder.OpenComponent<AvConfirmationDialog>(71);
            // Confirming the dialog runs the close path; cancelling only hides it.
            builder.AddAttribute(72, "OnConfirm", EventCallback.Factory.Create(this, DeleteItemConfirmed));
            builder.AddAttribute(73, "OnCancel", EventCallback.Factory.Create(this, () => DeleteConfirmation.Hide()));
            builder.AddAttribute(74, "Title", SystemMessages.Message2014Title);
            builder.AddAttribute(75, "ChildContent", (RenderFragment)(dialog =>
            {
                dialog.AddContent(76, SystemMessages.Message2014);
            }));
            // Captures the dialog so that BlockItem can show it and the cancel handler can hide
            // it.
            builder.AddComponentReferenceCapture(77, value => DeleteConfirmation = (AvConfirmationDialog)value);
            builder.CloseComponent();
        }

        #endregion

    }

}
