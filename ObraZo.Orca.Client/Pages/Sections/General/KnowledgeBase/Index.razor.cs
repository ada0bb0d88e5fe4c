/*
 * Serves the knowledge-base landing page. It starts as a browse view of root categories and
 * switches to a list of search results once the sidebar filter reports criteria. Root categories
 * are fetched at initialization for the category part type that corresponds to the knowledge-base
 * content part type. The filter component calls FilterData, which stores the criteria and queries
 * ContentService. From then on contentViewModels is non-null, so the result list replaces the
 * category view for the rest of the page's life.
 */
using ObraZo.Orca.ViewModels.General.Category;
using ObraZo.Orca.Helpers.Enum;
using ObraZo.Orca.Helpers.Enum.General;
using ObraZo.Orca.Helpers.DTO;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using ObraZo.Orca.Client.Infrastructure.PageBase;
using ObraZo.Orca.ViewModels.General.Content;
using ObraZo.Orca.Client.Services.General;
using ObraZo.Orca.Client.Component.Core.NoData;
using ObraZo.Orca.Client.Component.Core.PageHeader;
using ObraZo.Orca.Client.Component.Core.Waiting;
using ObraZo.Orca.Client.Component.General.Content;
using ObraZo.Orca.Translation;
using SeoContentType = ObraZo.Orca.UI.Common.EnumDefintion.ContentTypeEnum;
using AvSEOContent = ObraZo.Orca.UI.Components.SEO.AvSEOContent;

namespace ObraZo.Orca.Client.Pages.Sections.General.KnowledgeBase;

[Route("/knowledge-base")]
public class Index : GuestPage
{
    [Inject] public ContentService ContentService { set; get; }
    [Inject] public CategoryService CategoryService { set; get; }
    /// <summary>
    /// Never changed here, so every filter query is sent with the default values of a new
    /// Pagination.
    /// </summary>
    private Pagination pagination = new();
    private FilterDto filterData = new();
    /// <summary>
    /// Drives both the category lookup, after conversion to a category part type, and the content
    /// filter, so the two views cover the same section.
    /// </summary>
    private ContentPartTypeEnum PartType = ContentPartTypeEnum.KnowledgeBase;
    private IList<ContentViewModel> contentViewModels;
    private IList<CategoryViewModel> categoryViewModels;

    protected override async Task OnInitializedAsync()
    {
        // Runs once per page instance; filtering later does not fetch categories again, so the
        // browse view keeps its initial data.
        categoryViewModels = await CategoryService.GetRootCategoriesAsync(EnumConverter.ContentPartTypeToCategoryPartType(PartType));
    }

    /// <summary>
    /// Invoked through the EventCallback given to ContentFilter1, so Blazor re-renders this page
    /// after the query completes and the result list appears.
    /// </summary>
    protected async Task FilterData(FilterDto e)
    {
        filterData = e;
        await GetContents();
    }

    private async Task GetContents()
    {
        var response = new PaginatedResponse<IList<ContentViewModel>>();
        response = await ContentService.GetFilterAsync(pagination, PartType, filterData);
        // A null response leaves contentViewModels as it was: still null before the first
        // successful query, so the category view stays, or holding the previous results
        // afterwards.
        if (response != null)
        {
            contentViewModels = response.Data;
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<AvSEOContent>(0);
        builder.AddAttribute(1, "PageTitle", DataDictionary.SeoBrandName + " | " + DataDictionary.KnowledgeBase);
        builder.AddAttribute(2, "Description", DataDictionary.KnowledgeBase);
        builder.AddAttribute(3, "Type", SeoContentType.Website);
        builder.AddAttribute(4, "SiteName", DataDictionary.SeoSiteName);
        builder.AddAttribute(5, "Url", NavigationManager.Uri);
        builder.AddAttribute(6, "ImageUrl", WebAppSetting.GeneralSettings.DefaultImageUrl);
        builder.AddAttribute(7, "TwitterUserName", WebAppSetting.GeneralSettings.TwitterUserName);
        builder.CloseComponent();
        builder.AddMarkupContent(8, "\r\n");
        builder.OpenElement(9, "div");
        builder.AddAttribute(10, "class", "container-lg pos-relative");
        builder.OpenComponent<GuestPageHeaderDefault>(11);
        builder.AddAttribute(12, "PageTitle", DataDictionary.KnowledgeBase);
        builder.CloseComponent();
        builder.AddMarkupContent(13, "\r\n    ");
        builder.OpenElement(14, "div");
        builder.AddAttribute(15, "class", "row");
        builder.OpenElement(16, "div");
        builder.AddAttribute(17, "class", "col-12 col-md-9");
        // Null content means no filter has produced results yet, so the category browse view is
        // shown. It is a waiting indicator while categories are null, a no-data notice for an
        // empty list, and otherwise the category list.
        if (contentViewModels == null)
        {
            if (categoryViewModels != null)
            {
                if (categoryViewModels.Count > 0)
                {
                    builder.OpenComponent<CategoryListContentList1>(18);
                    builder.AddAttribute(19, "DataItems", categoryViewModels.ToList());
                    builder.AddAttribute(20, "PartType", ContentPartTypeEnum.KnowledgeBase);
                    builder.AddAttribute(21, "CategoryNavigationUrl", "/knowledge-base/category/{IndexId:long}/{title?}");
                    builder.AddAttribute(22, "CategoryIconCssClass", "bi-bookmarks");
                    builder.AddAttribute(23, "ItemNavigationUrl", "/knowledge-base/detail/{IndexId:long}/{title?}");
                    builder.AddAttribute(24, "ItemIconCssClass", "bi-bookmark");
                    builder.AddAttribute(25, "ShowRecordCount", 5);
                    builder.AddAttribute(26, "IsShowMoreRecords", true);
                    builder.CloseComponent();
                }
                else
                {
                    builder.OpenComponent<NoDataDefault>(27);
                    builder.CloseComponent();
                }
            }
            else
            {
                builder.OpenComponent<WaitingDefault>(28);
                builder.CloseComponent();
            }
        }
        else
        {
            builder.OpenComponent<ContentFilterResult1>(29);
            builder.AddAttribute(30, "DataItems", contentViewModels.ToList());
            builder.AddAttribute(31, "IconCssClass", "bi-bookmark");
            builder.AddAttribute(32, "NavigationUrl", "/knowledge-base/detail/{IndexId:long}/{title?}");
            builder.CloseComponent();
        }
        builder.CloseElement();
        builder.AddMarkupContent(33, "\r\n        ");
        builder.OpenElement(34, "div");
        builder.AddAttribute(35, "class", "col-12 col-md-3");
        builder.OpenComponent<ContentFilter1>(36);
        builder.AddAttribute(38, "PartType", PartType);
        builder.AddAttribute(37, "Filtring", EventCallback.Factory.Create<FilterDto>(this, FilterData));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }
}
