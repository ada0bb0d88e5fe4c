/*
 * Shows the signed-in member's quotas with their capacity counts as a read-only table at
 * /member/quota-capacity. OnInitializedAsync runs the base setup, sets the pagination to page 1
 * with the configured default page size, then awaits GetData, which stores the quota list and asks
 * for a re-render. BuildRenderTree always draws the page header. Below it, it draws a waiting
 * indicator while the list is still null, a no-data component if the list is empty, or an AvTable
 * whose header and row templates are built with the static AddTableHead and AddTableCol helpers.
 */
#region Namespaces

using ObraZo.Orca.Client.Component.Core.NoData;
using ObraZo.Orca.Client.Component.Core.PageHeader;
using ObraZo.Orca.Client.Component.Core.Waiting;
using ObraZo.Orca.Client.Infrastructure.PageBase;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Layout;
using ObraZo.Orca.Client.Services.Custom;
using ObraZo.Orca.Client.Services.General;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.Helpers.Infrastructure.Attributes;
using ObraZo.Orca.UI.Common.EnumDefintion;
using ObraZo.Orca.UI.Components.Button;
using ObraZo.Orca.UI.Components.Dialog;
using ObraZo.Orca.UI.Components.Table;
using ObraZo.Orca.ViewModels.Custom.Quota;
using ObraZo.Orca.ViewModels.Custom.University;
using ObraZo.Orca.ViewModels.General.Category;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using ObraZo.Orca.Translation;

#endregion

namespace ObraZo.Orca.Client.Pages.Member.Custom.Quota;

[Route("/member/quota-capacity")]
[Roles(false, "MemberRole")]
[Layout(typeof(MemberLayout))]
public class QuotaCapacity : MemberPage
{
    #region Injects

    [Inject] public CategoryService CategoryService { get; set; } = default!;
    [Inject] public UniversityService UniversityService { get; set; } = default!;

    [Inject] public QuotaService QuotaService { get; set; } = default!;

    [Inject] public WebAppSetting WebAppSetting { get; set; } = default!;

    #endregion

    #region Fields
    /// <summary>
    /// -1 means no row is selected; the table's SelectedIndexChanged callback writes the user's
    /// choice back here.
    /// </summary>
    int selectedIndex = -1;
    UniversityViewModel university = null;
    /// <summary>
    /// Stays null until GetData finishes, so the renderer can tell "still loading" apart from
    /// "loaded but empty".
    /// </summary>
    IList<QuotaViewModel> DataItems;
    QuotaViewModel SelectedDataItem = null;
    Guid selectedIdToDelete = Guid.Empty;
    AvConfirmationDialog DeleteConfirmation;
    Pagination pagination = new();
    int QuotaTotalPages;
    FormEditorModeEnum formMode;
    AvSaveButton saveButton;
    IList<CategoryViewModel>? officeList;

    #endregion

    #region Init
    protected async override Task OnInitializedAsync()
    {
        // The base page's initialization runs to completion before this page's own setup starts.
        await base.OnInitializedAsync();

        pagination.PageNo = 1;
        pagination.PageSize = WebAppSetting.GeneralSettings.DefaultPageSize;
        await GetData();
    }
    async Task GetData()
    {
        // Replaces the whole list with the service result; StateHasChanged then re-runs
        // BuildRenderTree so the spinner gives way to the table or the no-data view.
        DataItems = await QuotaService.GetMyQuotasWithCapacity();
        StateHasChanged();
    }

    #endregion

    #region Render

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "container-lg page-container pos-relative");

        builder.OpenComponent<MemberPageHeaderDefault>(2);
        builder.AddAttribute(3, "PageTitle", DataDictionary.AvailableCapacitiesCount);
        builder.AddAttribute(4, "PageDescription", DataDictionary.QuotaCapacityDesc);
        builder.CloseComponent();

        if (DataItems == null)
        {
            // Sequence numbers 55 and 56 lie outside the 0–54 range the table branch uses, so
            // every frame number in this method stays distinct.
            builder.OpenComponent<WaitingDefault>(56);
            builder.CloseComponent();
        }
        else
        {
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "av-data-list mt-3");

            builder.OpenComponent<AvTableHeader>(7);
            builder.CloseComponent();

            if (DataItems.Count > 0)
            {
                // Each AddTableHead call uses two sequence numbers (sequence and sequence + 1), so
                // the starts go up by 3: 14 covers 14 and 15, and the next head starts at 17.
                RenderFragment headerTemplate = header =>
                {
                    AddTableHead(header, 14, DataDictionary.Title);
                    AddTableHead(header, 17, DataDictionary.StudyField);
                    AddTableHead(header, 20, DataDictionary.ConfirmedQuotaCount);
                    AddTableHead(header, 23, DataDictionary.ReservedQuotaCount);
                    AddTableHead(header, 26, DataDictionary.RemainingQuotaIntern);
                    AddTableHead(header, 29, DataDictionary.StartDate);
                    AddTableHead(header, 32, DataDictionary.EndDate);
                };

                // Built once per row: the outer lambda takes the quota and returns a fragment that
                // writes its seven cells in the same order as the header columns, with sequence
                // numbers 35 through 54.
                RenderFragment<QuotaViewModel> itemTemplate = quota => row =>
                {
                    AddTableCol(row, 35, quota.Title);
                    AddTableCol(row, 38, quota.FieldOfStudy.Title);
                    AddTableCol(row, 41, quota.ConfirmedQuotaCount.ToString());
                    AddTableCol(row, 44, quota.ReservedQuotaCount.ToString());
                    AddTableCol(row, 47, quota.RemainingQuotaCapacity.ToString());
                    AddTableCol(row, 50, quota.StartDatePersian);
                    AddTableCol(row, 53, quota.EndDatePersian);
                };

                builder.OpenComponent<AvTable<QuotaViewModel>>(8);
                // The table receives a new list made with ToList rather than the field's own IList
                // reference.
                builder.AddAttribute(9, "DataItems", DataItems.ToList());
                builder.AddAttribute(10, "ShowButtons", false);
                builder.AddAttribute(11, "SelectedIndex", selectedIndex);
                // The callback is bound to this component, so after the table reports a new index
                // the page stores it and re-renders with that selection.
                builder.AddAttribute(12, "SelectedIndexChanged",
                    EventCallback.Factory.Create<int>(this, value => selectedIndex = value));
                builder.AddAttribute(13, "HeaderTemplate", headerTemplate);
                builder.AddAttribute(34, "ItemTemplate", itemTemplate);
                builder.CloseComponent();
            }
            else
            {
                builder.OpenComponent<NoDataDefault>(55);
                builder.CloseComponent();
            }

            builder.CloseElement();
        }

        builder.CloseElement();
    }

    /// <summary>
    /// Writes one AvTableHead with its Text; callers must leave sequence + 1 free for the
    /// attribute. AddTableCol below follows the same rule for AvTableCol cells.
    /// </summary>
    static void AddTableHead(RenderTreeBuilder builder, int sequence, string text)
    {
        builder.OpenComponent<AvTableHead>(sequence);
        builder.AddAttribute(sequence + 1, "Text", text);
        builder.CloseComponent();
    }

    static void AddTableCol(RenderTreeBuilder builder, int sequence, string text)
    {
        builder.OpenComponent<AvTableCol>(sequence);
        builder.AddAttribute(sequence + 1, "Text", text);
        builder.CloseComponent();
    }

    #endregion

}
