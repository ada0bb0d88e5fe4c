/*
 * Builds an admin page that lists interns page by page, filters them, and shows one chosen
 * intern's details with their work-order history. OnInitializedAsync sets the page size and loads
 * the first page, and every later list load also goes through GetInterns. The filter component,
 * the pager and each row's view button call back into this page, which changes the shared filter
 * and pagination fields before reloading. ShowItem fetches the chosen intern first and then its
 * history, and only does the second call if the first found a record. BuildRenderTree shows a
 * waiting indicator until a list has arrived, then the filter, table and pager, with the detail
 * panels above them while an intern is selected.
 */
using ObraZo.Orca.Client.Component.Core.Waiting;
using ObraZo.Orca.Client.Component.Core.PageHeader;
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
using ObraZo.Orca.UI.Components.Button;
using ObraZo.Orca.UI.Components.Container;
using ObraZo.Orca.UI.Components.Pagination;
using ObraZo.Orca.UI.Components.Table;
using ObraZo.Orca.ViewModels.Custom.Intern;
using ObraZo.Orca.ViewModels.WorkFlow.WorkOrder;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using ObraZo.Orca.Client.Component.Core.NoData;
using ObraZo.Orca.Translation;
using ObraZo.Orca.Helpers.Enum.Auth;

namespace ObraZo.Orca.Client.Pages.Admin.Custom.Intern;

/// <summary>
/// The route, the role restriction with its redirect flag, and the admin layout are all declared
/// through attributes, so the page has no markup file of its own.
/// </summary>
[Route("/admin/intern-archive")]
[Roles(isRedirectToUnauthorized: true, "OfficeManagerRole", "HumanResourcesManagerRole", "UniversityRelationRole")]
[Layout(typeof(AdminLayout))]
public class InternArchive : AdminPage
{
  [Inject] private InternService InternService { get; set; }
  [Inject] private WorkOrderService WorkOrderService { get; set; }
  /// <summary>
  /// Only read once, for the default page size.
  /// </summary>
  [Inject] private WebAppSetting WebAppSetting { get; set; }

  /// <summary>
  /// Null hides both detail panels, and ShowItem is the only place that sets it; a lookup that
  /// returns null hides the panels again.
  /// </summary>
  private InternViewModel? selectedDataItem;
  /// <summary>
  /// Stays null until the first non-null response, and null is what keeps the waiting indicator on
  /// screen.
  /// </summary>
  private IList<InternViewModel> interns;
  /// <summary>
  /// Belongs to the current selectedDataItem; a null or empty list renders the no-data placeholder
  /// in the history panel.
  /// </summary>
  private IList<WorkOrderViewModel> itemWorkOrderHistoris;
  /// <summary>
  /// Copied from the last non-null response and passed straight to the pager.
  /// </summary>
  private int internsTotalPages;
  /// <summary>
  /// Starts at -1 and is changed only by the table's callback, so it is not reset when the page or
  /// filter changes.
  /// </summary>
  private int selectedIndex = -1;

  private Pagination internsPagination = new();
  private InternFilterDto internFilterDto = new();

  protected override async Task OnInitializedAsync()
  {
    // Must run before the first fetch, or the first request would use the Pagination default size.
    internsPagination.PageSize = WebAppSetting.GeneralSettings.DefaultPageSize;

    await GetInterns();
  }

  protected async Task HandleFilterInterns(InternFilterDto internFilterDto)
  {
    // The new filter replaces the old one, and the list starts again from the default first page.
    this.internFilterDto = internFilterDto;
    // Only the page size carries over, so the page number returns to its default. For example, a
    // size of 20 while on page 3 becomes a size of 20 on the default page.
    internsPagination = new() { PageSize = internsPagination.PageSize };
    await GetInterns();
  }

  protected async Task ShowItem(Guid id)
  {
    selectedDataItem = await InternService.GetByIdAsync(id);
    if (selectedDataItem != null)
    {
      // The history lookup uses the Id from the fetched record, not the id passed in.
      await GetWorkOrderesHistory(selectedDataItem.Id);
    }
  }

  protected async Task InternsListPageChanged(int newPageIndex)
  {
    // Stores the index exactly as the pager reports it and reloads with the current filter
    // unchanged.
    internsPagination.PageNo = newPageIndex;
    await GetInterns();
  }

  private async Task GetInterns()
  {
    PaginatedResponse<IList<InternViewModel>> response = new();

    // The empty response created above is always replaced by this result, which may be null.
    response = await InternService.GetPaginatedAsync(internsPagination, internFilterDto);

    // On a null response the previous rows and page count stay, and on the first load interns
    // stays null, so the waiting indicator remains.
    if (response != null)
    {
      interns = response.Data;
      internsTotalPages = response.TotalPages;
    }

    // The list is re-rendered here because GetInterns is also reached from OnInitializedAsync, not
    // only from event handlers.
    StateHasChanged();
  }

  private async Task GetWorkOrderesHistory(Guid SourceId)
  {
    // Replaces the whole list; nothing is merged with an earlier intern's history.
    itemWorkOrderHistoris = await WorkOrderService.GetHistoryAsync(SourceId);
  }

  /// <summary>
  /// The markup is built by hand, and each sequence number is a fixed literal that Blazor's diffing
  /// uses to match frames between renders. New calls need their own constant numbers rather than
  /// computed ones.
  /// </summary>
  protected override void BuildRenderTree(RenderTreeBuilder builder)
  {
    builder.OpenElement(0, "div");
    builder.AddAttribute(1, "class", "av-container-fluid pos-relative");

    builder.OpenComponent<AdminPageHeaderDefault>(2);
    builder.AddAttribute(3, "PageTitle", DataDictionary.InternArchive);
    builder.AddAttribute(4, "PageDescription", DataDictionary.InternArchiveDesc);
    builder.CloseComponent();

    // The two detail panels render above the filter and list only while an intern is selected.
    if (selectedDataItem != null)
    {
      builder.OpenComponent<AvPanel>(5);
      builder.AddAttribute(6, "CssClassAdditional", "mb-3");
      builder.AddAttribute(7, "TitleTemplate", (RenderFragment)(titleBuilder =>
      {
        titleBuilder.OpenElement(8, "i");
        titleBuilder.AddAttribute(9, "class", "bi-person-square me-2");
        titleBuilder.CloseElement();
        titleBuilder.AddContent(11, DataDictionary.Intern);
      }));
      // The detail component receives the whole selected view model with its buttons turned off.
      builder.AddAttribute(12, "ChildContent", (RenderFragment)(contentBuilder =>
      {
        contentBuilder.OpenComponent<InternDetail1>(13);
        contentBuilder.AddAttribute(14, "DataItem", selectedDataItem);
        contentBuilder.AddAttribute(15, "ShowButtons", false);
        contentBuilder.CloseComponent();
      }));
      builder.CloseComponent();

      builder.OpenComponent<AvPanel>(17);
      builder.AddAttribute(18, "CssClassAdditional", "mb-3");
      builder.AddAttribute(19, "TitleTemplate", (RenderFragment)(titleBuilder =>
      {
        titleBuilder.AddMarkupContent(20, "<i class=\"bi-list me-2\"></i>");
        titleBuilder.AddContent(21, DataDictionary.WorkOrderHistory);
      }));
      builder.AddAttribute(22, "ChildContent", (RenderFragment)(contentBuilder =>
      {
        // The null-conditional count is false for both null and empty, so either case falls to the
        // placeholder.
        if (itemWorkOrderHistoris?.Count > 0)
        {
          contentBuilder.OpenComponent<WorkOrderHistoryList3>(23);
          // ToList is used to pass a List to the history component.
          contentBuilder.AddAttribute(24, "HistoryWorkOrderItems", itemWorkOrderHistoris.ToList());
          contentBuilder.AddAttribute(25, "ViewerUserType", GeneralUserTypeEnum.Admin);
          contentBuilder.CloseComponent();
        }
        else
        {
          contentBuilder.OpenComponent<NoDataDefault>(26);
          contentBuilder.CloseComponent();
        }
      }));
      builder.CloseComponent();
    }

    // A non-null list, even an empty one, means at least one load has finished.
    if (interns != null)
    {
      builder.OpenComponent<InternFilter1>(27);
      // The filter component hands back a new filter object, and HandleFilterInterns replaces the
      // stored one with it.
      builder.AddAttribute(28, "OnFilteredData", EventCallback.Factory.Create<InternFilterDto>(this, HandleFilterInterns));
      builder.CloseComponent();

      builder.OpenElement(30, "div");
      builder.AddAttribute(31, "class", "av-data-list mt-3");

      builder.OpenComponent<AvTableHeader>(32);
      builder.CloseComponent();

      // An empty page shows the placeholder and leaves out both the table and the pager.
      if (interns.Count > 0)
      {
        builder.OpenComponent<AvTable<InternViewModel>>(33);
        builder.AddAttribute(34, "DataItems", interns.ToList());
        builder.AddAttribute(35, "ShowButtons", false);
        builder.AddAttribute(36, "SelectedIndex", selectedIndex);
        // The selection is only stored locally, which lets the table read it back through
        // SelectedIndex on the next render.
        builder.AddAttribute(37, "SelectedIndexChanged", EventCallback.Factory.Create<int>(this, value => { selectedIndex = value; }));
        builder.AddAttribute(38, "HeaderTemplate", (RenderFragment)(headerBuilder =>
        {
          headerBuilder.OpenComponent<AvTableHead>(39);
          headerBuilder.AddAttribute(40, "Text", DataDictionary.FirstName);
          headerBuilder.CloseComponent();

          headerBuilder.OpenComponent<AvTableHead>(42);
          headerBuilder.AddAttribute(43, "Text", DataDictionary.LastName);
          headerBuilder.CloseComponent();

          headerBuilder.OpenComponent<AvTableHead>(45);
          headerBuilder.AddAttribute(46, "Text", DataDictionary.StudentNumber);
          headerBuilder.CloseComponent();

          headerBuilder.OpenComponent<AvTableHead>(48);
          headerBuilder.AddAttribute(49, "Text", DataDictionary.NationalCode);
          headerBuilder.CloseComponent();

          headerBuilder.OpenComponent<AvTableHead>(51);
          headerBuilder.AddAttribute(52, "Text", DataDictionary.University);
          headerBuilder.CloseComponent();

          headerBuilder.OpenComponent<AvTableHead>(54);
          headerBuilder.AddAttribute(55, "Text", DataDictionary.StudyField);
          headerBuilder.CloseComponent();

          headerBuilder.OpenComponent<AvTableHead>(57);
          headerBuilder.AddAttribute(58, "Text", DataDictionary.AcceptanceStatus);
          headerBuilder.CloseComponent();

          // This last header has no text and only reserves the column that holds the view button.
          headerBuilder.OpenComponent<AvTableHead>(60);
          headerBuilder.AddAttribute(61, "ColumnType", ColumnTypeEnum.OneButton);
          headerBuilder.CloseComponent();
        }));
        // The template runs once per intern, and each button's closure captures that row's intern,
        // so a click opens that intern.
        builder.AddAttribute(62, "ItemTemplate", (RenderFragment<InternViewModel>)(intern => itemBuilder =>
        {
          itemBuilder.OpenComponent<AvTableCol>(63);
          itemBuilder.AddAttribute(64, "Text", intern.FirstName);
          itemBuilder.CloseComponent();

          itemBuilder.OpenComponent<AvTableCol>(66);
          itemBuilder.AddAttribute(67, "Text", intern.LastName);
          itemBuilder.CloseComponent();

          itemBuilder.OpenComponent<AvTableCol>(69);
          itemBuilder.AddAttribute(70, "Text", intern.StudentNumber);
          itemBuilder.CloseComponent();

          itemBuilder.OpenComponent<AvTableCol>(72);
          itemBuilder.AddAttribute(73, "Text", intern.NationalCode);
          itemBuilder.CloseComponent();

          itemBuilder.OpenComponent<AvTableCol>(75);
          // The university name is read through the intern's quota, not from a field on the intern
          // itself.
          itemBuilder.AddAttribute(76, "Text", intern.Quota.University.Name);
          itemBuilder.CloseComponent();

          itemBuilder.OpenComponent<AvTableCol>(78);
          itemBuilder.AddAttribute(79, "Text", intern.FieldOfStudyName);
          itemBuilder.CloseComponent();

          itemBuilder.OpenComponent<AvTableCol>(81);
          itemBuilder.AddAttribute(82, "CssClass", "center");
          itemBuilder.AddAttribute(83, "ColumnType", ColumnTypeEnum.Status);
          itemBuilder.AddAttribute(84, "ChildContent", (RenderFragment)(statusBuilder =>
          {
            // Each listed status maps to a coloured badge, and Reject and Closed share the danger
            // style. A status not listed here leaves the cell empty.
            switch (intern.Status)
            {
              case InternStatusEnum.CompletionOfInternship:
                statusBuilder.OpenElement(85, "span");
                statusBuilder.AddAttribute(86, "class", "badge text-bg-success");
                statusBuilder.AddContent(87, DataDictionary.CompletionOfInternship);
                statusBuilder.CloseElement();
                break;
              case InternStatusEnum.Reject:
                statusBuilder.OpenElement(88, "span");
                statusBuilder.AddAttribute(89, "class", "badge text-bg-danger");
                statusBuilder.AddContent(90, DataDictionary.Reject);
                statusBuilder.CloseElement();
                break;
              case InternStatusEnum.Closed:
                statusBuilder.OpenElement(91, "span");
                statusBuilder.AddAttribute(92, "class", "badge text-bg-danger");
                statusBuilder.AddContent(93, DataDictionary.Closed);
                statusBuilder.CloseElement();
                break;
              case InternStatusEnum.DontChecked:
                statusBuilder.OpenElement(94, "span");
                statusBuilder.AddAttribute(95, "class", "badge text-bg-warning");
                statusBuilder.AddContent(96, DataDictionary.DontChecked);
                statusBuilder.CloseElement();
                break;
              case InternStatusEnum.InInternProcess:
                statusBuilder.OpenElement(97, "span");
                statusBuilder.AddAttribute(98, "class", "badge text-bg-info");
                statusBuilder.AddContent(99, DataDictionary.InInternProcess);
                statusBuilder.CloseElement();
                break;
            }
          }));
          itemBuilder.CloseComponent();

          itemBuilder.OpenComponent<AvTableCol>(101);
          itemBuilder.AddAttribute(102, "ColumnType", ColumnTypeEnum.OneButton);
          itemBuilder.AddAttribute(103, "ChildContent", (RenderFragment)(buttonBuilder =>
          {
            buttonBuilder.OpenComponent<AvViewButton>(104);
            buttonBuilder.AddAttribute(105, "IconOnly", true);
            // The click goes through ShowItem, which reloads the intern by id instead of reusing
            // the row object.
            buttonBuilder.AddAttribute(106, "OnClick", EventCallback.Factory.Create<EventArgs>(this, () => ShowItem(intern.Id)));
            buttonBuilder.CloseComponent();
          }));
          itemBuilder.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<AvPagination>(108);
        // The current page is read from the pagination object, which InternsListPageChanged
        // updates before reloading.
        builder.AddAttribute(109, "CurrentPage", internsPagination.PageNo);
        builder.AddAttribute(110, "TotalPages", internsTotalPages);
        builder.AddAttribute(111, "SelectedPageChanged", EventCallback.Factory.Create<int>(this, InternsListPageChanged));
        builder.CloseComponent();
      }
      else
      {
        builder.OpenComponent<NoDataDefault>(112);
        builder.CloseComponent();
      }

      builder.CloseElement();
    }
    else
    {
      // Shown only before the first non-null list response.
      builder.OpenComponent<WaitingDefault>(113);
      builder.CloseComponent();
    }

    builder.CloseElement();
  }
}
