/*
 * Renders content items as linked cards inside one row div. Each card's picture is chosen by
 * PictuerType from the photo, media or cover attachment, falling back to a default URL from the
 * injected WebAppSetting. BuildRenderTree walks DataItems in order and emits every card with the
 * same fixed sequence numbers. It hands each img to AddPicture, which takes three consecutive
 * numbers. Each card's link is built by PageUrlConstants from DetailUrl plus the item's IndexId
 * and Title.
 */
using ObraZo.Orca.Client.Infrastructure.Constant;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Helpers.Enum.General;
using ObraZo.Orca.ViewModels.General.Content;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
namespace ObraZo.Orca.Client.Component.General.Content;

/// <summary>
/// Renders each item as a compact card with a picture in the left third and the title in the right
/// two thirds, two per row on small screens and three on medium.
/// </summary>
public class ContentGadget2 : ComponentBase
{
    /// <summary>
    /// WebAppSetting
    /// </summary>
    [Inject] public WebAppSetting WebAppSetting { get; set; }

    #region Parameter


    /// <summary>
    /// A null list renders nothing at all, while an empty list still renders the outer row div with
    /// no cards.
    /// </summary>
    [Parameter] public List<ContentViewModel> DataItems { get; set; }
    /// <summary>
    /// Detail Navigation Url
    /// </summary>
    [Parameter] public string DetailUrl { get; set; }
    /// <summary>
    /// Selects which attachment supplies each card's picture.
    /// </summary>
    [Parameter] public PictuerTypeEnum PictuerType { get; set; }

    #endregion

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Returning before OpenElement leaves the render tree empty rather than half built.
        if (DataItems == null)
            return;

        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "row");
        // Every card reuses sequence numbers 2 to 47, so Blazor matches cards by their position in
        // DataItems.
        foreach (var content in DataItems)
        {
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "col-12 col-sm-6 col-md-4 mb-4");
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "box round-normal shadow hover-effect1");
            builder.OpenElement(6, "a");
            builder.AddAttribute(7, "class", "simple-link");
            // The whole card sits inside this anchor, so a click anywhere on it navigates to the
            // detail page.
            builder.AddAttribute(8, "href", PageUrlConstants.GetSectionDefaultDetailByIndexId(DetailUrl, content.IndexId, content.Title));
            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "px-2 py-3");
            builder.OpenElement(11, "div");
            builder.AddAttribute(12, "class", "row pb-2");

            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "col-4");
            // Picture blocks start at 15 and step by 3 to match the three sequence numbers
            // AddPicture uses; 30 + 3 leaves 33 free for the markup that follows.
            switch (PictuerType)
            {
                // A PictuerType outside these three cases leaves the col-4 column empty.
                case PictuerTypeEnum.Photo:
                    // An empty PhotoAttachments list falls back to the default picture.
                    if (content?.PhotoAttachments != null && content.PhotoAttachments.Any())
                        AddPicture(builder, 15, content.PhotoAttachments[0].Data);
                    else
                        AddPicture(builder, 18, WebAppSetting.ContentSettings.GetDefaultMediaUrl(content.PartType));
                    break;
                case PictuerTypeEnum.Media:
                    // A null MediaAttachment falls back to the default media URL for the item's
                    // PartType.
                    if (content?.MediaAttachment != null)
                        AddPicture(builder, 21, content.MediaAttachment.Data);
                    else
                        AddPicture(builder, 24, WebAppSetting.ContentSettings.GetDefaultMediaUrl(content.PartType));
                    break;
                case PictuerTypeEnum.Cover:
                    // Unlike the other two cases, the Cover fallback asks for the default cover
                    // URL.
                    if (content?.CoverAttachment != null)
                        AddPicture(builder, 27, content.CoverAttachment.Data);
                    else
                        AddPicture(builder, 30, WebAppSetting.ContentSettings.GetDefaultCoverUrl(content.PartType));
                    break;
            }
            // Closes the col-4 div only after the switch, so the picture stays inside the left
            // column.
            builder.CloseElement();
            builder.AddMarkupContent(33, "\r\n                                ");

            builder.OpenElement(34, "div");
            builder.AddAttribute(35, "class", "col-8");
            builder.OpenElement(36, "h4");
            builder.AddAttribute(37, "class", "brand-color1 mt-0 mb-4");
            builder.AddContent(38, content.Title);
            builder.CloseElement();
            builder.CloseElement();

            // Closes the row pb-2 div, so the category and date line below spans the full card
            // width.
            builder.CloseElement();
            builder.AddMarkupContent(39, "\r\n                            ");

            builder.OpenElement(40, "div");
            builder.AddAttribute(41, "class", "txt-sm txt-gray mt-2");
            builder.AddMarkupContent(42, "<i class=\"bi-bookmark-fill me-2\"></i>");
            // Category is dereferenced without a null check, so every item needs one.
            builder.AddContent(43, content.Category.Title);
            builder.AddMarkupContent(44, "<br>\r\n                                <i class=\"bi-calendar me-2\"></i>");
            builder.AddContent(45, content.CreateDatePersian);
            builder.AddMarkupContent(46, "&nbsp;<i class=\"bi-eye mx-2\"></i>");
            builder.AddContent(47, content.ViewCount);
            builder.CloseElement();

            // These four closes end the px-2 py-3 div, the anchor, the box and the column, in that
            // order.
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }
        builder.CloseElement();
    }

    /// <summary>
    /// Adds one img element using sequence through sequence + 2.
    /// </summary>
    private static void AddPicture(RenderTreeBuilder builder, int sequence, object source)
    {
        // With sequence 27, the element and its two attributes use 27, 28 and 29.
        builder.OpenElement(sequence, "img");
        builder.AddAttribute(sequence + 1, "class", "w-100 rounded");
        builder.AddAttribute(sequence + 2, "src", source);
        builder.CloseElement();
    }
}
