/*
 * Renders a responsive grid of category panels, each with a linked heading and a
 * ContentHyperLinks1 list of that category's items. The category-level parameters build the
 * heading link. The item-level URL and icon, the record count and the show-more flag are passed
 * unchanged to every child list, together with that category's id and title.
 */
using ObraZo.Orca.Client.Infrastructure.Constant;
using ObraZo.Orca.Helpers.Enum.General;
using ObraZo.Orca.UI.Components.Container;
using ObraZo.Orca.UI.Components.Link;
using ObraZo.Orca.ViewModels.General.Category;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ObraZo.Orca.Client.Component.General.Content
{
    public class CategoryListContentList1 : ComponentBase
    {
        [Parameter] public List<CategoryViewModel> DataItems { get; set; }

        [Parameter] public ContentPartTypeEnum PartType { get; set; }

        [Parameter] public string CategoryNavigationUrl { get; set; }
        [Parameter] public string CategoryIconCssClass { get; set; }

        [Parameter] public string ItemNavigationUrl { get; set; }

        [Parameter] public string ItemIconCssClass { get; set; }

        /// <summary>
        /// Show by category setting
        /// </summary>
        [Parameter] public int ShowRecordCount { get; set; } = 5;

        /// <summary>
        /// Show more records by category setting
        /// </summary>
        [Parameter] public bool IsShowMoreRecords { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<AvContainer>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(containerBuilder =>
            {
                containerBuilder.OpenElement(2, "div");
                containerBuilder.AddAttribute(3, "class", "row");

                // Each category adds one column holding one panel. Every iteration reuses the same
                // sequence numbers, and only the child list carries a key to tell the iterations
                // apart.
                foreach (var item in DataItems)
                {
                    containerBuilder.OpenElement(4, "div");
                    // With Bootstrap's grid, col-12 col-md-6 gives full width on small screens and
                    // half width from the md breakpoint up, so two categories share a row there.
                    containerBuilder.AddAttribute(5, "class", "col-12 col-md-6");
                    containerBuilder.OpenComponent<AvPanel>(6);
                    containerBuilder.AddAttribute(7, "CssClassAdditional", "mb-2");
                    containerBuilder.AddAttribute(8, "TitleTemplate", (RenderFragment)(titleBuilder =>
                    {
                        titleBuilder.OpenElement(9, "h2");
                        titleBuilder.OpenComponent<AvHyperLink>(10);
                        // The heading link is built by PageUrlConstants from CategoryNavigationUrl
                        // and the category's IndexId and Title. The same base URL is also handed
                        // to the child list.
                        titleBuilder.AddAttribute(11, "NavigationUrl", PageUrlConstants.GetSectionDefaultDetailByIndexId(CategoryNavigationUrl, item.IndexId, item.Title));
                        titleBuilder.AddAttribute(12, "IconCssClass", CategoryIconCssClass);
                        titleBuilder.AddAttribute(13, "Title", item.Title);
                        titleBuilder.CloseComponent();
                        titleBuilder.CloseElement();
                    }));
                    containerBuilder.AddAttribute(14, "ChildContent", (RenderFragment)(panelBuilder =>
                    {
                        panelBuilder.OpenComponent<ContentHyperLinks1>(15);
                        panelBuilder.AddAttribute(16, "PartType", PartType);
                        panelBuilder.AddAttribute(17, "NavigationUrl", ItemNavigationUrl);
                        panelBuilder.AddAttribute(18, "IconCssClass", ItemIconCssClass);
                        panelBuilder.AddAttribute(19, "CategoryId", item.Id);
                        panelBuilder.AddAttribute(20, "CategoryTitle", item.Title);
                        panelBuilder.AddAttribute(21, "CategoryNavigationUrl", CategoryNavigationUrl);
                        panelBuilder.AddAttribute(22, "ShowRecordCount", ShowRecordCount);
                        panelBuilder.AddAttribute(23, "IsShowMoreRecords", IsShowMoreRecords);
                        // Keying by category id keeps each child list with its own category when
                        // DataItems is reordered, rather than reusing a list built for another
                        // category.
                        panelBuilder.SetKey(item.Id);
                        panelBuilder.CloseComponent();
                    }));
                    containerBuilder.CloseComponent();
                    containerBuilder.CloseElement();
                }

                // Closes the row opened before the loop, so an empty DataItems still renders an
                // empty row inside the container.
                containerBuilder.CloseElement();
            }));
            builder.CloseComponent();
        }
    }
}
