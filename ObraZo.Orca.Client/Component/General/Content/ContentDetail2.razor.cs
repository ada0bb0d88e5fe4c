/*
 * Renders a list of content items, one outer "container" div per item, holding an optional cover
 * image and an AvContainer. The AvContainer's child content lays the title and HTML body out in a
 * wide column, with the item's photos stacked in a narrower column beside it. The markup is built
 * directly with RenderTreeBuilder calls. The fixed sequence numbers mark source positions, so
 * every loop pass reuses the same numbers and Blazor's diffing can still match frames between
 * renders.
 */
using ObraZo.Orca.UI.Components.Container;
using ObraZo.Orca.ViewModels.General.Attachment;
using ObraZo.Orca.ViewModels.General.Content;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ObraZo.Orca.Client.Component.General.Content
{
    public class ContentDetail2 : ComponentBase
    {
        [Parameter]
        public List<ContentViewModel> DataItems { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // DataItems is read without a null check, so the parent must supply a list. An empty
            // list renders nothing.
            for (int index = 0; index < DataItems.Count; index++)
            {
                ContentViewModel entity = DataItems[index];

                builder.OpenElement(0, "div");
                builder.AddAttribute(1, "class", "container");

                if (entity?.CoverAttachment != null)
                {
                    builder.OpenElement(2, "img");
                    builder.AddAttribute(3, "class", "round-meduim border border-dark my-3 w-100 center");
                    builder.AddAttribute(4, "src", entity.CoverAttachment.Data);
                    builder.CloseElement();
                }

                builder.OpenComponent<AvContainer>(5);
                // entity is declared inside the loop body, so each fragment captures its own item
                // rather than the last one the loop reached.
                builder.AddAttribute(6, "ChildContent", (RenderFragment)(content =>
                {
                    content.OpenElement(7, "div");
                    content.AddAttribute(8, "class", "row");

                    content.OpenElement(9, "div");
                    content.AddAttribute(10, "class", "col-8 col-md-8 my-2");
                    content.OpenElement(11, "h2");
                    content.AddAttribute(12, "class", "line-deco line-deco-dark container");
                    content.OpenElement(13, "span");
                    content.AddContent(14, entity.Title);
                    content.CloseElement();
                    content.CloseElement();
                    content.AddMarkupContent(15, "\r\n                    ");
                    content.OpenElement(16, "p");
                    content.AddAttribute(17, "class", "text-justify my-3 p-3");
                    // Wrapping Body in MarkupString makes Blazor insert it as raw HTML instead of
                    // encoding it as text.
                    content.AddContent(18, new MarkupString(entity.Body));
                    content.CloseElement();
                    content.CloseElement();

                    content.AddMarkupContent(19, "\r\n                ");
                    content.OpenElement(20, "div");
                    content.AddAttribute(21, "class", "col-12 col-md-4 my-5");
                    // When an item has no photo list, the right-hand column div is still emitted,
                    // just empty, so the row layout stays the same.
                    if (entity?.PhotoAttachments != null)
                    {
                        foreach (AttachmentData photo in entity.PhotoAttachments)
                        {
                            content.OpenElement(22, "div");
                            content.AddAttribute(23, "class", "col-12 col-md-12 my-3 w-100");
                            content.OpenElement(24, "img");
                            content.AddAttribute(25, "class", "img-deco1");
                            content.AddAttribute(26, "src", photo.Data);
                            content.CloseElement();
                            content.CloseElement();
                        }
                    }
                    content.CloseElement();

                    content.CloseElement();
                }));
                builder.CloseComponent();

                builder.CloseElement();
            }
        }
    }
}
