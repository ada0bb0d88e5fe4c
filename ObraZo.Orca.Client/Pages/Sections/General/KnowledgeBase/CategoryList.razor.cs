/*
 * Renders one knowledge-base category page. The route supplies a numeric category index, and
 * CategoryService fetches that category each time parameters are set. The result goes to a content
 * list, shown beside a knowledge-base summary sidebar. The render tree is built by hand, so the
 * fixed sequence numbers identify each node for Blazor's diffing and must stay unique and stable
 * when nodes are added or removed.
 */
using ObraZo.Orca.ViewModels.General.Category;
using ObraZo.Orca.Helpers.Enum.General;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using ObraZo.Orca.Client.Services.General;
using ObraZo.Orca.Client.Component.Core.PageHeader;
using ObraZo.Orca.Client.Component.General.Content;
using ObraZo.Orca.UI.Common.EnumDefintion;
using ObraZo.Orca.UI.Components.SEO;
using ObraZo.Orca.Translation;

namespace ObraZo.Orca.Client.Pages.Sections.General.KnowledgeBase;

[Route("/knowledge-base/category/{IndexId:long}/{title?}")]
public class CategoryList : Infrastructure.PageBase.GuestPage
{
    /// <summary>
    /// Holds the category loaded for the current IndexId; it is replaced each time parameters are
    /// set and passed to the list component as it is, null included.
    /// </summary>
    private CategoryViewModel DataItems;
    [Inject] public CategoryService CategoryService { set; get; }
    [Parameter] public long IndexId { get; set; }
    /// <summary>
    /// Bound from the optional last route segment; the lookup uses IndexId alone, so a missing or
    /// different title still loads the same category.
    /// </summary>
    [Parameter] public string title { get; set; }

    /// <summary>
    /// Runs on first load and again whenever route parameters change, so going from one category
    /// URL to another on the same page instance fetches the new category instead of keeping the old
    /// one.
    /// </summary>
    protected override async Task OnParametersSetAsync()
    {
        DataItems = await CategoryService.GetByIndexIdAsync(IndexId);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<AvSEOContent>(0);
        builder.AddAttribute(1, "PageTitle", DataDictionary.SeoBrandName + " | " + DataDictionary.KnowledgeBase);
        builder.AddAttribute(2, "Description", DataDictionary.KnowledgeBase);
        builder.AddAttribute(3, "Type", ContentTypeEnum.Website);
        builder.AddAttribute(4, "SiteName", DataDictionary.SeoSiteName);
        builder.AddAttribute(5, "Url", NavigationManager.Uri);
        builder.AddAttribute(6, "ImageUrl", WebAppSetting.GeneralSettings.DefaultImageUrl);
        builder.AddAttribute(7, "TwitterUserName", WebAppSetting.GeneralSettings.TwitterUserName);
        builder.CloseComponent();
        builder.AddMarkupContent(8, "\r\n");
        builder.OpenComponent<GuestPageHeaderDefault>(9);
        builder.AddAttribute(10, "PageTitle", DataDictionary.KnowledgeBase);
        builder.CloseComponent();
        builder.AddMarkupContent(11, "\r\n");
        builder.OpenElement(12, "div");
        builder.AddAttribute(13, "class", "row");
        builder.OpenElement(14, "div");
        builder.AddAttribute(15, "class", "col-md-9");
        builder.OpenComponent<CategoryItemContentList1>(16);
        builder.AddAttribute(17, "CategoryDataItem", DataItems);
        builder.AddAttribute(18, "PartType", ContentPartTypeEnum.KnowledgeBase);
        builder.AddAttribute(19, "IconCssClass", "bi-bookmarks");
        builder.AddAttribute(20, "ItemIconCssClass", "bi-bookmark");
        // Links are passed as raw route templates that match the Details and CategoryList routes,
        // not as built URLs.
        builder.AddAttribute(21, "NavigationUrl", "/knowledge-base/detail/{IndexId:long}/{title?}");
        builder.CloseComponent();
        builder.CloseElement();
        builder.AddMarkupContent(22, "\r\n    ");
        builder.OpenElement(23, "div");
        builder.AddAttribute(24, "class", "col-md-3");
        builder.OpenComponent<ContentSummeryList2>(25);
        builder.AddAttribute(26, "PartType", ContentPartTypeEnum.KnowledgeBase);
        builder.AddAttribute(27, "IndexTitle", DataDictionary.KnowledgeBase);
        builder.AddAttribute(28, "IndexNavigationUrl", "/knowledge-base");
        builder.AddAttribute(29, "IndexIconCssClass", "bi-book");
        builder.AddAttribute(30, "CategoryNavigationUrl", "/knowledge-base/category/{IndexId:long}/{title?}");
        builder.AddAttribute(31, "CategoryIconCssClass", "bi-bookmarks");
        builder.AddAttribute(32, "DetailNavigationUrl", "/knowledge-base/detail/{IndexId:long}/{title?}");
        builder.AddAttribute(33, "DetailIconCssClass", "bi-bookmark");
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
    }
}
