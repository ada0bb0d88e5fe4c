/*
 * Builds a panel inside one AvContainer, starting with a heading link to the index page. When a
 * current content item is given, the panel adds a link to that item's category and a list of
 * further links from the same category. It ends with a list of root categories. Those categories
 * are loaded once at initialization from CategoryService, for the category part type mapped from
 * PartType. The nested ContentHyperLinks1 gets no item list, so it fetches its own page of content
 * for the item's CategoryId.
 */
using ObraZo.Orca.Client.Infrastructure.Constant;
using ObraZo.Orca.Client.Services.General;
using ObraZo.Orca.Helpers.Enum;
using ObraZo.Orca.Helpers.Enum.General;
using ObraZo.Orca.UI.Components.Container;
using ObraZo.Orca.UI.Components.Link;
using ObraZo.Orca.ViewModels.General.Category;
using ObraZo.Orca.ViewModels.General.Content;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ObraZo.Orca.Client.Component.General.Content;

public class ContentSummeryList2 : ComponentBase
{
    [Inject] private CategoryService CategoryService { get; set; }


    #region Parameter

    [Parameter]
    public ContentViewModel ContentDataItem { get; set; }

    /// <summary>
    /// Content Part Type
    /// </summary>
    [Parameter]
    public ContentPartTypeEnum PartType { get; set; }

    [Parameter]
    public string IndexTitle { get; set; }

    [Parameter]
    public string IndexNavigationUrl { get; set; }

    [Parameter]
    public string IndexIconCssClass { get; set; }

    [Parameter]
    public string CategoryNavigationUrl { get; set; }

    [Parameter]
    public string CategoryIconCssClass { get; set; }

    [Parameter]
    public string DetailNavigationUrl { get; set; }

    [Parameter]
    public string DetailIconCssClass { get; set; }
    #endregion

    /// <summary>
    /// Stays null until initialization finishes, and until then the category list section is
    /// skipped.
    /// </summary>
    private IList<CategoryViewModel> categoryViewModels { get; set; }

    protected override async Task OnInitializedAsync()
    {
        // PartType is converted to the matching category part type before the lookup.
        categoryViewModels = await CategoryService.GetRootCategoriesAsync(PartType.ContentPartTypeToCategoryPartType());
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<AvContainer>(0);
        // The method group becomes a RenderFragment, so RenderContainerContent runs whenever the
        // container renders its child content.
        builder.AddAttribute(1, "ChildContent", (RenderFragment)RenderContainerContent);
        builder.CloseComponent();
    }

    private void RenderContainerContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<AvHyperLink>(2);
        builder.AddAttribute(3, "NavigationUrl", IndexNavigationUrl);
        builder.AddAttribute(4, "CssClass", "h2");
        builder.AddAttribute(5, "IconCssClass", IndexIconCssClass);
        builder.AddAttribute(6, "Title", IndexTitle);
        builder.CloseComponent();
        builder.AddMarkupContent(7, "\r\n    <hr>");

        // Without a current item, the category link and the related links are both omitted. That
        // leaves the heading, a rule and possibly the category list.
        if (ContentDataItem != null)
        {
            builder.OpenComponent<AvHyperLink>(8);
            // The URL combines the category's IndexId with the content item's Title, while the
            // visible text is the category's Title.
            builder.AddAttribute(9, "NavigationUrl", PageUrlConstants.GetSectionDefaultDetailByIndexId(CategoryNavigationUrl, ContentDataItem.Category.IndexId, ContentDataItem.Title));
            builder.AddAttribute(10, "CssClass", "h3 mt-2");
            builder.AddAttribute(11, "IconCssClass", CategoryIconCssClass);
            builder.AddAttribute(12, "Title", ContentDataItem.Category.Title);
            builder.CloseComponent();
            builder.AddMarkupContent(13, "\r\n        <br>\r\n        ");

            // ContentsDataItem is not passed, so the child loads items itself, using its default
            // ShowRecordCount of 5.
            builder.OpenComponent<ContentHyperLinks1>(14);
            builder.AddAttribute(15, "CategoryId", ContentDataItem.CategoryId);
            builder.AddAttribute(16, "PartType", PartType);
            builder.AddAttribute(17, "NavigationUrl", DetailNavigationUrl);
            builder.AddAttribute(18, "IconCssClass", DetailIconCssClass);
            builder.CloseComponent();
            builder.AddMarkupContent(19, "\r\n        <hr>");
        }

        // Blazor renders again once OnInitializedAsync completes, so this section appears after
        // the categories arrive.
        if (categoryViewModels != null)
        {
            builder.OpenComponent<ContentCategoryList1>(20);
            // ToList hands the child a new List built from the loaded categories.
            builder.AddAttribute(21, "categoryViewModels", categoryViewModels.ToList());
            builder.AddAttribute(22, "IconCssClass", CategoryIconCssClass);
            builder.AddAttribute(23, "NavigationUrl", CategoryNavigationUrl);
            builder.CloseComponent();
        }
    }


}
