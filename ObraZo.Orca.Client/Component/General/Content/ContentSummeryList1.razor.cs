/*
 * Renders a summary entry for each content item, each wrapped in its own AvContainer. An entry
 * shows an optional media image, a title linking to the detail page and the summary text. It ends
 * with a metadata line holding the category, creation date, view count and a second link to the
 * same detail page. Each container's child content is a fragment that captures its item and is
 * built by RenderEntity.
 */
using ObraZo.Orca.Client.Infrastructure.Constant;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Helpers.Enum.General;
using ObraZo.Orca.UI.Components.Container;
using ObraZo.Orca.ViewModels.General.Category;
using ObraZo.Orca.ViewModels.General.Content;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using ObraZo.Orca.Translation;

namespace ObraZo.Orca.Client.Component.General.Content;

public  class ContentSummeryList1 : ComponentBase
{
    [Inject] public WebAppSetting WebAppSetting { get; set; }

    #region Parameter

    [Parameter]
    public List<ContentViewModel> DataItems { get; set; }

    [Parameter]
    public List<CategoryViewModel> categoryViewModels { get; set; }

    /// <summary>
    /// Content Part Type
    /// </summary>
    [Parameter]
    public ContentPartTypeEnum PartType { get; set; }

    /// <summary>
    /// Detail Navigation Url
    /// </summary>
    [Parameter]
    public string DetailUrl { get; set; }
    #endregion

    /// <summary>
    /// DataItems is enumerated without a null check, so the parent must pass a list. An empty list
    /// renders nothing.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        foreach (var entity in DataItems)
        {
            builder.OpenComponent<AvContainer>(0);
            // The lambda captures the foreach variable entity, which C# scopes per iteration, so
            // every container renders its own item.
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(childBuilder => RenderEntity(childBuilder, entity)));
            builder.CloseComponent();
        }
    }

    /// <summary>
    /// Sequence numbers start at 2 here because this builder belongs to the child fragment, not to
    /// the outer tree.
    /// </summary>
    private void RenderEntity(RenderTreeBuilder builder, ContentViewModel entity)
    {
        // Computed once and reused for both the title link and the trailing view link.
        var detailUrl = PageUrlConstants.GetSectionDefaultDetailByIndexId(DetailUrl, entity.IndexId, entity.Title);

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "media");
        // Without a media attachment the image is left out entirely; no default picture replaces
        // it.
        if (entity?.MediaAttachment != null)
        {
            builder.OpenElement(4, "img");
            builder.AddAttribute(5, "class", "d-flex me-3 w-1x rounded border border-dark");
            builder.AddAttribute(6, "src", entity.MediaAttachment.Data);
            builder.CloseElement();
        }

        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "media-body");
        builder.OpenElement(9, "h2");
        builder.AddAttribute(10, "class", "mt-0 brand-color1");
        builder.OpenElement(11, "a");
        builder.AddAttribute(12, "href", detailUrl);
        builder.AddContent(13, entity.Title);
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(14, "\r\n                ");
        builder.AddContent(15, entity.Summary);
        builder.AddMarkupContent(16, "\r\n                ");

        builder.OpenElement(17, "div");
        builder.AddAttribute(18, "class", "txt-sm text-secondary mt-4");
        builder.AddMarkupContent(19, "<i class=\"bi bi-bookmark-fill mx-2\"></i>");
        // Category is read directly, so every item needs one set.
        builder.AddContent(20, entity.Category.Title);
        builder.AddMarkupContent(21, "\r\n                    <i class=\"bi bi-calendar3 mx-2\"></i>");
        builder.AddContent(22, entity.CreateDatePersian);
        builder.AddMarkupContent(23, "\r\n                    <i class=\"bi bi-eye-fill mx-2\"></i>");
        builder.AddContent(24, entity.ViewCount);
        builder.AddMarkupContent(25, "\r\n                    ");
        builder.OpenElement(26, "a");
        builder.AddAttribute(27, "href", detailUrl);
        // DataDictionary.View supplies the text of the second link to the detail page.
        builder.AddContent(28, DataDictionary.View);
        builder.CloseElement();
        builder.CloseElement();

        // Closes media-body, then the outer media div.
        builder.CloseElement();
        builder.CloseElement();
    }
}
