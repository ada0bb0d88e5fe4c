/*
 * Groups FAQ entries under the root FAQ categories and renders one accordion per category that has
 * at least one entry. Each entry becomes a tab whose body is raw HTML. The root categories are
 * loaded from CategoryService during initialisation, and nothing renders until that call has
 * returned. Entries are matched to categories by CategoryId, so an entry whose category is not a
 * root category is not shown.
 */
using ObraZo.Orca.Client.Services.General;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using ObraZo.Orca.Helpers.Enum.General;
using ObraZo.Orca.UI.Common.Skin;
using ObraZo.Orca.UI.Components.Accordion;
using ObraZo.Orca.UI.Components.Container;
using ObraZo.Orca.ViewModels.General.Category;
using ObraZo.Orca.ViewModels.General.FAQ;

namespace ObraZo.Orca.Client.Component.General.FAQ
{
    public class FAQSummeryList1 : ComponentBase
    {
        [Inject]
        public CategoryService CategoryService { get; set; }

        [Parameter] public string HeaderTitle { get; set; }
        [Parameter] public List<FAQViewModel> DataItems { get; set; }

        private IList<CategoryViewModel> categoryList;

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();

            // Loaded only on first initialisation. Later parameter changes re-group the new
            // DataItems against this same list.
            categoryList = await CategoryService.GetRootCategoriesAsync(CategoryPartTypeEnum.Faq);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Blazor can render while the awaited load is still pending, and this check skips that
            // pass.
            if (categoryList == null)
            {
                return;
            }

            builder.OpenComponent<AvContainer>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(containerBuilder =>
            {
                foreach (var category in categoryList)
                {
                    // For example, with root categories A and B and three entries all in A, only A
                    // gets an accordion, because B's list has a count of zero.
                    var faqItems = DataItems.Where(x => x.CategoryId == category.Id).ToList();

                    if (faqItems.Count > 0)
                    {
                        containerBuilder.OpenComponent<AvAccordion>(2);
                        containerBuilder.AddAttribute(3, "Theme", (ThemeTypeEnum?)ThemeTypeEnum.Light);
                        containerBuilder.AddAttribute(4, "TabSeperator", TabSeperatorEnum.Line);
                        containerBuilder.AddAttribute(5, "CssClass", "rounded mt-2");
                        containerBuilder.AddAttribute(6, "ShowHeader", true);
                        containerBuilder.AddAttribute(7, "HeaderTitle", category.Title);
                        containerBuilder.AddAttribute(8, "HeaderCssClass", "mb-0 h4");
                        containerBuilder.AddAttribute(9, "MultiOpenTab", true);
                        containerBuilder.AddAttribute(10, "TabsTitleCssClass", "h5 rounded");
                        containerBuilder.AddAttribute(11, "ChildContent", (RenderFragment)(accordionBuilder =>
                        {
                            foreach (var item in faqItems)
                            {
                                accordionBuilder.OpenComponent<AvAccordionTab>(12);
                                accordionBuilder.AddAttribute(13, "Title", item.Title);
                                accordionBuilder.AddAttribute(14, "TitleCssClass", "h4");
                                accordionBuilder.AddAttribute(15, "ChildContent", (RenderFragment)(tabBuilder =>
                                {
                                    // Casting to MarkupString renders the answer's HTML as markup
                                    // instead of escaped text.
                                    tabBuilder.AddContent(16, (MarkupString)item.Body);
                                }));
                                accordionBuilder.CloseComponent();
                            }
                        }));
                        containerBuilder.CloseComponent();
                    }
                }
            }));
            builder.CloseComponent();
        }
    }
}
