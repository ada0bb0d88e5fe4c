/*
 * Renders the detail view of one content item: an optional cover image, a media block with title,
 * summary and metadata, and the HTML body beside its photos. Optional tags, like and rating forms
 * and a comment section follow it. Assigning DataItem maps the content's PartType to like, rating
 * and comment part types and turns off any feature whose type maps to None. OnParametersSet
 * repeats that check after all parameters are assigned. The mapped part types and the content id
 * are then passed to the feedback components.
 */
using ObraZo.Orca.Client.Component.General.FreeComment;
using ObraZo.Orca.Client.Component.General.FreeLike;
using ObraZo.Orca.Client.Component.General.FreeRating;
using ObraZo.Orca.Helpers.Enum;
using ObraZo.Orca.Helpers.Enum.General;
using ObraZo.Orca.Translation;
using ObraZo.Orca.UI.Components.Container;
using ObraZo.Orca.UI.Components.Tag;
using ObraZo.Orca.ViewModels.General.Content;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using ObraZo.Orca.Client.Infrastructure.Setting;

namespace ObraZo.Orca.Client.Component.General.Content
{
    public class ContentDetail1 : ComponentBase
    {
        [Inject]
        public WebAppSetting WebAppSetting { get; set; }

        /// <summary>
        /// Copied from DataItem.Id in the setter and handed to the like, rating and comment
        /// components as SourceId. It stays Guid.Empty until a non-null item is assigned.
        /// </summary>
        private Guid contentId = Guid.Empty;

        private ContentViewModel dataItem;
        /// <summary>
        /// Setting the item works out the like, rating and comment part types from the content's
        /// PartType. A feature is forced off when its type maps to None, even if the parent enabled
        /// it.
        /// </summary>
        [Parameter]
        public ContentViewModel DataItem
        {
            get { return dataItem; }
            set
            {
                // The field is stored before the null check, so assigning null clears the item
                // while the part types and flags of the previous item stay as they were.
                // BuildRenderTree then renders nothing.
                dataItem = value;
                if (value != null)
                {
                    freeLikePartType = EnumConverter.ContentPartTypeToFreeLikePartType(dataItem.PartType);

                    if (freeLikePartType == FreeLikePartTypeEnum.None)
                    {
                        EnableFreeLike = false;
                    }

                    freeRatingPartType = EnumConverter.ContentPartTypeToFreeRatingPartType(dataItem.PartType);

                    if (freeRatingPartType == FreeRatingPartTypeEnum.None)
                    {
                        EnableFreeRating = false;
                    }

                    freeCommentPartType = EnumConverter.ContentPartTypeToFreeCommentPartType(dataItem.PartType);

                    if (freeCommentPartType == FreeCommentPartTypeEnum.None)
                    {
                        EnableFreeComment = false;
                    }

                    contentId = value.Id;
                }
            }
        }

        /// <summary>
        /// These flags are only honoured when the matching part type is not None; see the DataItem
        /// setter.
        /// </summary>
        [Parameter] public bool EnableFreeComment { get; set; }
        [Parameter] public bool EnableFreeRating { get; set; }
        [Parameter] public bool EnableFreeLike { get; set; }

        [Parameter]
        public int LikeCount { get; set; }

        /// <summary>
        /// These are written only by the DataItem setter and hold the enum default until a non-null
        /// item arrives.
        /// </summary>
        private FreeLikePartTypeEnum freeLikePartType;
        private FreeRatingPartTypeEnum freeRatingPartType;
        private FreeCommentPartTypeEnum freeCommentPartType;

        protected override Task OnInitializedAsync()
        {
            return base.OnInitializedAsync();
        }

        protected override void OnParametersSet()
        {
            // Parameters can be assigned in any order, so an Enable flag set to true after
            // DataItem would undo the setter's check. Re-applying it here, once all parameters are
            // in, keeps a feature off whenever its part type is None.
            if (dataItem != null)
            {
                if (freeLikePartType == FreeLikePartTypeEnum.None) EnableFreeLike = false;
                if (freeRatingPartType == FreeRatingPartTypeEnum.None) EnableFreeRating = false;
                if (freeCommentPartType == FreeCommentPartTypeEnum.None) EnableFreeComment = false;
            }
            base.OnParametersSet();
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Until an item is assigned, nothing is emitted at all, not even the container or the
            // feedback sections.
            if (DataItem == null)
            {
                return;
            }

            builder.OpenComponent<AvContainer>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(body =>
            {
                if (DataItem.CoverAttachment != null)
                {
                    body.OpenElement(2, "img");
                    body.AddAttribute(3, "class", "img-deco1 w-100 mt-1");
                    // The attachment's Data goes straight into the src attribute, so it has to be
                    // usable as an image URL as it stands.
                    body.AddAttribute(4, "src", DataItem.CoverAttachment.Data);
                    body.CloseElement();
                }

                body.OpenElement(5, "div");
                body.AddAttribute(6, "class", "row py-3");
                body.OpenElement(7, "div");
                body.AddAttribute(8, "class", "col p-3");
                body.OpenElement(9, "div");
                body.AddAttribute(10, "class", "media w-100 pos-relative");

                if (DataItem.MediaAttachment != null)
                {
                    body.OpenElement(11, "img");
                    body.AddAttribute(12, "class", "d-flex me-3 w-1x rounded");
                    body.AddAttribute(13, "src", DataItem.MediaAttachment.Data);
                    body.CloseElement();
                }
                else if (WebAppSetting.ContentSettings.ShowDefaultMedia)
                {
                    body.OpenElement(14, "img");
                    body.AddAttribute(15, "class", "d-flex me-3 w-1x rounded");
                    body.AddAttribute(16, "src", WebAppSetting.ContentSettings.GetDefaultMediaUrl(DataItem.PartType));
                    body.CloseElement();
                }

                body.OpenElement(17, "div");
                body.AddAttribute(18, "class", "media-body");
                body.OpenElement(19, "h2");
                body.AddAttribute(20, "class", "mt-0 brand-color1");
                body.AddContent(21, DataItem.Title);
                body.CloseElement();
                body.AddMarkupContent(22, "\r\n                            ");
                body.AddContent(23, DataItem.Summary);
                body.AddMarkupContent(24, "\r\n                            ");
                body.OpenElement(25, "div");
                body.AddAttribute(26, "class", "txt-sm text-secondary mt-4");
                body.AddMarkupContent(27, "<i class=\"bi bi-bookmark-fill me-1\"></i>");
                body.AddContent(28, DataItem.Category.Title);
                body.AddMarkupContent(29, "\r\n                                <i class=\"bi bi-calendar3 me-1 ms-2\"></i>");
                body.AddContent(30, DataItem.CreateDatePersian);
                body.AddMarkupContent(31, "\r\n                                <i class=\"bi bi-eye-fill me-1 ms-2\"></i>");
                body.AddContent(32, DataItem.ViewCount);

                // The like count shows in the metadata line only while liking is enabled, so a
                // PartType that maps to None also hides LikeCount.
                if (EnableFreeLike)
                {
                    body.AddMarkupContent(33, "<i class=\"bi bi-heart-fill me-1 ms-2\"></i>");
                    body.AddContent(34, LikeCount);
                }

                body.CloseElement();
                body.AddMarkupContent(35, "\r\n                            <br class=\"clear\">\r\n                            <br>");
                // These four closes end media-body, media, the column and the py-3 row, in that
                // order. They must stay in step with the opens above, or later markup nests inside
                // the wrong element.
                body.CloseElement();
                body.CloseElement();
                body.CloseElement();
                body.CloseElement();

                body.AddMarkupContent(36, "\r\n            <br>\r\n            <br>\r\n            ");
                body.OpenElement(37, "div");
                body.AddAttribute(38, "class", "row");
                // From the sm breakpoint, the body column (sm-8) and the photo column (sm-4) sit
                // side by side in a two-to-one split. Below it they stack.
                body.OpenElement(39, "div");
                body.AddAttribute(40, "class", "col-12 col-sm-8 my-2");
                body.OpenElement(41, "p");
                body.AddAttribute(42, "class", "text-justify");
                // Casting to MarkupString inserts Body as raw HTML rather than encoded text.
                body.AddContent(43, (MarkupString)DataItem.Body);
                body.CloseElement();
                body.CloseElement();
                body.AddMarkupContent(44, "\r\n                ");
                body.OpenElement(45, "div");
                body.AddAttribute(46, "class", "col-12 col-sm-4");
                body.OpenElement(47, "div");
                body.AddAttribute(48, "class", "row");

                // Photos are optional, and a null list leaves the right-hand column empty.
                if (DataItem.PhotoAttachments != null)
                {
                    foreach (var photo in DataItem.PhotoAttachments)
                    {
                        body.OpenElement(49, "img");
                        body.AddAttribute(50, "class", "img-deco1");
                        body.AddAttribute(51, "src", photo.Data);
                        body.CloseElement();
                    }
                }

                body.CloseElement();
                body.CloseElement();
                body.CloseElement();
            }));
            builder.CloseComponent();

            // The tags box appears only for a non-null, non-empty Tags string, which AvTagView
            // receives whole.
            if (!string.IsNullOrEmpty(DataItem.Tags))
            {
                builder.OpenElement(52, "div");
                builder.AddAttribute(53, "class", "mt-3");
                builder.OpenElement(54, "div");
                builder.AddAttribute(55, "class", "box rounded p-2");
                builder.OpenElement(56, "div");
                builder.AddAttribute(57, "class", "mb-3");
                builder.OpenElement(58, "label");
                builder.AddAttribute(59, "for", "name");
                builder.AddContent(60, DataDictionary.Tags);
                builder.CloseElement();
                builder.AddMarkupContent(61, "\r\n                    ");
                builder.OpenComponent<AvTagView>(62);
                builder.AddAttribute(63, "DataItem", DataItem.Tags);
                builder.AddAttribute(64, "CssClass", "form-control");
                builder.CloseComponent();
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }

            // The shared box is drawn when either feature is on. A disabled feature's column stays
            // in place but empty, so the other form keeps its position.
            if (EnableFreeLike || EnableFreeRating)
            {
                builder.OpenElement(65, "div");
                builder.AddAttribute(66, "class", "mt-3");
                builder.OpenElement(67, "div");
                builder.AddAttribute(68, "class", "box rounded p-2");
                builder.OpenElement(69, "div");
                builder.AddAttribute(70, "class", "row");
                builder.OpenElement(71, "div");
                builder.AddAttribute(72, "class", "col-6 col-sm-8");

                if (EnableFreeLike)
                {
                    builder.OpenComponent<FreeLikeForm>(73);
                    builder.AddAttribute(74, "PartType", freeLikePartType);
                    builder.AddAttribute(75, "SourceId", contentId);
                    builder.CloseComponent();
                }

                builder.CloseElement();
                builder.AddMarkupContent(76, "\r\n                    ");
                builder.OpenElement(77, "div");
                builder.AddAttribute(78, "class", "col-6 col-sm-4 left");

                if (EnableFreeRating)
                {
                    builder.OpenComponent<FreeRatingForm>(79);
                    builder.AddAttribute(80, "PartType", freeRatingPartType);
                    builder.AddAttribute(81, "SourceId", contentId);
                    builder.CloseComponent();
                }

                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }

            // Like the tags and feedback boxes, the comment section sits after the container
            // rather than inside it.
            if (EnableFreeComment)
            {
                builder.OpenComponent<FreeCommentRegisterViewer1>(82);
                builder.AddAttribute(83, "PartType", freeCommentPartType);
                builder.AddAttribute(84, "SourceId", contentId);
                builder.CloseComponent();
            }
        }
    }
}
