/*
 * Renders a slide show from a list of view models, splitting that list by view type into carousel
 * slides and up to two static side images each time DataItems is assigned. BuildRenderTree shows a
 * loader until the list exists, then draws either the bare carousel or a row that puts the
 * carousel beside the static images. BuildCarousel and BuildNavigationButton emit Bootstrap
 * carousel markup tied to Id. After each render, the JavaScript function initCarousel receives
 * that element's selector and the slide interval in milliseconds.
 */
using ObraZo.Orca.Assistant;
using ObraZo.Orca.Translation;
using ObraZo.Orca.ViewModels.General.SlideShow;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;

namespace ObraZo.Orca.Client.Component.General.SlideShow
{
    public class SlideShowView1 : ComponentBase
    {
        /// <summary>
        /// Set only by the DataItems setter, so it is null exactly when DataItems is null;
        /// otherwise it holds every Slide-type item in list order.
        /// </summary>
        private List<SlideShowViewModel>? slides;
        private SlideShowViewModel? topStaticSlide;
        private SlideShowViewModel? bottomStaticSlide;

        private List<SlideShowViewModel>? dataItems;

        [Inject] private IJSRuntime JSRuntime { get; set; } = default!;

        /// <summary>
        /// Each instance gets its own default value, which becomes the carousel element id and,
        /// prefixed with "#", the selector for JavaScript and the navigation hrefs.
        /// </summary>
        [Parameter] public string Id { get; set; } = Utilities.GetSmallUniqueId();
        [Parameter] public bool ShowSlideButtons { get; set; } = true;
        /// <summary>
        /// Multiplied by 1000 before it is passed to JavaScript, so the default 3 becomes 3000.
        /// </summary>
        [Parameter] public int SlideDurationSeconds { get; set; } = 3;

        [Parameter]
        public List<SlideShowViewModel>? DataItems
        {
            get { return dataItems; }
            // The derived fields are recomputed on every assignment. Find returns the first match
            // or null, so any TopStatic or BottomStatic items after the first are ignored. FindAll
            // returns an empty list when nothing matches, which leaves the carousel without items.
            set
            {
                dataItems = value;
                topStaticSlide = dataItems?.Find(f => f.ViewType == Helpers.Enum.General.ViewTypeEnum.TopStatic);
                bottomStaticSlide = dataItems?.Find(f => f.ViewType == Helpers.Enum.General.ViewTypeEnum.BottomStatic);
                slides = dataItems?.FindAll(f => f.ViewType == Helpers.Enum.General.ViewTypeEnum.Slide);
            }
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // This runs after every render, not only the first, because firstRender is not
            // checked. For example, Id "ab" with 3 seconds passes "#ab" and 3000.
            await JSRuntime.InvokeVoidAsync("initCarousel", new object[] { "#" + Id, SlideDurationSeconds * 1000 });
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // A null list means data has not been supplied yet, so only the loader markup is
            // emitted.
            if (DataItems == null)
            {
                builder.AddMarkupContent(0, "<div class=\"loader1-container wh64\"><div class=\"loader1\"></div></div>");
                return;
            }

            // With no static images the carousel takes the full width. The region gives
            // BuildCarousel its own sequence-number scope, so its numbers starting at 0 do not
            // clash with the ones used here.
            if (topStaticSlide is null && bottomStaticSlide is null)
            {
                builder.OpenRegion(1);
                BuildCarousel(builder);
                builder.CloseRegion();
                return;
            }

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "p-5");
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "row");

            // The carousel takes eight of twelve columns from the md breakpoint up and the full
            // width below it.
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "col-12 col-md-8");
            builder.OpenRegion(8);
            BuildCarousel(builder);
            builder.CloseRegion();
            builder.CloseElement();

            builder.OpenElement(9, "div");
            // This column is hidden below md, so small screens show only the carousel.
            builder.AddAttribute(10, "class", "col-12 col-md-4 d-none d-md-block");
            // Each static image is drawn only when present, so one can appear without the other.
            // The top image's mb-2 margin separates it from the bottom image.
            if (topStaticSlide is not null)
            {
                builder.OpenElement(11, "div");
                builder.AddAttribute(12, "class", "mb-2");
                builder.OpenElement(13, "a");
                builder.AddAttribute(14, "href", topStaticSlide.Url);
                builder.OpenElement(15, "img");
                builder.AddAttribute(16, "class", "w-100 round-normal");
                builder.AddAttribute(17, "src", topStaticSlide.PhotoAttachment.Data + " ");
                builder.AddAttribute(18, "alt", topStaticSlide.Title);
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }
            if (bottomStaticSlide is not null)
            {
                builder.OpenElement(19, "div");
                builder.OpenElement(20, "a");
                builder.AddAttribute(21, "href", bottomStaticSlide.Url);
                builder.OpenElement(22, "img");
                builder.AddAttribute(23, "class", "w-100 round-normal");
                builder.AddAttribute(24, "src", bottomStaticSlide.PhotoAttachment.Data);
                builder.AddAttribute(25, "alt", bottomStaticSlide.Title);
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
        }

        private void BuildCarousel(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "id", Id);
            builder.AddAttribute(2, "class", "carousel slide");
            builder.AddAttribute(3, "data-ride", "carousel");

            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "carousel-inner");
            // slides cannot be null here because BuildRenderTree returns early when DataItems is
            // null.
            for (int index = 0; index < slides!.Count; index++)
            {
                SlideShowViewModel slide = slides[index];
                // A whitespace-only Url counts as no link, so the image is rendered without an
                // anchor.
                bool hasLink = !string.IsNullOrWhiteSpace(slide.Url);

                builder.OpenElement(6, "div");
                // Only the first item is marked active, which gives the carousel a visible
                // starting slide. With three slides, index 0 yields "carousel-item active" and the
                // others "carousel-item ".
                builder.AddAttribute(7, "class", "carousel-item " + (index == 0 ? "active" : ""));
                if (hasLink)
                {
                    builder.OpenElement(8, "a");
                    builder.AddAttribute(9, "href", slide.Url);
                }
                builder.OpenElement(10, "img");
                builder.AddAttribute(11, "src", slide.PhotoAttachment.Data);
                builder.AddAttribute(12, "class", "d-block w-100");
                builder.AddAttribute(13, "alt", slide.SlideTitle);
                builder.CloseElement();
                if (hasLink)
                {
                    builder.CloseElement();
                }

                // A caption appears only when there is a title, so a description without a title
                // is never shown.
                if (!string.IsNullOrEmpty(slide.SlideTitle))
                {
                    builder.OpenElement(14, "div");
                    builder.AddAttribute(15, "class", "carousel-caption d-none d-md-block");
                    builder.OpenElement(16, "h5");
                    builder.AddContent(17, slide.SlideTitle);
                    builder.CloseElement();
                    if (!string.IsNullOrEmpty(slide.SlideDescription))
                    {
                        builder.OpenElement(18, "p");
                        builder.AddContent(19, slide.SlideDescription);
                        builder.CloseElement();
                    }
                    builder.CloseElement();
                }
                builder.CloseElement();
            }
            builder.CloseElement();

            // The controls appear only when there are at least two slides. Each call sits in its
            // own region because BuildNavigationButton reuses sequence numbers 0 to 8.
            if (ShowSlideButtons && slides.Count > 1)
            {
                builder.OpenRegion(20);
                BuildNavigationButton(builder, "prev", Buttons.Previous);
                builder.CloseRegion();
                builder.OpenRegion(21);
                BuildNavigationButton(builder, "next", Buttons.Next);
                builder.CloseRegion();
            }

            builder.CloseElement();
        }

        /// <summary>
        /// direction, which the callers set to "prev" or "next", builds the control class, the icon
        /// class and the data-slide value. text goes into a visually hidden span so the control
        /// still has a readable label.
        /// </summary>
        private void BuildNavigationButton(RenderTreeBuilder builder, string direction, string text)
        {
            builder.OpenElement(0, "a");
            builder.AddAttribute(1, "class", "carousel-control-" + direction);
            builder.AddAttribute(2, "href", "#" + Id);
            builder.AddAttribute(3, "role", "button");
            builder.AddAttribute(4, "data-slide", direction);
            builder.AddMarkupContent(5, "<span class=\"carousel-control-" + direction + "-icon\" aria-hidden=\"true\"></span>");
            builder.OpenElement(6, "span");
            builder.AddAttribute(7, "class", "visually-hidden");
            builder.AddContent(8, text);
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
