/*
 * Renders a list of photo gallery items as cards. Each card has an optional cover image and a
 * button-styled link to the item's detail page, whose URL is built from IndexId and Title. Nothing
 * renders when DataItems is null, and an empty list yields no cards.
 */
using System.Collections.Generic;
using ObraZo.Orca.ViewModels.General.PhotoGallery;
using ObraZo.Orca.Client.Infrastructure.Constant;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ObraZo.Orca.Client.Component.General.PhotoGallery
{
    public class PhotoGalleryViewList2 : ComponentBase
    {
        [Parameter] public List<PhotoGalleryViewModel> DataItems { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (DataItems == null)
            {
                return;
            }

            // Every card reuses sequences 0 to 10 and has no key, so between renders cards are
            // matched by their position in the list.
            foreach (var item in DataItems)
            {
                builder.OpenElement(0, "div");
                builder.AddAttribute(1, "class", "card p-2");
                if (item?.CoverAttachment != null)
                {
                    builder.OpenElement(2, "img");
                    builder.AddAttribute(3, "class", "round-meduim border border-dark my-3");
                    builder.AddAttribute(4, "src", item.CoverAttachment.Data);
                    builder.CloseElement();
                }
                builder.OpenElement(5, "div");
                builder.AddAttribute(6, "class", "card-body");
                builder.OpenElement(7, "a");
                // The link target comes from PageUrlConstants using the item's IndexId and Title,
                // and the same Title is also the link text.
                builder.AddAttribute(8, "href", PageUrlConstants.GetSectionPhotoGalleryDetailByIndexId(item.IndexId, item.Title));
                builder.AddAttribute(9, "class", "btn btn-primary");
                builder.AddContent(10, item.Title);
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }
        }
    }
}
