/*
 * Renders one category as a titled panel inside a container, with the title built from the
 * category and an icon. The panel body is a ContentHyperLinks1 list, which gets the category id
 * and the navigation and icon parameters given to this component. When no category is set, only
 * the empty container is emitted.
 */
using ObraZo.Orca.Helpers.Enum.General;
using ObraZo.Orca.UI.Components.Container;
using ObraZo.Orca.ViewModels.General.Category;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ObraZo.Orca.Client.Component.General.Content
{
    public class CategoryItemContentList1 : ComponentBase
    {
        [Parameter]
        public CategoryViewModel CategoryDataItem { get; set; }
        [Parameter]
        public string IconCssClass { get; set; }

        [Parameter] public ContentPartTypeEnum PartType { get; set; }
        [Parameter] public string NavigationUrl { get; set; }

        [Parameter] public string CategoryNavigationUrl { get; set; }

        [Parameter] public string ItemIconCssClass { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<AvContainer>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(containerBuilder =>
            {
                // Both the heading and the child list read CategoryDataItem, so without a category
                // nothing but the empty container renders.
                if (CategoryDataItem != null)
                {
                    containerBuilder.OpenComponent<AvPanel>(2);
                    containerBuilder.AddAttribute(3, "TitleTemplate", (RenderFragment)(titleBuilder =>
                    {
                        titleBuilder.OpenElement(4, "h2");
                        titleBuilder.OpenElement(5, "i");
                        // The heading icon gets the caller's class plus a fixed right margin. For
                        // example, "bi-folder" becomes "bi-folder me-2", and a null IconCssClass
                        // yields just " me-2".
                        titleBuilder.AddAttribute(6, "class", IconCssClass + " me-2");
                        titleBuilder.CloseElement();
                        titleBuilder.AddContent(7, CategoryDataItem.Title);
                        titleBuilder.CloseElement();
                    }));
                    containerBuilder.AddAttribute(8, "ChildContent", (RenderFragment)(panelBuilder =>
                    {
                        panelBuilder.OpenComponent<ContentHyperLinks1>(9);
                        panelBuilder.AddAttribute(10, "CategoryId", CategoryDataItem.Id);
                        panelBuilder.AddAttribute(11, "IconCssClass", ItemIconCssClass);
                        // The list size and the show-more switch are fixed here at five records
                        // and on. The multi-category list component takes them as parameters
                        // instead.
                        panelBuilder.AddAttribute(12, "ShowRecordCount", 5);
                        panelBuilder.AddAttribute(13, "IsShowMoreRecords", true);
                        panelBuilder.AddAttribute(14, "PartType", PartType);
                        panelBuilder.AddAttribute(15, "NavigationUrl", NavigationUrl);
                        panelBuilder.AddAttribute(16, "CategoryNavigationUrl", CategoryNavigationUrl);
                        panelBuilder.AddAttribute(17, "CategoryTitle", "");
                        // Keying the child by category id makes the renderer replace the
                        // ContentHyperLinks1 instance when a different category is shown, instead
                        // of reusing it with its earlier state.
                        panelBuilder.SetKey(CategoryDataItem.Id);
                        panelBuilder.CloseComponent();
                    }));
                    containerBuilder.CloseComponent();
                }
            }));
            builder.CloseComponent();
        }
    }
}
