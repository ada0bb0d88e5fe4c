/*
 * Shows document entries in one of two forms, depending on how many there are. With two or more
 * items it renders a striped, bordered table. Each row holds a 1-based row number and a link to
 * the item's attachment data, shown with the item's title and opened in a new tab. With exactly
 * one item it renders an attachment preview component instead, passing the attachment, title and
 * description. A null or empty list renders nothing.
 */
using System.Collections.Generic;
using System.Linq;
using ObraZo.Orca.Client.Component.Core.Attachment;
using ObraZo.Orca.Translation;
using ObraZo.Orca.UI.Common.EnumDefintion;
using ObraZo.Orca.UI.Components.Link;
using ObraZo.Orca.ViewModels.Custom.DocumentManager;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ObraZo.Orca.Client.Component.Custom.DocumentManager
{
    public class DocumentManagerViewList1 : ComponentBase
    {
        [Parameter]
        public List<DocumentManagerViewModel> DataItems { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The null-conditional makes a null list compare as false. This branch and the
            // single-item branch below can never both run, since the count is either above one or
            // equal to one.
            if (DataItems?.Count > 1)
            {
                builder.OpenElement(0, "div");
                builder.AddAttribute(1, "class", "table-responsive pt-2");
                builder.OpenElement(2, "table");
                builder.AddAttribute(3, "class", "table table-bordered table-striped table-hover table-sm");

                builder.OpenElement(4, "thead");
                builder.AddAttribute(5, "class", "thead-light");
                builder.OpenElement(6, "tr");
                builder.OpenElement(7, "th");
                builder.AddAttribute(8, "class", "index-col");
                builder.AddContent(9, DataDictionary.Row);
                builder.CloseElement();
                builder.OpenElement(11, "th");
                builder.AddAttribute(12, "scope", "col");
                builder.AddContent(13, DataDictionary.DirectLink);
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();

                builder.OpenElement(15, "tbody");
                // Rows come out in list order, and the loop reuses the same sequence numbers for
                // every row.
                for (int index = 0; index < DataItems.Count; index++)
                {
                    // entity is declared inside the loop body, so each ChildContent lambda
                    // captures its own item rather than the last one.
                    var entity = DataItems[index];

                    builder.OpenElement(16, "tr");
                    builder.OpenElement(17, "td");
                    builder.AddAttribute(18, "class", "index-col");
                    // The shown row number is index plus one, so the third item (index 2) shows 3.
                    builder.AddContent(19, index + 1);
                    builder.CloseElement();
                    builder.OpenElement(21, "td");
                    builder.AddAttribute(22, "scope", "col");
                    builder.OpenComponent<AvHyperLink>(23);
                    // The link target is read straight from FileAttachment.Data, so each item
                    // needs a non-null FileAttachment or this line throws.
                    builder.AddAttribute(24, "NavigationUrl", entity.FileAttachment.Data);
                    builder.AddAttribute(25, "LinkType", OpenLinkTypeEnum.NewTab);
                    builder.AddAttribute(26, "ChildContent", (RenderFragment)(childBuilder => childBuilder.AddContent(27, entity.Title)));
                    builder.CloseComponent();
                    builder.CloseElement();
                    builder.CloseElement();
                }
                builder.CloseElement();

                builder.CloseElement();
                builder.CloseElement();
            }

            // A single item skips the table and gets a preview of its attachment, labelled with
            // its title and described by its description.
            if (DataItems?.Count == 1)
            {
                var item = DataItems.First();

                builder.OpenComponent<AttachmentPreviewItem>(28);
                builder.AddAttribute(29, "DataItem", item.FileAttachment);
                builder.AddAttribute(30, "AttachmentLabel", item.Title);
                builder.AddAttribute(31, "AttachmentDescription", item.Description);
                builder.CloseComponent();
            }
        }
    }
}
