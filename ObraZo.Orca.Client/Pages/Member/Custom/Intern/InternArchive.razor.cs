/*
 * Shows the current member's interns as a paginated, filterable table, and shows the details of
 * one intern when the member picks it. The list request always combines two pieces of state,
 * internsPagination and internFilterDto. Startup, the filter handler and the page handler each
 * change that state and then call GetInterns. The view button in each row calls ShowItem, which
 * loads that intern and then its work order history. The page then draws two panels above the
 * list. While interns is still null, only a waiting indicator shows in place of the list.
 */
namespace ObraZo.Orca.Client.Pages.Member.Custom.Intern
{
    using ObraZo.Orca.Client.Component.Core.NoData;
    using ObraZo.Orca.Client.Component.Core.PageHeader;
    using ObraZo.Orca.Client.Component.Core.Waiting;
    using ObraZo.Orca.Client.Component.Custom.Intern;
    using ObraZo.Orca.Client.Component.WorkFlow.WorkOrder;
    using ObraZo.Orca.Client.Infrastructure.PageBase;
    using ObraZo.Orca.Client.Infrastructure.Setting;
    using ObraZo.Orca.Client.Layout;
    using ObraZo.Orca.Client.Services.Custom;
    using ObraZo.Orca.Client.Services.WorkFlow.WorkOrder;
    using ObraZo.Orca.Helpers.DTO;
    using ObraZo.Orca.Helpers.Enum.Custom;
    using ObraZo.Orca.Helpers.Infrastructure.Attributes;
    using ObraZo.Orca.Translation;
    using ObraZo.Orca.UI.Components.Button;
    using ObraZo.Orca.UI.Components.Container;
    using ObraZo.Orca.UI.Components.Pagination;
    using ObraZo.Orca.UI.Components.Table;
    using ObraZo.Orca.ViewModels.Custom.Intern;
    using ObraZo.Orca.ViewModels.WorkFlow.WorkOrder;
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Rendering;

    [Route("/member/intern-archive")]
    [Roles(false, "MemberRole")]
    [Layout(typeof(MemberLayout))]
    public class InternArchive : MemberPage
    {
        /// <summary>
        /// Stays null until a row's view button loads an intern; while it is set, the detail and
        /// history panels render.
        /// </summary>
        private InternViewModel? selectedDataItem;
        /// <summary>
        /// Null means no list has arrived yet, and the waiting component shows. An empty list shows
        /// the filter and the no-data component.
        /// </summary>
        private IList<InternViewModel>? interns;
        /// <summary>
        /// Work order history of the selected intern. Null or empty both render the no-data
        /// component inside the history panel.
        /// </summary>
        private IList<WorkOrderViewModel>? itemWorkOrderHistoris;
        /// <summary>
        /// Taken from the last non-null list response and passed to AvPagination.
        /// </summary>
        private int internsTotalPages;
        /// <summary>
        /// A value of -1 means no table row is selected. The table reports changes through
        /// SelectedIndexChanged, and the stored value is passed back on the next render.
        /// </summary>
        private int selectedIndex = -1;
        private Pagination internsPagination = new();
        private InternFilterDto internFilterDto = new();

        #region [- Inject -]

        [Inject]
        private InternService InternService { get; set; } = default!;

        [Inject]
        private WorkOrderService WorkOrderService { get; set; } = default!;

        [Inject]
        private WebAppSetting WebAppSetting { get; set; } = default!;

        #endregion [- Inject -]

        protected override async Task OnInitializedAsync()
        {
            // The page size must be set before the first fetch, because GetInterns sends
            // internsPagination as it stands.
            this.internsPagination.PageSize = this.WebAppSetting.GeneralSettings.DefaultPageSize;

            await this.GetInterns();
        }

        /// <summary>
        /// A new filter replaces the old one whole. PageNo goes back to its initial value, so the
        /// results come back from the first page.
        /// </summary>
        protected async Task HandleFilterInterns(InternFilterDto e)
        {
            this.internFilterDto = e;
            this.internsPagination.PageNo = new Pagination().PageNo;
            await this.GetInterns();
        }

        /// <summary>
        /// If GetByIdAsync returns null, selectedDataItem becomes null, the panels disappear and no
        /// history is requested. The history field keeps its earlier value, but it is not drawn.
        /// </summary>
        protected async Task ShowItem(Guid id)
        {
            this.selectedDataItem = await this.InternService.GetByIdAsync(id);
            if (this.selectedDataItem != null)
            {
                await this.GetWorkOrderesHistory(this.selectedDataItem.Id);
            }
        }

        /// <summary>
        /// Only the page number changes, so the current filter stays in effect for the new page.
        /// </summary>
        protected async Task InternsListPageChanged(int newPageIndex)
        {
            this.internsPagination.PageNo = newPageIndex;
            await this.GetInterns();
        }

        /// <summary>
        /// A null response leaves interns and internsTotalPages as they were, so a failed first
        /// load keeps the waiting indicator on screen. StateHasChanged is called either way.
        /// </summary>
        private async Task GetInterns()
        {
            PaginatedResponse<IList<InternViewModel>> response = new();

            response = await this.InternService.GetMyInternsPaginatedAsync(this.internsPagination, this.internFilterDto);

            if (response is not null)
            {
                this.interns = response.Data;
                this.internsTotalPages = response.TotalPages;
            }

            this.StateHasChanged();
        }

        private async Task GetWorkOrderesHistory(Guid SourceId)
        {
            this.itemWorkOrderHistoris = await this.WorkOrderService.GetHistoryAsync(SourceId);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "av-container-fluid pos-relative");

            builder.OpenComponent<AdminPageHeaderDefault>(2);
            builder.AddAttribute(3, "PageTitle", DataDictionary.InternArchive);
            builder.AddAttribute(4, "PageDescription", DataDictionary.InternArchiveDesc);
            builder.CloseComponent();

            // Both panels depend on the same selected intern, so they appear and disappear
            // together.
            if (this.selectedDataItem is not null)
            {
                builder.OpenComponent<AvPanel>(5);
                builder.AddAttribute(6, "CssClassAdditional", "mb-3");
                builder.AddAttribute(7, "TitleTemplate", (RenderFragment)this.RenderInternTitle);
                builder.AddAttribute(8, "ChildContent", (RenderFragment)this.RenderInternDetail);
                builder.CloseComponent();

                builder.OpenComponent<AvPanel>(9);
                builder.AddAttribute(10, "CssClassAdditional", "mb-3");
                builder.AddAttribute(11, "TitleTemplate", (RenderFragment)this.RenderHistoryTitle);
                builder.AddAttribute(12, "ChildContent", (RenderFragment)this.RenderHistory);
                builder.CloseComponent();
            }

            // The filter is hidden until the first list arrives, so it cannot be used while
            // interns is still null.
            if (this.interns is not null)
            {
                builder.OpenComponent<InternFilter1>(13);
                builder.AddAttribute(14, "OnFilteredData", EventCallback.Factory.Create<InternFilterDto>(this, this.HandleFilterInterns));
                builder.CloseComponent();

                builder.OpenElement(15, "div");
                builder.AddAttribute(16, "class", "av-data-list mt-3");

                builder.OpenComponent<AvTableHeader>(17);
                builder.CloseComponent();

                if (this.interns.Count > 0)
                {
                    builder.OpenComponent<AvTable<InternViewModel>>(18);
                    builder.AddAttribute(19, "DataItems", this.interns.ToList());
                    builder.AddAttribute(20, "ShowButtons", false);
                    builder.AddAttribute(21, "SelectedIndex", this.selectedIndex);
                    // Only the local index is stored. Selecting a row does not load details; that
                    // happens only through the view button.
                    builder.AddAttribute(22, "SelectedIndexChanged", EventCallback.Factory.Create<int>(this, (int value) => { this.selectedIndex = value; }));
                    builder.AddAttribute(23, "HeaderTemplate", (RenderFragment)this.RenderTableHeader);
                    // Each intern becomes a fragment that writes its cells through RenderInternRow
                    // into the builder the table supplies.
                    builder.AddAttribute(24, "ItemTemplate", (RenderFragment<InternViewModel>)(intern => itemBuilder => this.RenderInternRow(itemBuilder, intern)));
                    builder.CloseComponent();

                    // Pagination shows only when the current page has rows. A filter that returns
                    // nothing therefore hides the pager along with the table.
                    builder.OpenComponent<AvPagination>(25);
                    builder.AddAttribute(26, "CurrentPage", this.internsPagination.PageNo);
                    builder.AddAttribute(27, "TotalPages", this.internsTotalPages);
                    builder.AddAttribute(28, "SelectedPageChanged", EventCallback.Factory.Create<int>(this, this.InternsListPageChanged));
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
        }

        private void RenderInternTitle(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "i");
            builder.AddAttribute(1, "class", "bi-person-square me-2");
            builder.CloseElement();
            builder.AddContent(2, DataDictionary.Intern);
        }

        private void RenderInternDetail(RenderTreeBuilder builder)
        {
            builder.OpenComponent<InternDetail1>(0);
            builder.AddAttribute(1, "DataItem", this.selectedDataItem);
            builder.AddAttribute(2, "ShowButtons", false);
            builder.CloseComponent();
        }

        private void RenderHistoryTitle(RenderTreeBuilder builder)
        {
            // This adds raw markup for the icon, where RenderInternTitle builds its icon as an
            // element.
            builder.AddMarkupContent(0, "<i class=\"bi-list me-2\"></i>");
            builder.AddContent(1, DataDictionary.WorkOrderHistory);
        }

        private void RenderHistory(RenderTreeBuilder builder)
        {
            // With a null list, ?.Count gives null, and null > 0 is false, so both null and empty
            // fall through to the no-data component.
            if (this.itemWorkOrderHistoris?.Count > 0)
            {
                builder.OpenComponent<WorkOrderHistoryList4>(0);
                builder.AddAttribute(1, "HistoryWorkOrderItems", this.itemWorkOrderHistoris.ToList());
                builder.CloseComponent();
                return;
            }

            builder.OpenComponent<NoDataDefault>(2);
            builder.CloseComponent();
        }

        private void RenderTableHeader(RenderTreeBuilder builder)
        {
            builder.OpenComponent<AvTableHead>(0);
            builder.AddAttribute(1, "Text", DataDictionary.FirstName);
            builder.CloseComponent();

            builder.OpenComponent<AvTableHead>(2);
            builder.AddAttribute(3, "Text", DataDictionary.LastName);
            builder.CloseComponent();

            builder.OpenComponent<AvTableHead>(4);
            builder.AddAttribute(5, "Text", DataDictionary.StudentNumber);
            builder.CloseComponent();

            builder.OpenComponent<AvTableHead>(6);
            builder.AddAttribute(7, "Text", DataDictionary.NationalCode);
            builder.CloseComponent();

            builder.OpenComponent<AvTableHead>(8);
            builder.AddAttribute(9, "Text", DataDictionary.StudyField);
            builder.CloseComponent();

            builder.OpenComponent<AvTableHead>(10);
            builder.AddAttribute(11, "Text", DataDictionary.AcceptanceStatus);
            builder.CloseComponent();

            // The seventh header has no text and marks the column that holds each row's view
            // button, matching the last cell in RenderInternRow.
            builder.OpenComponent<AvTableHead>(12);
            builder.AddAttribute(13, "ColumnType", ColumnTypeEnum.OneButton);
            builder.CloseComponent();
        }

        private void RenderInternRow(RenderTreeBuilder builder, InternViewModel intern)
        {
            builder.OpenComponent<AvTableCol>(0);
            builder.AddAttribute(1, "Text", intern.FirstName);
            builder.CloseComponent();

            builder.OpenComponent<AvTableCol>(2);
            builder.AddAttribute(3, "Text", intern.LastName);
            builder.CloseComponent();

            builder.OpenComponent<AvTableCol>(4);
            builder.AddAttribute(5, "Text", intern.StudentNumber);
            builder.CloseComponent();

            builder.OpenComponent<AvTableCol>(6);
            builder.AddAttribute(7, "Text", intern.NationalCode);
            builder.CloseComponent();

            builder.OpenComponent<AvTableCol>(8);
            builder.AddAttribute(9, "Text", intern.FieldOfStudyName);
            builder.CloseComponent();

            // The status cell's content is a nested fragment, so RenderInternStatus writes its
            // badge into that cell's own builder.
            builder.OpenComponent<AvTableCol>(10);
            builder.AddAttribute(11, "CssClass", "center");
            builder.AddAttribute(12, "ColumnType", ColumnTypeEnum.Status);
            builder.AddAttribute(13, "ChildContent", (RenderFragment)(statusBuilder => this.RenderInternStatus(statusBuilder, intern)));
            builder.CloseComponent();

            builder.OpenComponent<AvTableCol>(14);
            builder.AddAttribute(15, "ColumnType", ColumnTypeEnum.OneButton);
            builder.AddAttribute(16, "ChildContent", (RenderFragment)(buttonBuilder =>
            {
                buttonBuilder.OpenComponent<AvViewButton>(0);
                buttonBuilder.AddAttribute(1, "IconOnly", true);
                // The lambda captures this row's intern, so a click loads that intern's Id even
                // after the list has been replaced.
                buttonBuilder.AddAttribute(2, "OnClick", EventCallback.Factory.Create<EventArgs>(this, () => this.ShowItem(intern.Id)));
                buttonBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        private void RenderInternStatus(RenderTreeBuilder builder, InternViewModel intern)
        {
            // A status with no case here falls through the switch, and the cell is left empty.
            switch (intern.Status)
            {
                case InternStatusEnum.CompletionOfInternship:
                    this.RenderBadge(builder, "badge text-bg-success", DataDictionary.CompletionOfInternship);
                    break;
                case InternStatusEnum.Reject:
                    this.RenderBadge(builder, "badge text-bg-danger", DataDictionary.Reject);
                    break;
                case InternStatusEnum.Closed:
                    this.RenderBadge(builder, "badge text-bg-danger", DataDictionary.Closed);
                    break;
                case InternStatusEnum.DontChecked:
                    this.RenderBadge(builder, "badge text-bg-warning", DataDictionary.DontChecked);
                    break;
                case InternStatusEnum.InInternProcess:
                    this.RenderBadge(builder, "badge text-bg-info", DataDictionary.InInternProcess);
                    break;
            }
        }

        /// <summary>
        /// Each badge is a span whose class chooses its colour: success for completion, danger for
        /// reject and closed, warning for unchecked, and info for in process.
        /// </summary>
        private void RenderBadge(RenderTreeBuilder builder, string cssClass, string text)
        {
            builder.OpenElement(0, "span");
            builder.AddAttribute(1, "class", cssClass);
            builder.AddContent(2, text);
            builder.CloseElement();
        }
    }
}
