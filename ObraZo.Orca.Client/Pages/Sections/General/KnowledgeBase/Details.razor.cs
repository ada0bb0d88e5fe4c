/*
 * Shows a single knowledge-base article, reached either by its Guid or by its numeric index, and
 * picks the lookup from whichever route value is set. Once the article is loaded, the page also
 * emits article-type SEO metadata and a summary sidebar tied to it. The header and the detail
 * component render in every case, with a null item while nothing has loaded.
 */
using ObraZo.Orca.Client.Infrastructure.PageBase;
using ObraZo.Orca.ViewModels.General.Content;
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

[Route("/knowledge-base/{Id:guid}/{title?}")]
[Route("/knowledge-base/detail/{IndexId:long}/{title?}")]
public class Details : GuestPage
{
    [Inject] public ContentService ContentService { set; get; }
    /// <summary>
    /// Filled only by the Guid route; it stays at its default when the page is reached through the
    /// detail route.
    /// </summary>
    [Parameter] public Guid Id { get; set; }
    [Parameter] public long IndexId { get; set; }
    [Parameter] public string title { get; set; }
    private ContentViewModel DataItem;

    /// <summary>
    /// IndexId takes precedence: for /knowledge-base/detail/42 it is 42, so GetByIndexIdAsync(42)
    /// runs. On the Guid route IndexId is left at 0, so GetByIdAsync runs with the Guid. A zero or
    /// negative index on the detail route also falls through to the Guid lookup, with whatever Id
    /// holds.
    /// </summary>
    protected override async Task OnParametersSetAsync()
    {
        if (IndexId > 0)
        {
            DataItem = await ContentService.GetByIndexIdAsync(IndexId);
        }
        else
        {
            DataItem = await ContentService.GetByIdAsync(Id);
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The SEO tags depend on the article's title and summary, so they are skipped until
        // DataItem exists.
        if (DataItem != null)
        {
            builder.OpenComponent<AvSEOContent>(0);
            builder.AddAttribute(1, "PageTitle", DataDictionary.SeoBrandName + " | " + DataItem.Title);
            builder.AddAttribute(2, "Title", DataItem.Title);
            builder.AddAttribute(3, "Description", DataItem.Summary);
            builder.AddAttribute(4, "Type", ContentTypeEnum.Article);
            builder.AddAttribute(5, "SiteName", DataDictionary.SeoSiteName);
            builder.AddAttribute(6, "Url", NavigationManager.Uri);
            // Uses the article's attached media as the share image; without one, it uses a default
            // chosen by the article's PartType from the content settings.
            builder.AddAttribute(7, "ImageUrl", DataItem.MediaAttachment != null ? DataItem.MediaAttachment.Data : WebAppSetting.ContentSettings.GetDefaultMediaUrl(DataItem.PartType));
            builder.AddAttribute(8, "TwitterUserName", WebAppSetting.GeneralSettings.TwitterUserName);
            builder.CloseComponent();
        }
        builder.OpenElement(9, "div");
        builder.AddAttribute(10, "class", "container-fluid");
        builder.OpenComponent<GuestPageHeaderDefault>(11);
        builder.AddAttribute(12, "PageTitle", DataDictionary.KnowledgeBase);
        builder.CloseComponent();
        builder.AddMarkupContent(13, "\r\n    ");
        builder.OpenElement(14, "div");
        builder.AddAttribute(15, "class", "row");
        builder.OpenElement(16, "div");
        builder.AddAttribute(17, "class", "col-12 col-md-9");
        builder.OpenComponent<ContentDetail3>(18);
        builder.AddAttribute(19, "DataItem", DataItem);
        builder.CloseComponent();
        builder.CloseElement();
        builder.AddMarkupContent(20, "\r\n        ");
        builder.OpenElement(21, "div");
        builder.AddAttribute(22, "class", "col-12 col-md-3");
        // The sidebar receives the loaded article, so it is added only once DataItem is set; its
        // sequence numbers stay reserved either way.
        if (DataItem != null)
        {
            builder.OpenComponent<ContentSummeryList2>(23);
            builder.AddAttribute(24, "ContentDataItem", DataItem);
            builder.AddAttribute(25, "PartType", ContentPartTypeEnum.KnowledgeBase);
            builder.AddAttribute(26, "IndexTitle", DataDictionary.KnowledgeBase);
            builder.AddAttribute(27, "IndexNavigationUrl", "/knowledge-base");
            builder.AddAttribute(28, "IndexIconCssClass", "bi-book");
            builder.AddAttribute(29, "CategoryNavigationUrl", "/knowledge-base/category/{IndexId:long}/{title?}");
            builder.AddAttribute(30, "CategoryIconCssClass", "bi-bookmarks");
            builder.AddAttribute(31, "DetailNavigationUrl", "/knowledge-base/detail/{IndexId:long}/{title?}");
            builder.AddAttribute(32, "DetailIconCssClass", "bi-bookmark");
            builder.CloseComponent();
        }
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }
}
