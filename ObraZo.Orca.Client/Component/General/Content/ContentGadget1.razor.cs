/*
 * Renders content items as a grid of clickable cards, three per row from the medium Bootstrap
 * breakpoint up. Each card is one anchor to the item's detail page. The anchor wraps a picture, a
 * title block and a footer with the category, creation date and view count. PictuerType decides
 * where the picture comes from. When that attachment is missing, the card uses a default URL from
 * WebAppSetting.ContentSettings for the item's PartType. Pictures are emitted through a shared
 * helper whose sequence numbers are reserved in blocks of three.
 */
using ObraZo.Orca.Client.Infrastructure.Constant;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Helpers.Enum.General;
using ObraZo.Orca.ViewModels.General.Content;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System.Linq;
namespace ObraZo.Orca.Client.Component.General.Content;

public class ContentGadget1 : ComponentBase
{

    /// <summary>
    /// WebAppSetting
    /// </summary>
    [Inject] public WebAppSetting WebAppSetting { get; set; }

    #region Parameter


    /// <summary>
    /// A null list renders nothing at all, not even the empty row container.
    /// </summary>
    [Parameter] public List<ContentViewModel> DataItems { get; set; }
    /// <summary>
    /// Detail Navigation Url
    /// </summary>
    [Parameter] public string DetailUrl { get; set; }
    /// <summary>
    /// Selects the source of each card's picture: the first photo, the media attachment or the
    /// cover. Any other value leaves the card without an image, because the switch has no default
    /// branch.
    /// </summary>
    [Parameter] public PictuerTypeEnum PictuerType { get; set; }

    #endregion

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (DataItems == null)
            return;

        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "row");
        foreach (var content in DataItems)
        {
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "col-12 col-md-4 mb-4");
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "card h-100 box box-round p-0 shadow hover-effect1");
            builder.OpenElement(6, "a");
            builder.AddAttribute(7, "class", "simple-link");
            // The anchor stays open until after the footer, so the whole card, picture included,
            // is one link. The link is built from DetailUrl plus the item's IndexId and Title.
            builder.AddAttribute(8, "href", PageUrlConstants.GetSectionDefaultDetailByIndexId(DetailUrl, content.IndexId, content.Title));

            switch (PictuerType)
            {
                // For an item with two photo attachments, only PhotoAttachments[0].Data becomes
                // the img src.
                case PictuerTypeEnum.Photo:
                    // A null or empty PhotoAttachments list falls back to the default picture.
                    if (content?.PhotoAttachments != null && content.PhotoAttachments.Any())
                        AddPicture(builder, 9, content.PhotoAttachments[0].Data);
                    else
                        AddPicture(builder, 12, WebAppSetting.ContentSettings.GetDefaultMediaUrl(content.PartType));
                    break;
                // Media and Cover each check a single attachment object and fall back to the same
                // PartType default when it is null.
                case PictuerTypeEnum.Media:
                    if (content?.MediaAttachment != null)
                        AddPicture(builder, 15, content.MediaAttachment.Data);
                    else
                        AddPicture(builder, 18, WebAppSetting.ContentSettings.GetDefaultMediaUrl(content.PartType));
                    break;
                case PictuerTypeEnum.Cover:
                    if (content?.CoverAttachment != null)
                        AddPicture(builder, 21, content.CoverAttachment.Data);
                    else
                        AddPicture(builder, 24, WebAppSetting.ContentSettings.GetDefaultMediaUrl(content.PartType));
                    break;
            }

            builder.OpenElement(27, "div");
            builder.AddAttribute(28, "class", "card-body");
            // The fixed 76px height gives the title area the same space on every card, whatever
            // the title's length.
            builder.AddAttribute(29, "style", "height: 76px;");
            builder.OpenElement(30, "div");
            builder.AddAttribute(31, "class", "card-title px-2");
            builder.OpenElement(32, "h2");
            builder.AddAttribute(33, "class", "h6 brand-color1");
            builder.AddContent(34, content.Title);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(35, "\r\n                        ");

            builder.OpenElement(36, "div");
            builder.AddAttribute(37, "class", "card-footer px-2 mt-4");
            builder.OpenElement(38, "div");
            builder.AddAttribute(39, "class", "txt-sm txt-gray");
            builder.AddMarkupContent(40, "<i class=\"bi-bookmark-fill me-2\"></i>");
            builder.AddContent(41, content.Category.Title);
            builder.AddMarkupContent(42, "\r\n                                <i class=\"bi-calendar mx-2 text-info\"></i>");
            builder.AddContent(43, content.CreateDatePersian);
            builder.AddMarkupContent(44, "\r\n                                <i class=\"bi-eye mx-2 text-success\"></i>");
            builder.AddContent(45, content.ViewCount);
            builder.CloseElement();
            builder.CloseElement();

            // These three closes end the anchor, the card and the column, in the reverse of the
            // order they were opened.
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }
        // Closes the row div opened before the loop.
        builder.CloseElement();
    }

    /// <summary>
    /// Uses sequence, sequence + 1 and sequence + 2. That is why the call sites above step by three
    /// (9, 12, 15 ... 24), and why the card body resumes at 27. Overlapping numbers would mislead
    /// the render tree diff.
    /// </summary>
    private static void AddPicture(RenderTreeBuilder builder, int sequence, object source)
    {
        builder.OpenElement(sequence, "img");
        builder.AddAttribute(sequence + 1, "class", "w-100 rounded");
        builder.AddAttribute(sequence + 2, "src", source);
        builder.CloseElement();
    }
}
