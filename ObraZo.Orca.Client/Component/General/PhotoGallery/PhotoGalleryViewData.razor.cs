/*
 * Renders the detail view of one photo gallery item: a cover image with the event date, the title
 * and description, a grid of photos, an optional tags box, and optional like, rating and comment
 * components. The DataItem setter copies the item's Id into itemId, which each interaction
 * component receives as SourceId together with the PhotoGallery part type. Nothing renders while
 * DataItem is null. Otherwise the markup is built by RenderContent, which is handed to AvContainer
 * as its ChildContent. The Enable flags decide which of the like, rating and comment components
 * appear.
 */
using ObraZo.Orca.Client.Component.General.FreeComment;
using ObraZo.Orca.Client.Component.General.FreeLike;
using ObraZo.Orca.Client.Component.General.FreeRating;
using ObraZo.Orca.Helpers.Enum.General;
using ObraZo.Orca.Translation;
using ObraZo.Orca.UI.Common.Skin;
using ObraZo.Orca.UI.Components.Container;
using ObraZo.Orca.UI.Components.Tag;
using ObraZo.Orca.ViewModels.General.PhotoGallery;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System;

namespace ObraZo.Orca.Client.Component.General.PhotoGallery
{
    public class PhotoGalleryViewData2 : ComponentBase
    {
        #region Inject

        [Inject] public Infrastructure.Setting.WebAppSetting WebAppSetting { get; set; }

        #endregion

        /// <summary>
        /// Id of the current item, sent as SourceId to the like, rating and comment components; it
        /// stays Guid.Empty until a non-null item is assigned.
        /// </summary>
        private Guid itemId = Guid.Empty;
        private PhotoGalleryViewModel dataItem;
        [Parameter]
        public PhotoGalleryViewModel DataItem
        {
            get { return dataItem; }
            // Assigning null clears only dataItem, so itemId keeps the Id of the last non-null
            // item.
            set
            {
                dataItem = value;
                if (value != null)
                {
                    itemId = dataItem.Id;
                }
            }
        }
        [Parameter] public EventCallback<PhotoGalleryViewModel> DataItemChanged { get; set; }

        [Parameter]
        public bool EnableFreeComment { get; set; }

        [Parameter]
        public bool EnableFreeRating { get; set; }

        [Parameter]
        public bool EnableFreeLike { get; set; }

        [Parameter]
        public int LikeCount { get; set; }

        /// <summary>
        /// The early return means RenderContent only runs with a non-null DataItem, so it reads
        /// Title, Description and Tags without null checks.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (DataItem == null)
            {
                return;
            }

            // Sequence numbers are fixed literals so that Blazor's diff can match frames between
            // renders; they must stay constant per call site and never be computed.
            builder.OpenComponent<AvContainer>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)RenderContent);
            builder.CloseComponent();
        }

        /// <summary>
        /// Each OpenElement or OpenComponent must be paired with exactly one CloseElement or
        /// CloseComponent, because every close ends the most recently opened frame; a missing close
        /// shifts all later markup into the wrong parent.
        /// </summary>
        private void RenderContent(RenderTreeBuilder builder)
        {
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "row mb-4");

            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "col-12 col-sm-6");
            if (DataItem?.CoverAttachment != null)
            {
                builder.OpenElement(6, "img");
                builder.AddAttribute(7, "class", "round-meduim border border-dark my-3 w-100 center");
                builder.AddAttribute(8, "src", DataItem.CoverAttachment.Data);
                builder.CloseElement();
            }
            // AddMarkupContent inserts raw HTML, while the AddContent calls below insert text that
            // Blazor escapes.
            builder.AddMarkupContent(9, "<br>\r\n                <i class=\"bi-calendar3 p-1\"></i>");
            builder.AddContent(10, DataItem.EventDatePersian);
            builder.CloseElement();

            builder.AddMarkupContent(11, "\r\n            ");

            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "col-12 col-sm-6");
            builder.OpenElement(14, "h2");
            builder.AddContent(15, DataItem.Title);
            builder.CloseElement();
            builder.AddMarkupContent(16, "<br>\r\n                ");
            builder.AddContent(17, DataItem.Description);
            builder.CloseElement();

            builder.CloseElement();

            builder.AddMarkupContent(18, "\r\n        ");

            builder.OpenElement(19, "div");
            builder.AddAttribute(20, "class", "row");
            // Each photo reuses sequences 21 to 25 and has no key, so between renders Blazor
            // matches photos by their position in the list.
            if (DataItem?.PhotoAttachments != null)
            {
                foreach (var attachment in DataItem.PhotoAttachments)
                {
                    builder.OpenElement(21, "div");
                    builder.AddAttribute(22, "class", "col-12 col-md-4 my-3");
                    builder.OpenElement(23, "img");
                    builder.AddAttribute(24, "class", "img-deco1");
                    builder.AddAttribute(25, "src", attachment.Data);
                    builder.CloseElement();
                    builder.CloseElement();
                }
            }
            builder.CloseElement();

            // The tags box is emitted only for a non-empty Tags string, and that raw string is
            // passed to AvTagView as its DataItem.
            if (!string.IsNullOrEmpty(DataItem.Tags))
            {
                builder.OpenElement(26, "div");
                builder.AddAttribute(27, "class", "mt-3");
                builder.OpenElement(28, "div");
                builder.AddAttribute(29, "class", "box rounded p-2");
                builder.OpenElement(30, "div");
                builder.AddAttribute(31, "class", "mb-3");
                builder.OpenElement(32, "label");
                builder.AddAttribute(33, "for", "name");
                builder.AddContent(34, DataDictionary.Tags);
                builder.CloseElement();
                builder.AddMarkupContent(35, "\r\n                        ");
                builder.OpenComponent<AvTagView>(36);
                builder.AddAttribute(37, "DataItem", DataItem.Tags);
                builder.AddAttribute(38, "CssClass", "form-control");
                builder.CloseComponent();
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }

            // Both columns are emitted whenever either flag is set, so the two-column layout stays
            // put. For example, with EnableFreeLike false and EnableFreeRating true, the left
            // col-6 col-sm-8 div is empty and the rating shows on the right.
            if (EnableFreeLike || EnableFreeRating)
            {
                builder.OpenElement(39, "div");
                builder.AddAttribute(40, "class", "mt-3");
                builder.OpenElement(41, "div");
                builder.AddAttribute(42, "class", "box rounded p-2");
                builder.OpenElement(43, "div");
                builder.AddAttribute(44, "class", "row");

                builder.OpenElement(45, "div");
                builder.AddAttribute(46, "class", "col-6 col-sm-8");
                if (EnableFreeLike)
                {
                    builder.OpenComponent<FreeLikeForm>(47);
                    builder.AddAttribute(48, "PartType", FreeLikePartTypeEnum.PhotoGallery);
                    builder.AddAttribute(49, "SourceId", itemId);
                    builder.CloseComponent();
                }
                builder.CloseElement();

                builder.AddMarkupContent(50, "\r\n                        ");

                builder.OpenElement(51, "div");
                builder.AddAttribute(52, "class", "col-6 col-sm-4 left");
                // Blank and filled stars both use the Warning theme and differ only by icon class.
                if (EnableFreeRating)
                {
                    builder.OpenComponent<FreeRatingForm>(53);
                    builder.AddAttribute(54, "PartType", FreeRatingPartTypeEnum.PhotoGallery);
                    builder.AddAttribute(55, "SourceId", itemId);
                    builder.AddAttribute(56, "ThemeBlank", ThemeTypeEnum.Warning);
                    builder.AddAttribute(57, "ThemeFill", ThemeTypeEnum.Warning);
                    builder.AddAttribute(58, "FillIconCssClass", "bi-star-fill");
                    builder.AddAttribute(59, "BlankIconCssClass", "bi-star");
                    builder.CloseComponent();
                }
                builder.CloseElement();

                // These three closes end the row, the box and the outer mt-3 div, in that order.
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }

            // The comment component sits outside any box and is always the last content rendered.
            if (EnableFreeComment)
            {
                builder.OpenComponent<FreeCommentRegisterViewer1>(60);
                builder.AddAttribute(61, "PartType", FreeCommentPartTypeEnum.PhotoGallery);
                builder.AddAttribute(62, "SourceId", itemId);
                builder.CloseComponent();
            }
        }
    }
}
