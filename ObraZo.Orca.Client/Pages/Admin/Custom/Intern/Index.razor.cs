/*
 * Renders an admin page that lists interns in a paginated, filterable table and lets a user open
 * one intern, then start or reject their internship. OnInitializedAsync and every filter, page or
 * action handler go through GetData, which fetches one page from InternService and then fills in
 * office, field-of-study and quota details for each row with further service calls. ShowItem loads
 * a single intern into selectedDataItem, which feeds the detail component; that component's
 * confirm and reject callbacks only open dialogs, and the dialogs' own buttons run the service
 * calls. The render tree is built by hand, and the two dialogs are reached through component
 * references captured during rendering, so Show and Hide work only after the first render.
 */
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Services.Custom;
using ObraZo.Orca.Client.Services.General;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.Helpers.Enum;
using ObraZo.Orca.Helpers.Enum.Custom;
using ObraZo.Orca.Helpers.Infrastructure.Attributes;
using ObraZo.Orca.UI.Components.Dialog;
using ObraZo.Orca.ViewModels.Custom.Intern;
using ObraZo.Orca.ViewModels.General.Category;
using ObraZo.Orca.ViewModels.Custom.Quota;
using ObraZo.Orca.Assistant;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Configuration;
using ObraZo.Orca.Helpers.Enum.General;
using ObraZo.Orca.Translation;
using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.Client.Layout;
using ObraZo.Orca.Client.Infrastructure.PageBase;
using ObraZo.Orca.UI.Components.DropDown;
using ObraZo.Orca.Client.Component.Custom.Intern;
using ObraZo.Orca.Client.Component.Core.PageHeader;
using ObraZo.Orca.Client.Component.Core.NoData;
using ObraZo.Orca.Client.Component.Core.Waiting;
using ObraZo.Orca.UI.Components.Table;
using ObraZo.Orca.UI.Components.Pagination;
using ObraZo.Orca.UI.Components.Input;
using ObraZo.Orca.UI.Components.Button;
using ObraZo.Orca.UI.Common.EnumDefintion;
using Microsoft.AspNetCore.Components.Rendering;

namespace ObraZo.Orca.Client.Pages.Admin.Custom.Intern
{
    /// <summary>
    /// Served at /admin/intern inside AdminLayout; the Roles attribute carries the
    /// UniversityRelationRole name and sets the redirect-to-unauthorized flag.
    /// </summary>
    [Route("/admin/intern")]
    [Layout(typeof(AdminLayout))]
    [Roles(isRedirectToUnauthorized: true, "UniversityRelationRole")]
    public class Index : AdminPage
    {


        [Inject] public InternService InternService { get; set; }
        [Inject] public WebAppSetting WebAppSetting { get; set; }
        [Inject] public QuotaService QuotaService { get; set; }
        [Inject] public CategoryService CategoryService { get; set; }
        [Inject] public IToastService ToastService { get; set; }
        /// <summary>
        /// Holds the page number and size sent with every GetPaginatedAsync call; ListPageChanged
        /// moves PageNo, and a filter change resets it to 1.
        /// </summary>
        Pagination pagination = new Pagination();
        /// <summary>
        /// Stays null until the first non-null page response arrives; the render shows a waiting
        /// indicator while it is null and a no-data component when it is empty.
        /// </summary>
        private List<InternViewModel> DataItems { get; set; }
        /// <summary>
        /// Sent with every page request, so paging through results keeps the current filter.
        /// </summary>
        InternFilterDto internFilterDto = new InternFilterDto();
        AvModalDialog avModalChangeAdminFields;

        /// <summary>
        /// Intern shown in the detail component, or null when none is open; HandleConfirmIntern and
        /// HandleRejectIntern read its Id, so they must run only while an item is selected.
        /// </summary>
        InternViewModel? selectedDataItem;

        CheckStatusEnum selectedCheckInternStatus;

        AcceptanceStatusEnum selectedInternStatus;


        /// <summary>
        /// Page count from the last successful response, passed to the pagination component; it
        /// keeps its old value when a fetch returns null.
        /// </summary>
        int totalPages;

        /// <summary>
        /// Assigned by the reference capture in BuildRenderTree, so it is null until the page has
        /// rendered once.
        /// </summary>
        AvModalDialog confirmDialog;

        AvConfirmationDialog rejectDialog;

        /// <summary>
        /// Unit sub-categories of the selected intern's office, loaded by ShowItem; the unit
        /// dropdown in the confirm dialog is rendered only when this is not null.
        /// </summary>
        IList<CategoryViewModel> unitsRequest;

        /// <summary>
        /// Starts as the intern's saved requested unit and follows the dropdown selection; this
        /// value, not the saved one, goes into the confirmation request.
        /// </summary>
        Guid unitRequestedId;

        string unitsRequestErrorMessage;
        bool unitsRequestHasError;

        /// <summary>
        /// Bound to the manager name input; ShowItem clears it so an entry made for one intern does
        /// not carry over to the next.
        /// </summary>
        string managerName;

        string activityDesc;



        #region RendreeTree
        protected async override Task OnInitializedAsync()
        {
            // Paging is set up before the first fetch, with the page size read from the general
            // web app settings.
            pagination.PageNo = 1;
            pagination.PageSize = WebAppSetting.GeneralSettings.DefaultPageSize;
            await GetData();
        }

        /// <summary>
        /// Replaces the whole filter and reloads. PageNo is reset to 1, so the filtered list is
        /// fetched from its first page.
        /// </summary>
        protected async Task HandleFilterInterns(InternFilterDto e)
        {
            internFilterDto = e;
            pagination.PageNo = 1;
            await GetData();
        }

        protected async Task HandleConfirmIntern()
        {
            // Confirmation moves the intern to InInternProcess and sends the unit, manager name
            // and activity description as they stand in the dialog fields.
            var dto = new InternConfirmationDto
            {
                InternId = selectedDataItem.Id,
                InternStatus = InternStatusEnum.InInternProcess,
                UnitRequestedId = unitRequestedId,
                ActivityDesc = activityDesc,
                ManagerName = managerName
            };
            var confirmationAnswer = await InternService.StartInternshipAsync(dto);

            // A toast appears only when the service reports success; on failure the list is still
            // reloaded and the dialog still closes, with no message.
            if (confirmationAnswer)
            {
                ToastService.ShowSuccess(SystemMessages.Message2235);


            }
            // Reloads first, then clears the selection and closes the dialog.
            await GetData();
            selectedDataItem = null;
            confirmDialog.Hide();
        }

        protected async Task HandleRejectIntern()
        {
            var answer = await InternService.RejectIntern(selectedDataItem.Id, Guid.Empty);
            // As with confirmation, a failed rejection shows nothing; the dialog closes and the
            // list reloads either way.
            if (answer)
                ToastService.ShowWarning(SystemMessages.Message2236);
            rejectDialog.Hide();
            selectedDataItem = null;
            await GetData();
        }



        protected async Task HandleOpenConfirmModal()
        {
            // Only opens the dialog; the internship starts when the dialog's save button calls
            // HandleConfirmIntern.
            await confirmDialog.Show();
        }

        protected async Task HandleOpenRejectModal()
        {
            // Only opens the dialog; the rejection runs from the dialog's OnConfirm callback.
            await rejectDialog.Show();
        }

        protected async Task ListPageChanged(int newPageIndex)
        {
            // Only the page number changes, so the current filter and page size stay as they are.
            pagination.PageNo = newPageIndex;
            await GetData();
        }

        protected async Task ShowItem(Guid Id)
        {
            // Loads a fresh copy of the intern instead of reusing the table row, so the detail
            // view needs its own name and quota lookups.
            selectedDataItem = await InternService.GetByIdAsync(Id);

            // If the intern is not found, selectedDataItem becomes null, nothing else is loaded,
            // and any earlier unitsRequest, managerName and activityDesc values stay as they were.
            if (selectedDataItem != null)
            {
                // Each lookup is skipped when its id is Guid.Empty, which leaves that name or
                // quota unset.
                if (selectedDataItem.OfficeId != Guid.Empty)
                {
                    var office = await CategoryService.GetByIdAsync(selectedDataItem.OfficeId);
                    selectedDataItem.OfficeName = office.Title;
                }
                if (selectedDataItem.FieldOfStudyId != Guid.Empty)
                {
                    var fieldOfStudy = await CategoryService.GetByIdAsync(selectedDataItem.FieldOfStudyId);
                    selectedDataItem.FieldOfStudyName = fieldOfStudy.Title;
                }
                if (selectedDataItem.QuotaId != Guid.Empty)
                {
                    var quota = await QuotaService.GetByIdAsync(selectedDataItem.QuotaId);
                    selectedDataItem.Quota = quota;
                }
                // Units are requested with the intern's OfficeId even when that id is Guid.Empty.
                unitsRequest = await CategoryService
                        .GetSubCategoriesByPartTypeAsync(selectedDataItem.OfficeId, CategoryItemPartTypeEnum.Unit);

                // Preselects the dropdown with the unit the intern asked for, so confirming
                // without a change keeps that unit.
                unitRequestedId = selectedDataItem.UnitRequestedId;
                managerName = null;
                activityDesc = null;
            }

        }

        protected void HandleCancel()
        {
            // Clearing the selection passes null as DataItem to the detail component on the next
            // render.
            selectedDataItem = null;
        }

        /// <summary>
        /// Fetches one page and then runs up to three lookups per row, one after another. For
        /// example, a page of 10 interns that all have an office, field of study and quota makes 1
        /// + 30 requests before the table updates.
        /// </summary>
        private async Task GetData()
        {

            var paginatedData = new PaginatedResponse<IList<InternViewModel>>();
            paginatedData = await InternService.GetPaginatedAsync(pagination, internFilterDto);
            // On a null response, DataItems and totalPages keep their previous values; before the
            // first success this means the waiting indicator stays on screen.
            if (paginatedData != null)
            {
                DataItems = paginatedData.Data.ToList();
                foreach (var item in DataItems)
                {
                    if (item.OfficeId != Guid.Empty)
                    {
                        var office = await CategoryService.GetByIdAsync(item.OfficeId);
                        item.OfficeName = office.Title;
                    }
                    if (item.FieldOfStudyId != Guid.Empty)
                    {
                        var fieldOfStudy = await CategoryService.GetByIdAsync(item.FieldOfStudyId);
                        item.FieldOfStudyName = fieldOfStudy.Title;
                    }
                    if (item.QuotaId != Guid.Empty)
                    {
                        var quota = await QuotaService.GetByIdAsync(item.QuotaId);
                        item.Quota = quota;
                    }
                }
                totalPages = paginatedData.TotalPages;
            }
            // Asks for a render after all lookups finish, including when the response was null.
            StateHasChanged();

        }
        #endregion


        /// <summary>
        /// Stores the chosen check status and the acceptance status that EnumConverter maps it to.
        /// </summary>
        protected void HandleInternChcekcChanged(CheckStatusEnum status)
        {
            selectedCheckInternStatus = status;
            selectedInternStatus = EnumConverter.CheckStatusToAcceptanceStatus(status);
        }

        /// <summary>
        /// Sequence numbers are fixed literals that Blazor uses to diff renders, so each call site
        /// must keep the same number on every render. The helpers use the base number and the next
        /// one or two, which is why successive calls step by 3: AddTableHead(header, 24, …) uses 24
        /// and 25, and the next call starts at 27.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "container-lg pos-relative");

            builder.OpenComponent<AdminPageHeaderDefault>(2);
            builder.AddAttribute(3, "PageTitle", DataDictionary.Intern);
            builder.AddAttribute(4, "PageDescription", DataDictionary.ConfirmInternDesc);
            builder.CloseComponent();

            // The detail component is always rendered and receives null when no intern is
            // selected.
            builder.OpenComponent<InternDetail1>(6);
            builder.AddAttribute(7, "DataItem", selectedDataItem);
            builder.AddAttribute(8, "ShowCancelButton", true);
            builder.AddAttribute(9, "OnCancel", EventCallback.Factory.Create(this, HandleCancel));
            builder.AddAttribute(10, "OnConfirm", EventCallback.Factory.Create(this, HandleOpenConfirmModal));
            builder.AddAttribute(11, "OnReject", EventCallback.Factory.Create(this, HandleOpenRejectModal));
            builder.CloseComponent();

            if (DataItems != null)
            {
                builder.OpenComponent<InternFilter1>(12);
                builder.AddAttribute(13, "OnFilteredData", EventCallback.Factory.Create<InternFilterDto>(this, HandleFilterInterns));
                builder.CloseComponent();

                builder.OpenElement(15, "div");
                builder.AddAttribute(16, "class", "av-data-list");

                builder.OpenComponent<AvTableHeader>(17);
                builder.CloseComponent();

                if (DataItems.Count > 0)
                {
                    builder.OpenComponent<AvTable<InternViewModel>>(18);
                    // Passes a new list built from DataItems to the table.
                    builder.AddAttribute(19, "DataItems", DataItems.ToList());
                    builder.AddAttribute(20, "OnItemView", EventCallback.Factory.Create<Guid>(this, ShowItem));
                    builder.AddAttribute(21, "ShowEditButton", false);
                    builder.AddAttribute(22, "ShowDeleteButton", false);
                    builder.AddAttribute(23, "HeaderTemplate", (RenderFragment)(header =>
                    {
                        AddTableHead(header, 24, DataDictionary.FirstName);
                        AddTableHead(header, 27, DataDictionary.LastName);
                        AddTableHead(header, 30, DataDictionary.StudentNumber);
                        AddTableHead(header, 33, DataDictionary.NationalCode);
                        AddTableHead(header, 36, DataDictionary.University);
                        AddTableHead(header, 39, DataDictionary.StudyField);
                        AddTableHead(header, 42, DataDictionary.Quota);
                        AddTableHead(header, 45, DataDictionary.AcceptanceStatus);
                    }));
                    // Builds one row per intern. University and quota title use null-conditional
                    // access, so they give null text when Quota was not loaded because QuotaId was
                    // Guid.Empty.
                    builder.AddAttribute(47, "ItemTemplate", (RenderFragment<InternViewModel>)(intern => row =>
                    {
                        AddTableCol(row, 48, intern.FirstName);
                        AddTableCol(row, 51, intern.LastName);
                        AddTableCol(row, 54, intern.StudentNumber);
                        AddTableCol(row, 57, intern.NationalCode);
                        AddTableCol(row, 60, intern.Quota?.University?.Name);
                        AddTableCol(row, 63, intern.FieldOfStudyName);
                        AddTableCol(row, 66, intern.Quota?.Title);

                        row.OpenComponent<AvTableCol>(69);
                        row.AddAttribute(70, "CssClass", "center");
                        row.AddAttribute(71, "ChildContent", (RenderFragment)(cell =>
                        {
                            // A status with no case here leaves the status cell empty.
                            switch (intern.Status)
                            {
                                case InternStatusEnum.CompletionOfInternship:
                                    AddBadge(cell, 72, "badge text-bg-success", DataDictionary.CompletionOfInternship);
                                    break;
                                case InternStatusEnum.Reject:
                                    AddBadge(cell, 75, "badge text-bg-danger", DataDictionary.Reject);
                                    break;
                                case InternStatusEnum.Closed:
                                    AddBadge(cell, 78, "badge text-bg-danger", DataDictionary.Closed);
                                    break;
                                case InternStatusEnum.DontChecked:
                                    AddBadge(cell, 81, "badge text-bg-warning", DataDictionary.DontChecked);
                                    break;
                                case InternStatusEnum.InInternProcess:
                                    AddBadge(cell, 84, "badge text-bg-info", DataDictionary.InInternProcess);
                                    break;
                            }
                        }));
                        row.CloseComponent();
                    }));
                    builder.CloseComponent();

                    // Pagination appears only when the current page has rows; an empty result
                    // shows the no-data component without it.
                    builder.OpenComponent<AvPagination>(88);
                    builder.AddAttribute(89, "CurrentPage", pagination.PageNo);
                    builder.AddAttribute(90, "TotalPages", totalPages);
                    builder.AddAttribute(91, "SelectedPageChanged", EventCallback.Factory.Create<int>(this, ListPageChanged));
                    builder.CloseComponent();
                }
                else
                {
                    builder.OpenComponent<NoDataDefault>(92);
                    builder.CloseComponent();
                }

                builder.CloseElement();
            }
            else
            {
                builder.OpenComponent<WaitingDefault>(93);
                builder.CloseComponent();
            }

            builder.CloseElement();

            // The reject dialog is rendered outside the container div on every render, so its
            // captured reference is ready before HandleOpenRejectModal can run.
            builder.OpenComponent<AvConfirmationDialog>(95);
            builder.AddAttribute(96, "OnCancel", EventCallback.Factory.Create(this, () => { rejectDialog.Hide(); }));
            builder.AddAttribute(97, "OnConfirm", EventCallback.Factory.Create(this, HandleRejectIntern));
            builder.AddAttribute(98, "ChildContent", (RenderFragment)(content =>
            {
                // The confirmation text is Message2021 formatted with the Intern label.
                content.AddContent(99, string.Format(SystemMessages.Message2021, DataDictionary.Intern));
            }));
            builder.AddComponentReferenceCapture(100, value => rejectDialog = (AvConfirmationDialog)value);
            builder.CloseComponent();

            builder.OpenComponent<AvModalDialog>(102);
            builder.AddAttribute(103, "Title", DataDictionary.InternConfirme);
            builder.AddAttribute(104, "IsShowClose", true);
            builder.AddAttribute(105, "OnClose", EventCallback.Factory.Create(this, () => { confirmDialog.Hide(); }));
            builder.AddAttribute(106, "ChildContent", (RenderFragment)(form =>
            {
                form.OpenElement(107, "div");
                form.AddAttribute(108, "class", "av-form-content");

                // Before any intern has been opened, unitsRequest is null and the form shows only
                // the manager and activity fields.
                if (unitsRequest != null)
                {
                    form.OpenElement(109, "div");
                    form.AddAttribute(110, "class", "mb-3");
                    form.OpenElement(111, "label");
                    form.AddAttribute(112, "for", "Quota");
                    form.AddContent(113, DataDictionary.RequestedIndustrialUnitForInternship);
                    form.CloseElement();

                    form.OpenComponent<AvDropdown<CategoryViewModel, Guid>>(115);
                    form.AddAttribute(116, "Id", "Quota");
                    form.AddAttribute(117, "IsRequired", true);
                    form.AddAttribute(118, "DataItems", unitsRequest);
                    form.AddAttribute(119, "SelectedValue", unitRequestedId);
                    form.AddAttribute(120, "SelectedValueChanged", EventCallback.Factory.Create<Guid>(this, value => { unitRequestedId = value; }));
                    form.AddAttribute(121, "ShowDefaultFirstItem", false);
                    form.AddAttribute(122, "ItemTemplate", (RenderFragment<CategoryViewModel>)(unit => option =>
                    {
                        option.OpenElement(123, "option");
                        option.AddAttribute(124, "value", unit.Id);
                        // The selected option is matched against selectedDataItem.UnitRequestedId,
                        // so this template needs a selected intern whenever units are loaded.
                        option.AddAttribute(125, "selected", unit.Id == selectedDataItem.UnitRequestedId);
                        option.AddContent(126, unit.Title);
                        option.CloseElement();
                    }));
                    form.CloseComponent();
                    form.CloseElement();
                }

                form.OpenElement(127, "div");
                form.AddAttribute(128, "class", "mb-3");
                form.OpenElement(129, "label");
                form.AddAttribute(130, "for", "ManagerName");
                form.AddContent(131, DataDictionary.ManagerName);
                form.CloseElement();
                form.OpenComponent<AvInputText>(133);
                form.AddAttribute(134, "Id", "ManagerName");
                // Whether the field is required comes from the data annotations on the selected
                // view model's ManagerName property, not from a fixed flag.
                form.AddAttribute(135, "IsRequired", DataAnnotationExtension.GetRequiredFrom(selectedDataItem, "ManagerName"));
                // Limits are 64 characters for the manager name and 4000 for the activity
                // description, with three visible rows for the latter.
                form.AddAttribute(136, "MaxLength", 64);
                form.AddAttribute(137, "Value", managerName);
                form.AddAttribute(138, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { managerName = value; }));
                form.CloseComponent();
                form.CloseElement();

                form.OpenElement(140, "div");
                form.AddAttribute(141, "class", "mb-3");
                form.OpenElement(142, "label");
                form.AddAttribute(143, "for", "ActivityDesc");
                form.AddContent(144, DataDictionary.ActivityDesc);
                form.CloseElement();
                form.OpenComponent<AvInputTextArea>(146);
                form.AddAttribute(147, "Rows", 3);
                form.AddAttribute(148, "Id", "ActivityDesc");
                form.AddAttribute(149, "IsRequired", DataAnnotationExtension.GetRequiredFrom(selectedDataItem, "ActivityDesc"));
                form.AddAttribute(150, "MaxLength", 4000);
                form.AddAttribute(151, "Value", activityDesc);
                form.AddAttribute(152, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { activityDesc = value; }));
                form.CloseComponent();
                form.CloseElement();

                form.OpenElement(154, "div");
                form.AddAttribute(155, "class", "box-command");
                form.OpenComponent<AvSaveButton>(156);
                form.AddAttribute(157, "SaveMode", FormEditorModeEnum.Edit);
                // Saving runs HandleConfirmIntern, which sends the request, reloads the list,
                // clears the selection and hides this dialog.
                form.AddAttribute(158, "OnClick", EventCallback.Factory.Create<EventArgs>(this, HandleConfirmIntern));
                form.CloseComponent();
                form.OpenComponent<AvCancelButton>(160);
                form.AddAttribute(161, "OnClick", EventCallback.Factory.Create<EventArgs>(this, () => { confirmDialog.Hide(); }));
                form.CloseComponent();
                form.CloseElement();

                form.CloseElement();
            }));
            // The captured reference is what HandleOpenConfirmModal and the Hide calls in the
            // close and cancel handlers use.
            builder.AddComponentReferenceCapture(162, value => confirmDialog = (AvModalDialog)value);
            builder.CloseComponent();
        }

        /// <summary>
        /// Adds one table header cell; it uses sequence and sequence + 1, so callers leave a gap of
        /// at least 2 between calls.
        /// </summary>
        private static void AddTableHead(RenderTreeBuilder builder, int sequence, string text)
        {
            builder.OpenComponent<AvTableHead>(sequence);
            builder.AddAttribute(sequence + 1, "Text", text);
            builder.CloseComponent();
        }

        /// <summary>
        /// Adds one table body cell with plain text, using sequence and sequence + 1.
        /// </summary>
        private static void AddTableCol(RenderTreeBuilder builder, int sequence, string text)
        {
            builder.OpenComponent<AvTableCol>(sequence);
            builder.AddAttribute(sequence + 1, "Text", text);
            builder.CloseComponent();
        }

        /// <summary>
        /// Adds a styled span badge, using three numbers from sequence to sequence + 2, which is
        /// why the badge cases step by 3.
        /// </summary>
        private static void AddBadge(RenderTreeBuilder builder, int sequence, string cssClass, string text)
        {
            builder.OpenElement(sequence, "span");
            builder.AddAttribute(sequence + 1, "class", cssClass);
            builder.AddContent(sequence + 2, text);
            builder.CloseElement();
        }
    }
}
