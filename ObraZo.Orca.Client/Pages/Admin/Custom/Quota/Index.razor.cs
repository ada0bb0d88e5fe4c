/*
 * Admin page that lists quota records a page at a time and lets the user view one record and then
 * confirm it with counts or reject it. OnInitializedAsync and ListPageChanged set the pagination
 * state and call GetData, which stores the page and redraws. Choosing a row calls ShowItem, which
 * loads the record and its office title into selectedDataItem for the QuotaDetail1 panel. That
 * panel's buttons open the reject dialog or the confirm modal, and those dialogs call HandleReject
 * or HandleConfirm. Both handlers call QuotaService, clear the selection and reload the list. The
 * dialog references used by these handlers are captured during rendering.
 */
using ObraZo.Orca.Client.Component.Core.NoData;
using ObraZo.Orca.Client.Component.Core.PageHeader;
using ObraZo.Orca.Client.Component.Core.Waiting;
using ObraZo.Orca.Client.Component.Custom.Quota;
using ObraZo.Orca.Client.Infrastructure.PageBase;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Layout;
using ObraZo.Orca.Client.Services.Custom;
using ObraZo.Orca.Client.Services.General;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.Helpers.Enum.Custom;
using ObraZo.Orca.Helpers.Infrastructure.Attributes;
using ObraZo.Orca.UI.Common.EnumDefintion;
using ObraZo.Orca.UI.Components.Button;
using ObraZo.Orca.UI.Components.Dialog;
using ObraZo.Orca.UI.Components.Input;
using ObraZo.Orca.UI.Components.Pagination;
using ObraZo.Orca.UI.Components.Table;
using ObraZo.Orca.ViewModels.Base;
using ObraZo.Orca.ViewModels.Custom.Quota;
using ObraZo.Orca.ViewModels.General.Category;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ObraZo.Orca.Client.Pages.Admin.Custom.Quota
{
    /// <summary>
    /// Uses the admin layout, restricts the page with a Roles attribute naming one role, and serves
    /// it at /admin/quota.
    /// </summary>
    [LayoutAttribute(typeof(AdminLayout))]
    [Roles(true, new[] { "UniversityRelationRole" })]
    [Route("/admin/quota")]
    public class Index : AdminPage
    {
        #region 
        // Bound to the confirm modal's number input. It is reset to 0 at the end of every
        // HandleConfirm call, whether or not validation passes.
        private int confirmedQuotaCount;
        private int reservedQuotaCount;
        private Pagination pagination = new Pagination();
        // -1 means no table row is selected. The table reports changes through
        // SelectedIndexChanged, and each handler that clears the selection sets it back to -1.
        private int selectedIndex = -1;
        // Set by ShowItem and passed to QuotaDetail1. HandleConfirm, HandleReject and
        // RenderConfirmForm all read its fields, so it must be loaded before the dialogs act on
        // it.
        private QuotaViewModel selectedDataItem;
        [Inject]
        public QuotaService QuotaService { get; set; }
        [Inject]
        public WebAppSetting WebAppSetting { get; set; }
        // Stays null until the first successful GetData. BuildRenderTree shows the waiting
        // component while it is null.
        private List<QuotaViewModel> DataItems { get; set; }
        // Always starts on page 1, using the page size from the general web app settings, then
        // loads that page.
        protected async override Task OnInitializedAsync()
        {
            pagination.PageNo = 1;
            pagination.PageSize = WebAppSetting.GeneralSettings.DefaultPageSize;
            await GetData();
        }

        // The pagination component passes in the newly chosen page number, and the list is fetched
        // again for that page.
        protected async Task ListPageChanged(int newPageIndex)
        {
            pagination.PageNo = newPageIndex;
            await GetData();
        }

        // Holds the page count from the last non-null response and is passed to AvPagination.
        int totalPages;
        #endregion
        #region handlers

        // Assigned by the reference capture in BuildRenderTree, so it is null until the first
        // render completes.
        AvConfirmationDialog rejectConfirmationDialog;
        // The order is reject on the server, clear the selection, close the dialog, reload, and
        // then clear the highlighted row. Id is read before selectedDataItem is nulled.
        protected async Task HandleReject()
        {
            await QuotaService.Reject(selectedDataItem.Id);
            selectedDataItem = null;
            rejectConfirmationDialog.Hide();
            await GetData();
            selectedIndex = -1;
        }
        AvModalDialog avModalConfirm;

        bool showError = false;
        string errorMessage;

        // Checks the confirmed count before calling the service. For example, with confirmed 0 the
        // method sets the error text and leaves the modal open. With confirmed 5 and reserved 2 it
        // calls Confirm(id, 5, 2), closes the modal and reloads. In both cases both counts then
        // return to 0, so after an error the user must type them again.
        protected async Task HandleConfirm()
        {
            if (confirmedQuotaCount <= 0)
            {
                // Message1014 is filled with the confirmed-count label and the word for zero, and
                // is then shown under the confirmed input.
                errorMessage = string.Format(Translation.SystemMessages.Message1014, Translation.DataDictionary.ConfirmedQuotaCount,Translation.DataDictionary.Zero);
                showError = true;
            }
            else
            {
                showError = false;
                await QuotaService.Confirm(selectedDataItem.Id, confirmedQuotaCount, reservedQuotaCount);
                selectedDataItem = null;
                avModalConfirm.Hide();
                await GetData();
                selectedIndex = -1;
            }
            confirmedQuotaCount = 0;
            reservedQuotaCount = 0;
        }



        // Starts as an empty model and is replaced by the category that ShowItem loads.
        CategoryViewModel officeViewModel = new ();
        // Loads the record by id. If it exists, it looks up the category with the record's
        // OfficeId and copies that category's Title into the record's Office field for display. If
        // the record is not found, selectedDataItem becomes null.
        protected async Task ShowItem(Guid Id)
        {

            selectedDataItem = await QuotaService.GetByIdAsync(Id);

            if (selectedDataItem != null)
            {
                officeViewModel = await CategoryService.GetByIdAsync(selectedDataItem.OfficeId);

                selectedDataItem.Office = officeViewModel.Title;
            }

        }

        // Called from the detail panel's cancel event. It drops the loaded record and clears the
        // row highlight without contacting the server.
        protected void HandleCancel()
        {
            selectedDataItem = null;
            selectedIndex = -1;
        }

        protected async Task HandleopenRejectDialog()
        {
            await rejectConfirmationDialog.Show();
        }

        [Inject]
        public CategoryService CategoryService { get; set; }


        protected async Task HandleOpenConfirmDialog()
        {
            await avModalConfirm.Show();
        }
        #endregion
        #region utilities

        // Fetches the current page from QuotaService. If the response is null, the previous
        // DataItems and totalPages are kept. StateHasChanged is called in either case so the page
        // redraws after the await.
        private async Task GetData()
        {
            // This empty instance is overwritten by the service result on the next line.
            PaginatedResponse<IList<QuotaViewModel>> result = new();

            result = await QuotaService.GetPaginatedAsync(pagination);

            if (result != null)
            {
                // Copies the returned data into a List, which replaces any earlier page.
                DataItems = result.Data.ToList();
                totalPages = result.TotalPages;
            }
            StateHasChanged();
        }
        #endregion
        #region rendering

        // Builds the markup by hand. Each sequence number is a fixed literal, as Blazor's diffing
        // expects. The header and detail panel always render, and the list area switches on the
        // state of DataItems. The two dialogs sit outside the container div and always render, so
        // their references are captured even before they are shown.
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "container-lg pos-relative");

            builder.OpenComponent<AdminPageHeaderDefault>(2);
            builder.AddAttribute(3, "PageTitle", Translation.DataDictionary.Quota);
            builder.AddAttribute(4, "PageDescription", Translation.DataDictionary.QuotaDesc);
            builder.CloseComponent();

            builder.OpenComponent<QuotaDetail1>(5);
            builder.AddAttribute(6, "DataItem", selectedDataItem);
            builder.AddAttribute(7, "OnCancel", EventCallback.Factory.Create(this, HandleCancel));
            builder.AddAttribute(8, "OnConfirm", EventCallback.Factory.Create(this, HandleOpenConfirmDialog));
            builder.AddAttribute(9, "OnReject", EventCallback.Factory.Create(this, HandleopenRejectDialog));
            builder.CloseComponent();

            // There are three states. A null list shows the waiting component. An empty list shows
            // NoDataDefault. Otherwise the table and the pager are shown.
            if (DataItems != null)
            {
                builder.OpenElement(10, "div");
                builder.AddAttribute(11, "class", "av-data-list");
                builder.OpenComponent<AvTableHeader>(12);
                builder.CloseComponent();

                if (DataItems.Count > 0)
                {
                    builder.OpenComponent<AvTable<QuotaViewModel>>(13);
                    builder.AddAttribute(14, "DataItems", DataItems.ToList());
                    builder.AddAttribute(15, "OnItemView", EventCallback.Factory.Create<Guid>(this, ShowItem));
                    builder.AddAttribute(16, "ShowEditButton", false);
                    builder.AddAttribute(17, "ShowDeleteButton", false);
                    builder.AddAttribute(18, "SelectedIndex", selectedIndex);
                    // Stores the row index the table reports, so the highlight survives re-renders
                    // until a handler resets it.
                    builder.AddAttribute(19, "SelectedIndexChanged", EventCallback.Factory.Create<int>(this, value => { selectedIndex = value; }));
                    builder.AddAttribute(20, "HeaderTemplate", (RenderFragment)RenderQuotaTableHeader);
                    // Builds the row fragment for each quota by delegating to RenderQuotaRow with
                    // that row's own builder.
                    builder.AddAttribute(21, "ItemTemplate", (RenderFragment<QuotaViewModel>)(quota => rowBuilder => RenderQuotaRow(rowBuilder, quota)));
                    builder.CloseComponent();

                    builder.OpenComponent<AvPagination>(22);
                    builder.AddAttribute(23, "CurrentPage", pagination.PageNo);
                    builder.AddAttribute(24, "TotalPages", totalPages);
                    builder.AddAttribute(25, "SelectedPageChanged", EventCallback.Factory.Create<int>(this, ListPageChanged));
                    builder.CloseComponent();
                }
                else
                {
                    builder.OpenComponent<NoDataDefault>(26);
                    builder.CloseComponent();
                }
                builder.CloseElement();
            }
            else
            {
                builder.OpenComponent<WaitingDefault>(27);
                builder.CloseComponent();
            }
            builder.CloseElement();

            builder.OpenComponent<AvConfirmationDialog>(28);
            builder.AddAttribute(29, "OnConfirm", EventCallback.Factory.Create(this, HandleReject));
            // Cancelling only hides the dialog; selectedDataItem stays loaded.
            builder.AddAttribute(30, "OnCancel", EventCallback.Factory.Create(this, () => { rejectConfirmationDialog.Hide(); }));
            builder.AddAttribute(31, "ChildContent", (RenderFragment)(contentBuilder =>
                contentBuilder.AddContent(0, string.Format(Translation.SystemMessages.Message2021, Translation.DataDictionary.Quota))));
            builder.AddComponentReferenceCapture(32, component => rejectConfirmationDialog = (AvConfirmationDialog)component);
            builder.CloseComponent();

            builder.OpenComponent<AvModalDialog>(33);
            builder.AddAttribute(34, "IsShowClose", true);
            builder.AddAttribute(35, "Title", Translation.DataDictionary.CheckQuota);
            builder.AddAttribute(36, "OnClose", EventCallback.Factory.Create(this, () => { avModalConfirm.Hide(); }));
            builder.AddAttribute(37, "ChildContent", (RenderFragment)RenderConfirmForm);
            builder.AddComponentReferenceCapture(38, component => avModalConfirm = (AvModalDialog)component);
            builder.CloseComponent();
        }

        // Sequence numbers step by 2 because AddTableHead uses both sequence and sequence + 1.
        private void RenderQuotaTableHeader(RenderTreeBuilder builder)
        {
            AddTableHead(builder, 0, Translation.DataDictionary.Title);
            AddTableHead(builder, 2, Translation.DataDictionary.University);
            AddTableHead(builder, 4, Translation.DataDictionary.StudyField);
            AddTableHead(builder, 6, Translation.DataDictionary.ConfirmedQuotaCount);
            AddTableHead(builder, 8, Translation.DataDictionary.ReservedQuotaCount);
            AddTableHead(builder, 10, Translation.DataDictionary.RequestedQuotaCount);
            AddTableHead(builder, 12, Translation.DataDictionary.Year);
            AddTableHead(builder, 14, Translation.DataDictionary.Status);
        }

        // Adds one AvTableHead whose Text is the given label, using two consecutive sequence
        // numbers.
        private static void AddTableHead(RenderTreeBuilder builder, int sequence, string text)
        {
            builder.OpenComponent<AvTableHead>(sequence);
            builder.AddAttribute(sequence + 1, "Text", text);
            builder.CloseComponent();
        }

        // Fills one table row in the same column order as RenderQuotaTableHeader. University and
        // FieldOfStudy are dereferenced, so each quota must carry both.
        private static void RenderQuotaRow(RenderTreeBuilder builder, QuotaViewModel quota)
        {
            AddTableCol(builder, 0, quota.Title);
            AddTableCol(builder, 2, quota.University.Name);
            AddTableCol(builder, 4, quota.FieldOfStudy.Title);
            AddTableCol(builder, 6, quota.ConfirmedQuotaCount.ToString());
            AddTableCol(builder, 8, quota.ReservedQuotaCount.ToString());
            AddTableCol(builder, 10, quota.RequestedQuotaCount.ToString());
            // The year column shows only the text before the first '/' in StartDatePersian; a
            // value without a slash is shown whole.
            AddTableCol(builder, 12, quota.StartDatePersian.Split('/')[0]);

            // The status cell is centred and renders a badge fragment instead of plain text.
            builder.OpenComponent<AvTableCol>(14);
            builder.AddAttribute(15, "CssClass", "center");
            builder.AddAttribute(16, "ChildContent", (RenderFragment)(statusBuilder => RenderQuotaStatus(statusBuilder, quota.Status)));
            builder.CloseComponent();
        }

        private static void AddTableCol(RenderTreeBuilder builder, int sequence, string text)
        {
            builder.OpenComponent<AvTableCol>(sequence);
            builder.AddAttribute(sequence + 1, "Text", text);
            builder.CloseComponent();
        }

        // Maps the three known statuses to coloured badges. Sequences are spaced by 3 because
        // AddBadge uses three numbers. Any other status value leaves the cell empty.
        private static void RenderQuotaStatus(RenderTreeBuilder builder, QuotaStatusEnum status)
        {
            if (status == QuotaStatusEnum.Approve)
            {
                AddBadge(builder, 0, "badge text-bg-success", Translation.EnumDescription.Confirm);
            }
            else if (status == QuotaStatusEnum.Reject)
            {
                AddBadge(builder, 3, "badge text-bg-danger", Translation.EnumDescription.Reject);
            }
            else if (status == QuotaStatusEnum.DontChecked)
            {
                AddBadge(builder, 6, "badge text-bg-warning", Translation.EnumDescription.DontChecked);
            }
        }

        // Writes a span with the given CSS class around the text, using sequence, sequence + 1 and
        // sequence + 2.
        private static void AddBadge(RenderTreeBuilder builder, int sequence, string cssClass, string text)
        {
            builder.OpenElement(sequence, "span");
            builder.AddAttribute(sequence + 1, "class", cssClass);
            builder.AddContent(sequence + 2, text);
            builder.CloseElement();
        }

        // Content of the confirm modal. It shows the requested count as read-only text, followed
        // by two number inputs that write straight into confirmedQuotaCount and
        // reservedQuotaCount, and then the save and cancel buttons.
        private void RenderConfirmForm(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "av-form-content");

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "row");
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "col-12");
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "mb-3");
            builder.OpenElement(8, "label");
            builder.AddAttribute(9, "for", "RequestedQuotaCount");
            builder.AddContent(10, Translation.DataDictionary.RequestedQuotaCount);
            builder.CloseElement();
            builder.OpenElement(11, "div");
            builder.AddAttribute(12, "class", "form-control");
            // Reads selectedDataItem directly, so it relies on ShowItem having loaded a record.
            builder.AddContent(13, selectedDataItem.RequestedQuotaCount);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(14, "div");
            builder.AddAttribute(15, "class", "row");
            builder.OpenElement(16, "div");
            builder.AddAttribute(17, "class", "col-12");
            builder.OpenElement(18, "div");
            builder.AddAttribute(19, "class", "mb-3");
            builder.OpenElement(20, "label");
            builder.AddContent(21, Translation.DataDictionary.ConfirmedQuotaCount);
            builder.CloseElement();
            builder.OpenComponent<AvInputNumber<int>>(22);
            builder.AddAttribute(23, "Value", confirmedQuotaCount);
            builder.AddAttribute(24, "ValueChanged", EventCallback.Factory.Create<int>(this, value => { confirmedQuotaCount = value; }));
            builder.CloseComponent();
            // Appears only after HandleConfirm rejected a non-positive confirmed count, and is
            // cleared on the next valid attempt.
            if (showError)
            {
                builder.OpenElement(25, "div");
                builder.AddAttribute(26, "class", "form-control-validation");
                builder.OpenElement(27, "div");
                builder.AddAttribute(28, "class", "validation-message");
                builder.AddContent(29, errorMessage);
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(30, "div");
            builder.AddAttribute(31, "class", "col-12");
            builder.OpenElement(32, "div");
            builder.AddAttribute(33, "class", "mb-3");
            builder.OpenElement(34, "label");
            builder.AddContent(35, Translation.DataDictionary.ReservedQuotaCount);
            builder.CloseElement();
            builder.OpenComponent<AvInputNumber<int>>(36);
            builder.AddAttribute(37, "Value", reservedQuotaCount);
            builder.AddAttribute(38, "ValueChanged", EventCallback.Factory.Create<int>(this, value => { reservedQuotaCount = value; }));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(39, "div");
            builder.AddAttribute(40, "class", "box-command");
            builder.OpenComponent<AvSaveButton>(41);
            builder.AddAttribute(42, "SaveMode", FormEditorModeEnum.Edit);
            // Save runs HandleConfirm, which validates, sends the counts and resets them.
            builder.AddAttribute(43, "OnClick", EventCallback.Factory.Create<EventArgs>(this, HandleConfirm));
            builder.CloseComponent();
            builder.OpenComponent<AvCancelButton>(44);
            // Cancel only hides the modal; the typed counts stay as they are until HandleConfirm
            // next runs.
            builder.AddAttribute(45, "OnClick", EventCallback.Factory.Create<EventArgs>(this, () => { avModalConfirm.Hide(); }));
            builder.CloseComponent();
            builder.CloseElement();

            builder.CloseElement();
        }
        #endregion

    }
}
