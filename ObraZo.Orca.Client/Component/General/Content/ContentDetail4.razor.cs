/*
 * Renders one content item with parts the parent switches on or off: a title, a cover image, and a
 * summary block with media image and metadata. Every view also gets the HTML body, photos, files
 * and tags, all inside an item div whose class is ItemCssClass. The like/rating box and the
 * comment viewer follow outside that div. OnParametersSet maps the item's part type for each
 * requested widget and clears any Enable flag whose mapping is None, so BuildRenderTree tests the
 * flags alone. The CSS classes are parameters, and the title, summary, photo and tag classes fall
 * back to built-in values.
 */
using ObraZo.Orca.Client.Component.Core.Attachment;
using ObraZo.Orca.Client.Component.General.FreeComment;
using ObraZo.Orca.Client.Component.General.FreeLike;
using ObraZo.Orca.Client.Component.General.FreeRating;
using ObraZo.Orca.Helpers.Enum;
using ObraZo.Orca.Helpers.Enum.General;
using ObraZo.Orca.Translation;
using ObraZo.Orca.UI.Common.Skin;
using ObraZo.Orca.UI.Components.Tag;
using ObraZo.Orca.UI.Components.Viewer;
using ObraZo.Orca.ViewModels.General.Attachment;
using ObraZo.Orca.ViewModels.General.Content;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ObraZo.Orca.Client.Component.General.Content
{
    public class ContentDetail4 : ComponentBase
    {
        /// <summary>
        /// This default applies only when the parent does not pass the parameter. A null passed
        /// explicitly stays null.
        /// </summary>
        [Parameter]
        public string TitleCssClass { get; set; } = "ctx-brand1";
        [Parameter]
        public string SummaryCssClass { get; set; } = "text-secondary";
   
    
        /// <summary>
        /// Stays Guid.Empty until OnParametersSet sees a non-null DataItem. It is then passed as
        /// SourceId to the like, rating and comment components.
        /// </summary>
        private Guid contentId = Guid.Empty;
        private FreeLikePartTypeEnum freeLikePartType;
        private FreeRatingPartTypeEnum freeRatingPartType;
        private FreeCommentPartTypeEnum freeCommentPartType;

        [Parameter]
        public ContentViewModel DataItem { get; set; }

        [Parameter]
        public bool EnableFreeComment { get; set; }
        [Parameter]
        public bool EnableFreeRating { get; set; }
        [Parameter]
        public bool EnableFreeLike { get; set; }
        [Parameter]
        public int LikeCount { get; set; }
        
    
        [Parameter]
        public bool ShowTitle { get; set; }
        [Parameter]
        public bool ShowCover { get; set; }
        [Parameter]
        public bool ShowSummary { get; set; }
        [Parameter]
        public string ItemCssClass { get; set; }
        [Parameter]
        public string TagCssClass { get; set; }
        [Parameter]
        public string PhotoCssClass { get; set; } = "img-deco1";

        /// <summary>
        /// This runs after every parameter assignment, so flags the parent passes as true are
        /// checked again against the current DataItem each time. A flag that arrives false is left
        /// alone, and its part type is not computed.
        /// </summary>
        protected override void OnParametersSet()
        {
            if (DataItem != null)
            {
                contentId = DataItem.Id;

                // The mapping is only computed for an enabled feature. When the feature is off,
                // the stored part type may be stale, but it is read only inside blocks guarded by
                // the same flag.
                if (EnableFreeLike)
                {
                    freeLikePartType = EnumConverter.ContentPartTypeToFreeLikePartType(DataItem.PartType);
                    // Clearing the flag here is what lets the render code test EnableFreeLike
                    // alone. Example: a part type with no like mapping removes both the like count
                    // and the FreeLikeForm.
                    if (freeLikePartType == FreeLikePartTypeEnum.None)
                        EnableFreeLike = false;
                }

                if (EnableFreeRating)
                {
                    freeRatingPartType = EnumConverter.ContentPartTypeToFreeRatingPartType(DataItem.PartType);
                    if (freeRatingPartType == FreeRatingPartTypeEnum.None)
                        EnableFreeRating = false;
                }

                if (EnableFreeComment)
                {
                    freeCommentPartType = EnumConverter.ContentPartTypeToFreeCommentPartType(DataItem.PartType);
                    if (freeCommentPartType == FreeCommentPartTypeEnum.None)
                        EnableFreeComment = false;
                }

                // TagCssClass gets its default only when DataItem is non-null. That covers every
                // case where the tags are actually rendered, because rendering returns early
                // without an item.
                if (TagCssClass == null)
                    TagCssClass = "box rounded py-2 mx-2";
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Without an item nothing at all is rendered, including the widgets.
            if (DataItem == null)
                return;

            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", ItemCssClass);

            // The title is placed in one of two spots. With ShowTitle it appears at the top.
            // Otherwise, if ShowSummary is on, it appears as the heading of the summary block.
            // Example: ShowTitle false and ShowSummary false render no title at all.
            if (ShowTitle)
            {
                builder.OpenElement(2, "div");
                builder.AddAttribute(3, "class", "of-hidden");
                builder.OpenElement(4, "h2");
                builder.AddAttribute(5, "class", TitleCssClass);
                builder.OpenElement(6, "span");
                builder.AddContent(7, DataItem.Title);
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }

            // The cover needs both the ShowCover switch and an actual cover attachment.
            if (ShowCover && DataItem.CoverAttachment != null)
            {
                builder.OpenElement(8, "img");
                builder.AddAttribute(9, "class", "rounded mb-3 w-100");
                builder.AddAttribute(10, "src", DataItem.CoverAttachment.Data);
                builder.AddAttribute(11, "alt", DataItem.Title);
                builder.CloseElement();
            }

            if (ShowSummary)
            {
                // The media image floats to the start side, so the summary text wraps around it.
                // The clearfix break emitted after the block ends the float.
                if (DataItem.MediaAttachment != null)
                {
                    builder.OpenElement(12, "img");
                    builder.AddAttribute(13, "class", "float-start me-3 w-1x");
                    builder.AddAttribute(14, "src", DataItem.MediaAttachment.Data);
                    builder.AddAttribute(15, "alt", DataItem.Title);
                    builder.CloseElement();
                }

                builder.OpenElement(16, "div");
                builder.AddAttribute(17, "class", "mb-2");
                if (!ShowTitle)
                {
                    builder.OpenElement(18, "h2");
                    builder.AddAttribute(19, "class", TitleCssClass);
                    builder.AddContent(20, DataItem.Title);
                    builder.CloseElement();
                }

                builder.OpenElement(21, "div");
                builder.AddAttribute(22, "class", SummaryCssClass);
                builder.OpenElement(23, "p");
                builder.AddContent(24, DataItem.Summary);
                builder.CloseElement();
                builder.AddMarkupContent(25, "\r\n\t\t\t\t\t");

                // The metadata line shows the category title, the CreateDatePersian text, the view
                // count and, when liking is active, LikeCount, each after a Bootstrap icon.
                builder.OpenElement(26, "div");
                builder.AddAttribute(27, "class", "txt-sm");
                builder.AddMarkupContent(28, "<i class=\"bi-bookmark me-2\"></i>");
                builder.AddContent(29, DataItem.Category.Title);
                builder.AddMarkupContent(30, "\r\n\t\t\t\t\t\t<i class=\"bi-calendar3 me-2\"></i>");
                builder.AddContent(31, DataItem.CreateDatePersian);
                builder.AddMarkupContent(32, "\r\n\t\t\t\t\t\t<i class=\"bi-eye me-2\"></i>");
                builder.AddContent(33, DataItem.ViewCount);
                // EnableFreeLike alone decides this, because OnParametersSet has already cleared
                // the flag for a None mapping.
                if (EnableFreeLike)
                {
                    builder.AddMarkupContent(34, "<i class=\"bi-heart-fill me-2\"></i>");
                    builder.AddContent(35, LikeCount);
                }
                builder.CloseElement();

                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(36, "\r\n\t\t\t<br class=\"clearfix\">");
            }

            builder.OpenElement(37, "p");
            builder.AddAttribute(38, "class", "text-justify");
            // Body is inserted as raw HTML through MarkupString.
            builder.AddContent(39, new MarkupString(DataItem.Body));
            builder.CloseElement();

            // Photos are rendered only when the list exists. An empty list still yields an empty
            // row div. PhotoCssClass styles each AvImageView.
            if (DataItem.PhotoAttachments != null)
            {
                builder.OpenElement(40, "div");
                builder.AddAttribute(41, "class", "row px-1");
                foreach (AttachmentData photo in DataItem.PhotoAttachments)
                {
                    builder.OpenElement(42, "div");
                    builder.AddAttribute(43, "class", "col-12 col-md-4 my-3");
                    builder.OpenComponent<AvImageView>(44);
                    builder.AddAttribute(45, "ImageTitle", DataItem.Title);
                    builder.AddAttribute(46, "ImageUrl", photo.Data);
                    builder.AddAttribute(47, "ImageCssClass", PhotoCssClass);
                    builder.CloseComponent();
                    builder.CloseElement();
                }
                builder.CloseElement();
            }

            // The file row is skipped when FileAttachments is null. An empty list still gets the
            // row and the preview list.
            if (DataItem.FileAttachments != null)
            {
                builder.OpenElement(48, "div");
                builder.AddAttribute(49, "class", "row");
                builder.OpenComponent<AttachmentPreviewList>(50);
                builder.AddAttribute(51, "DataItems", DataItem.FileAttachments);
                builder.AddAttribute(52, "ItemCssClass", "col-4 col-sm-2");
                builder.AddAttribute(53, "AttachmentLabel", DataDictionary.FilesLabel);
                builder.CloseComponent();
                builder.CloseElement();
            }

            // Tags are shown only for a non-empty string, wrapped in TagCssClass. The tag view
            // itself gets an empty CssClass.
            if (!string.IsNullOrEmpty(DataItem.Tags))
            {
                builder.OpenElement(54, "div");
                builder.AddAttribute(55, "class", TagCssClass);
                builder.OpenComponent<AvTagView>(56);
                builder.AddAttribute(57, "DataItem", DataItem.Tags);
                builder.AddAttribute(58, "CssClass", "");
                builder.CloseComponent();
                builder.CloseElement();
            }

            // Closes the item div opened at the start. The like, rating and comment parts below
            // therefore sit outside ItemCssClass.
            builder.CloseElement();

            // The box is emitted when either widget is on. The column of a disabled widget is
            // still emitted but empty, which keeps the two-column layout.
            if (EnableFreeLike || EnableFreeRating)
            {
                builder.OpenElement(59, "div");
                builder.AddAttribute(60, "class", "mt-3");
                builder.OpenElement(61, "div");
                builder.AddAttribute(62, "class", "box rounded p-2");
                builder.OpenElement(63, "div");
                builder.AddAttribute(64, "class", "row");

                builder.OpenElement(65, "div");
                builder.AddAttribute(66, "class", "col-6 col-sm-8");
                if (EnableFreeLike)
                {
                    builder.OpenComponent<FreeLikeForm>(67);
                    builder.AddAttribute(68, "PartType", freeLikePartType);
                    builder.AddAttribute(69, "SourceId", contentId);
                    builder.CloseComponent();
                }
                builder.CloseElement();

                builder.AddMarkupContent(70, "\r\n\t\t\t\t\t");
                builder.OpenElement(71, "div");
                builder.AddAttribute(72, "class", "col-6 col-sm-4 left");
                if (EnableFreeRating)
                {
                    // Both theme states use Warning, with filled and outlined Bootstrap star icons
                    // for rated and unrated stars.
                    builder.OpenComponent<FreeRatingForm>(73);
                    builder.AddAttribute(74, "PartType", freeRatingPartType);
                    builder.AddAttribute(75, "SourceId", contentId);
                    builder.AddAttribute(76, "ThemeBlank", ThemeTypeEnum.Warning);
                    builder.AddAttribute(77, "ThemeFill", ThemeTypeEnum.Warning);
                    builder.AddAttribute(78, "FillIconCssClass", "bi-star-fill");
                    builder.AddAttribute(79, "BlankIconCssClass", "bi-star");
                    builder.CloseComponent();
                }
                builder.CloseElement();

                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }

            // The comment viewer comes last and uses the comment part type that OnParametersSet
            // mapped, along with the same contentId.
            if (EnableFreeComment)
            {
                builder.OpenComponent<FreeCommentRegisterViewer1>(80);
                builder.AddAttribute(81, "PartType", freeCommentPartType);
                builder.AddAttribute(82, "SourceId", contentId);
                builder.CloseComponent();
            }
        }
    }
}
