/*
 * Renders the full detail view of one content item. Inside an AvContainer it shows the cover
 * image, a media block with image, title, summary and a metadata line, the HTML body, a photo
 * gallery and the file attachment list. Below the container it adds the tags, a box with like and
 * rating forms, and a comment viewer. Assigning DataItem maps the item's part type to like, rating
 * and comment part types, and rendering shows each widget only when its Enable flag is on and its
 * mapped type is not None. contentId is passed as SourceId to every widget. After every render the
 * JavaScript function initFancybox is invoked.
 */
using ObraZo.Orca.Client.Component.Core.Attachment;
using ObraZo.Orca.Client.Component.General.FreeComment;
using ObraZo.Orca.Client.Component.General.FreeLike;
using ObraZo.Orca.Client.Component.General.FreeRating;
using ObraZo.Orca.Helpers.Enum;
using ObraZo.Orca.Helpers.Enum.General;
using ObraZo.Orca.Translation;
using ObraZo.Orca.UI.Common.Skin;
using ObraZo.Orca.UI.Components.Container;
using ObraZo.Orca.UI.Components.Tag;
using ObraZo.Orca.UI.Components.Viewer;
using ObraZo.Orca.ViewModels.General.Attachment;
using ObraZo.Orca.ViewModels.General.Content;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;

namespace ObraZo.Orca.Client.Component.General.Content
{
    public class ContentDetail3 : ComponentBase
    {
        /// <summary>
        /// Backing field for DataItem, whose setter derives the other private fields below.
        /// </summary>
        private ContentViewModel dataItem;

        /// <summary>
        /// Stays Guid.Empty until a non-null DataItem is assigned. After that it holds the item's
        /// Id and is passed as SourceId to the like, rating and comment components.
        /// </summary>
        private Guid contentId = Guid.Empty;
        private FreeLikePartTypeEnum freeLikePartType;
        private FreeRatingPartTypeEnum freeRatingPartType;
        private FreeCommentPartTypeEnum freeCommentPartType;

        [Inject] public IJSRuntime JSRuntime { get; set; }

        /// <summary>
        /// The derived state is computed in the setter, at the moment Blazor assigns the parameter,
        /// rather than in a lifecycle method. An Enable flag in the same parameter set may be
        /// assigned after this setter runs and replace the false written here. BuildRenderTree
        /// therefore tests the flag and the mapped type together, so a None mapping hides the
        /// widget whichever order the assignments happen in.
        /// </summary>
        [Parameter]
        public ContentViewModel DataItem
        {
            get => dataItem;
            set
            {
                dataItem = value;
                // Assigning null keeps the previous part types and contentId, but BuildRenderTree
                // then returns early without rendering anything.
                if (value != null)
                {
                    // Example: if the item's PartType maps to FreeLikePartTypeEnum.None,
                    // EnableFreeLike becomes false, and neither the heart icon with LikeCount nor
                    // the FreeLikeForm is rendered.
                    freeLikePartType = EnumConverter.ContentPartTypeToFreeLikePartType(dataItem.PartType);
                    if (freeLikePartType == FreeLikePartTypeEnum.None)
                        EnableFreeLike = false;

                    freeRatingPartType = EnumConverter.ContentPartTypeToFreeRatingPartType(dataItem.PartType);
                    if (freeRatingPartType == FreeRatingPartTypeEnum.None)
                        EnableFreeRating = false;

                    freeCommentPartType = EnumConverter.ContentPartTypeToFreeCommentPartType(dataItem.PartType);
                    if (freeCommentPartType == FreeCommentPartTypeEnum.None)
                        EnableFreeComment = false;

                    contentId = dataItem.Id;
                }
            }
        }

        [Parameter]
        public bool EnableFreeComment { get; set; }
        [Parameter]
        public bool EnableFreeRating { get; set; }
        [Parameter]
        public bool EnableFreeLike { get; set; }
        [Parameter]
        public int LikeCount { get; set; }
        [Parameter]
        public string DetaiUrl { get; set; }
    
    
        /// <summary>
        /// The firstRender argument is not checked, so initFancybox runs after every render,
        /// including re-renders caused by parameter changes, not only the first.
        /// </summary>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            await JSRuntime.InvokeVoidAsync("initFancybox");
        }

        /// <summary>
        /// With no DataItem nothing is emitted at all, not even the AvContainer.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (DataItem == null)
                return;

            builder.OpenComponent<AvContainer>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(content =>
            {
                if (DataItem?.CoverAttachment != null)
                {
                    content.OpenElement(2, "img");
                    content.AddAttribute(3, "class", "round-meduim border border-dark my-3 w-100 center");
                    content.AddAttribute(4, "src", DataItem.CoverAttachment.Data);
                    content.CloseElement();
                }

                content.OpenElement(5, "div");
                content.AddAttribute(6, "class", "row py-3");
                content.OpenElement(7, "div");
                content.AddAttribute(8, "class", "col p-3");
                content.OpenElement(9, "div");
                content.AddAttribute(10, "class", "media w-100 pos-relative");

                // The media image is optional. Without it the media block holds only the title,
                // summary and metadata.
                if (DataItem?.MediaAttachment != null)
                {
                    content.OpenElement(11, "img");
                    content.AddAttribute(12, "class", "d-flex me-3 w-1x rounded border border-dark");
                    content.AddAttribute(13, "src", DataItem.MediaAttachment.Data);
                    content.CloseElement();
                }

                content.OpenElement(14, "div");
                content.AddAttribute(15, "class", "media-body");
                content.OpenElement(16, "h2");
                content.AddAttribute(17, "class", "mt-0 brand-color1");
                content.AddContent(18, DataItem.Title);
                content.CloseElement();
                content.AddMarkupContent(19, "\r\n                        ");
                content.OpenElement(20, "span");
                content.AddContent(21, DataItem.Summary);
                content.CloseElement();
                content.AddMarkupContent(22, "\r\n                        ");

                content.OpenElement(23, "div");
                content.AddAttribute(24, "class", "txt-sm text-secondary");
                // The metadata line alternates fixed Bootstrap icon markup with the item's
                // category title, its CreateDatePersian text and its view count.
                content.AddMarkupContent(25, "<i class=\"bi-bookmark me-2\"></i>");
                content.AddContent(26, DataItem.Category.Title);
                content.AddMarkupContent(27, "\r\n                            <i class=\"bi-calendar3 me-1 ms-2\"></i>");
                content.AddContent(28, DataItem.CreateDatePersian);
                content.AddMarkupContent(29, "\r\n                            <i class=\"bi-eye me-1 ms-2\"></i>");
                // An int has no AddContent overload of its own, so it goes to the object overload.
                content.AddContent(30, DataItem.ViewCount);
                // This uses the same double test as the like form further down, so the like count
                // appears exactly when the FreeLikeForm does.
                if (EnableFreeLike && freeLikePartType != FreeLikePartTypeEnum.None)
                {
                    content.AddMarkupContent(31, "<i class=\"bi bi-heart-fill me-1 ms-2\"></i>");
                    content.AddContent(32, LikeCount);
                }
                content.CloseElement();

                content.AddMarkupContent(33, "\r\n                        <br class=\"clear\">\r\n                        <br>");
                // These four closes end, in order, the media-body, media, col and row divs opened
                // above. The text div was already closed before the line breaks.
                content.CloseElement();
                content.CloseElement();
                content.CloseElement();
                content.CloseElement();

                content.AddMarkupContent(34, "\r\n        <br>\r\n        ");
                content.OpenElement(35, "p");
                content.AddAttribute(36, "class", "text-justify");
                // Body goes in as raw HTML through MarkupString, not as encoded text.
                content.AddContent(37, new MarkupString(DataItem.Body));
                content.CloseElement();

                content.AddMarkupContent(38, "\r\n        ");
                content.OpenElement(39, "div");
                content.AddAttribute(40, "class", "row");
                // Each photo becomes an AvImageView in a one-third-width column, titled with the
                // item's title. The row div is emitted even when there are no photos.
                if (DataItem?.PhotoAttachments != null)
                {
                    foreach (AttachmentData photo in DataItem.PhotoAttachments)
                    {
                        content.OpenElement(41, "div");
                        content.AddAttribute(42, "class", "col-12 col-md-4 my-3");
                        content.OpenComponent<AvImageView>(43);
                        content.AddAttribute(44, "ImageTitle", DataItem.Title);
                        content.AddAttribute(45, "ImageUrl", photo.Data);
                        content.AddAttribute(46, "ImageCssClass", "img-deco1");
                        content.CloseComponent();
                        content.CloseElement();
                    }
                }
                content.CloseElement();

                content.AddMarkupContent(47, "\r\n        ");
                content.OpenElement(48, "div");
                content.AddAttribute(49, "class", "row");
                // The file row and the AttachmentPreviewList are added whatever FileAttachments
                // holds. There is no check here as there is for photos.
                content.OpenComponent<AttachmentPreviewList>(50);
                content.AddAttribute(51, "DataItems", DataItem.FileAttachments);
                content.AddAttribute(52, "ItemCssClass", "col-4 col-sm-2");
                content.AddAttribute(53, "AttachmentLabel", DataDictionary.FilesLabel);
                content.CloseComponent();
                content.CloseElement();
            }));
            builder.CloseComponent();

            // The tag section is added to the outer builder after the AvContainer is closed, so it
            // sits outside the container. It is skipped when Tags is null or empty.
            if (!string.IsNullOrEmpty(DataItem.Tags))
            {
                builder.OpenElement(54, "div");
                builder.AddAttribute(55, "class", "mt-3");
                builder.OpenElement(56, "div");
                builder.AddAttribute(57, "class", "box rounded p-2");
                builder.OpenElement(58, "div");
                builder.AddAttribute(59, "class", "mb-3");
                builder.OpenElement(60, "label");
                // The label carries a for attribute, but nothing with that id is emitted in this
                // markup.
                builder.AddAttribute(61, "for", "name");
                builder.AddContent(62, DataDictionary.Tags);
                builder.CloseElement();
                builder.AddMarkupContent(63, "\r\n                    ");
                builder.OpenComponent<AvTagView>(64);
                builder.AddAttribute(65, "DataItem", DataItem.Tags);
                builder.AddAttribute(66, "CssClass", "form-control");
                builder.CloseComponent();
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }

            // The box appears when at least one of the like or rating widgets is active. Both
            // columns are still emitted, and the column for an inactive widget stays empty.
            // Example: like active and rating inactive gives a like form on the left and an empty
            // right column.
            if ((EnableFreeLike && freeLikePartType != FreeLikePartTypeEnum.None) || (EnableFreeRating && freeRatingPartType != FreeRatingPartTypeEnum.None))
            {
                builder.OpenElement(67, "div");
                builder.AddAttribute(68, "class", "mt-3");
                builder.OpenElement(69, "div");
                builder.AddAttribute(70, "class", "box rounded p-2");
                builder.OpenElement(71, "div");
                builder.AddAttribute(72, "class", "row");

                builder.OpenElement(73, "div");
                builder.AddAttribute(74, "class", "col-6 col-sm-8");
                if (EnableFreeLike && freeLikePartType != FreeLikePartTypeEnum.None)
                {
                    builder.OpenComponent<FreeLikeForm>(75);
                    builder.AddAttribute(76, "PartType", freeLikePartType);
                    builder.AddAttribute(77, "SourceId", contentId);
                    builder.CloseComponent();
                }
                builder.CloseElement();

                builder.AddMarkupContent(78, "\r\n                    ");
                builder.OpenElement(79, "div");
                builder.AddAttribute(80, "class", "col-6 col-sm-4 left");
                if (EnableFreeRating && freeRatingPartType != FreeRatingPartTypeEnum.None)
                {
                    // The rating form gets the Warning theme for both its blank and filled states,
                    // with outlined and filled Bootstrap star icons.
                    builder.OpenComponent<FreeRatingForm>(81);
                    builder.AddAttribute(82, "PartType", freeRatingPartType);
                    builder.AddAttribute(83, "SourceId", contentId);
                    builder.AddAttribute(84, "ThemeBlank", ThemeTypeEnum.Warning);
                    builder.AddAttribute(85, "ThemeFill", ThemeTypeEnum.Warning);
                    builder.AddAttribute(86, "FillIconCssClass", "bi-star-fill");
                    builder.AddAttribute(87, "BlankIconCssClass", "bi-star");
                    builder.CloseComponent();
                }
                builder.CloseElement();

                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }

            // The comment viewer goes last, after the tags and the like/rating box, bound to the
            // same part type mapping and contentId.
            if (EnableFreeComment && freeCommentPartType != FreeCommentPartTypeEnum.None)
            {
                builder.OpenComponent<FreeCommentRegisterViewer1>(88);
                builder.AddAttribute(89, "PartType", freeCommentPartType);
                builder.AddAttribute(90, "SourceId", contentId);
                builder.CloseComponent();
            }
        }
    }
}
