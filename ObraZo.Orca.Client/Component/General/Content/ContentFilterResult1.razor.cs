/*
 * Shows the outcome of a content search. It renders nothing while DataItems is null and a warning
 * alert when the list is empty. Otherwise it shows an info alert with the hit count, followed by
 * ContentHyperLinks1 listing the items inside a container.
 */
using ObraZo.Orca.UI.Common.Skin;
using ObraZo.Orca.UI.Components.Alert;
using ObraZo.Orca.UI.Components.Container;
using ObraZo.Orca.Translation;
using ObraZo.Orca.ViewModels.General.Content;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;

namespace ObraZo.Orca.Client.Component.General.Content;

public class ContentFilterResult1 : ComponentBase
{
    [Parameter]
    public List<ContentViewModel> DataItems { get; set; }

    [Parameter]
    public string NavigationUrl { get; set; }

    [Parameter]
    public string IconCssClass { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Null renders nothing at all, unlike an empty list, which produces the warning in the
        // else branch.
        if (DataItems == null)
            return;

        if (DataItems.Count > 0)
        {
            builder.OpenComponent<AvAlert>(0);
            builder.AddAttribute(1, "Theme", (ThemeTypeEnum?)ThemeTypeEnum.Info);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(alertBuilder =>
            {
                alertBuilder.AddContent(3, DataDictionary.SearchResult);
                alertBuilder.AddContent(4, ": ");
                // Count is read when the fragment runs, so for three items the alert shows the
                // translated result label followed by ": 3".
                alertBuilder.AddContent(5, DataItems.Count);
            }));
            builder.CloseComponent();

            builder.OpenComponent<AvContainer>(7);
            builder.AddAttribute(8, "ChildContent", (RenderFragment)(containerBuilder =>
            {
                containerBuilder.OpenComponent<ContentHyperLinks1>(9);
                containerBuilder.AddAttribute(10, "NavigationUrl", NavigationUrl);
                containerBuilder.AddAttribute(11, "IconCssClass", IconCssClass);
                // ToList gives the child a new list holding the same items, so adding or removing
                // entries in the child's list does not change DataItems.
                containerBuilder.AddAttribute(12, "ContentsDataItem", DataItems.ToList());
                containerBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }
        else
        {
            builder.OpenComponent<AvAlert>(13);
            builder.AddAttribute(14, "Theme", (ThemeTypeEnum?)ThemeTypeEnum.Warning);
            builder.AddAttribute(15, "ChildContent", (RenderFragment)(alertBuilder =>
            {
                alertBuilder.AddContent(16, SystemMessages.Message9003);
            }));
            builder.CloseComponent();
        }
    }
}
