/*
 * Renders one link per category, each followed by a line break, with no wrapping element around
 * them. Every link shares the same icon class, which defaults to bi-book-fill. PageUrlConstants
 * builds each address from NavigationUrl and the category's IndexId and Title.
 */
using ObraZo.Orca.Client.Infrastructure.Constant;
using ObraZo.Orca.UI.Components.Link;
using ObraZo.Orca.ViewModels.General.Category;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ObraZo.Orca.Client.Component.General.Content
{
    public class ContentCategoryList1 : ComponentBase
    {
        [Parameter]
        public string IconCssClass { get; set; } = "bi-book-fill";

        [Parameter] public IList<CategoryViewModel> categoryViewModels { get; set; }

        [Parameter]
        public string NavigationUrl { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            foreach (var category in categoryViewModels)
            {
                builder.OpenComponent<AvHyperLink>(0);
                builder.AddAttribute(1, "NavigationUrl", PageUrlConstants.GetSectionDefaultDetailByIndexId(NavigationUrl, category.IndexId, category.Title));
                builder.AddAttribute(2, "Title", category.Title);
                builder.AddAttribute(3, "IconCssClass", IconCssClass);
                builder.AddAttribute(4, "CssClass", "mt-2");
                builder.CloseComponent();
                // The break after each link stacks the links vertically, and the mt-2 class on
                // each link adds spacing between the lines.
                builder.AddMarkupContent(5, "\r\n    <br>");
            }
        }
    }
}
