/*
 * Shows a vertical run of full-width hyperlinks, one per content item, each pointing at the item's
 * detail page. Items come from the ContentsDataItem parameter when a caller assigned it. Otherwise
 * they come from one page of results that ContentService returns for PartType and CategoryId
 * during initialization.
 */
using ObraZo.Orca.Client.Infrastructure.Constant;
using ObraZo.Orca.Client.Services.General;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.Helpers.Enum.General;
using ObraZo.Orca.UI.Components.Link;
using ObraZo.Orca.ViewModels.General.Content;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ObraZo.Orca.Client.Component.General.Content;

public class ContentHyperLinks1 : ComponentBase
{
    [Inject] public ContentService ContentService { get; set; }

    #region Parameter

    /// <summary>
    /// The setter copies the value into contentViewModels and records that a caller supplied it.
    /// Assigning null still counts, so no fetch happens and nothing is rendered.
    /// </summary>
    [Parameter] public List<ContentViewModel> ContentsDataItem
    {
        get { return contentsDataItem; }
        set
        {
            contentsDataItem = value;
            contentViewModels = ContentsDataItem;
            contentsDataItemSet = true;
        }
    }
    [Parameter] public int ShowRecordCount { get; set; } = 5;
    [Parameter] public Guid CategoryId { get; set; }
    [Parameter] public string CategoryTitle { get; set; }
    [Parameter] public string CategoryNavigationUrl { get; set; }
    [Parameter] public string NavigationUrl { get; set; }
    [Parameter] public string IconCssClass { get; set; }
    [Parameter] public ContentPartTypeEnum PartType { get; set; }
    [Parameter] public bool IsShowMoreRecords { get; set; }
    #endregion

    /// <summary>
    /// Blazor assigns parameters before this runs, so the flag already tells whether the list came
    /// from the parent.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        if (!contentsDataItemSet)
        {

            // With the default ShowRecordCount of 5, the request asks for pages of five items.
            var pagination = new Pagination { PageSize = ShowRecordCount };
            var contentsPaginated = await ContentService.GetPaginatedAsync(pagination, PartType, CategoryId);
            // A null response leaves contentViewModels null, so the render step outputs nothing.
            if (contentsPaginated != null)
            {
                contentViewModels = contentsPaginated.Data;
                // More records are flagged only when the result spans more than one page and the
                // parent turned on IsShowMoreRecords.
                showMoreRecords = contentsPaginated.TotalPages > 1 && IsShowMoreRecords;
            }
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (contentViewModels == null)
            return;

        foreach (var content in contentViewModels)
        {
            // No wrapper element is emitted, so each link is a sibling at the component's root.
            builder.OpenComponent<AvHyperLink>(0);
            builder.AddAttribute(1, "NavigationUrl", PageUrlConstants.GetSectionDefaultDetailByIndexId(NavigationUrl, content.IndexId, content.Title));
            builder.AddAttribute(2, "IconCssClass", IconCssClass);
            builder.AddAttribute(3, "Title", content.Title);
            builder.AddAttribute(4, "FullWidth", true);
            builder.CloseComponent();
        }
    }


    private IList<ContentViewModel> contentViewModels;
    private List<ContentViewModel> contentsDataItem;
    private bool showMoreRecords;
    private bool contentsDataItemSet;
}
