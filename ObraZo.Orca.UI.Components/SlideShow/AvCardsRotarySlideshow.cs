/*
 * Renders a Bootstrap row with an intro column (title, photo and button link) beside a container
 * that wraps ChildContent, then turns that container into a slick carousel through JS interop
 * after the first render. OnAfterRenderAsync loads the stylesheet and script, after which
 * InitSlick retries the InitSlick JS call against the container's id until it succeeds or gives
 * up. RunSlick starts the carousel on demand, and Dispose stops a retry loop still running.
 */
using ObraZo.Orca.Assistant;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;

namespace ObraZo.Orca.UI.Components.SlideShow
{
    public class AvCardsRotarySlideshow : ComponentBase, IDisposable
    {
        [Inject]
        private IJSRuntime JSRuntime { get; set; }

        [Parameter]
        public bool ShowDots { get; set; }

        [Parameter]
        public bool ShowArrows { get; set; }

        [Parameter]
        public  bool FulidContainer  { get; set; }
        
        [Parameter]
        public string Title { get; set; }
        
        [Parameter]
        public string PhotoUrl { get; set; }

        [Parameter]
        public string PhotoCssClass { get; set; }

        [Parameter]
        public string NavigateUrl { get; set; }
        
        [Parameter]
        public string ButtonTitle { get; set; }
        
        [Parameter]
        public RenderFragment ChildContent { get; set; }

        /// <summary>
        /// Only the first render sets slick up; later renders leave the carousel alone.
        /// </summary>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                // Any exception here is swallowed, and a failed stylesheet load also skips the
                // script load and InitSlick after it.
                try
                {
                    // An empty CssStylePath falls back to the stylesheet bundled with this
                    // library; the script below loads even when LoadCss is false.
                    if (LoadCss)
                    {
                        if (string.IsNullOrEmpty(this.CssStylePath))
                        {
                            await JSRuntime.InvokeVoidAsync("loadCss", "./_content/ObraZo.Orca.UI.Components/css/slick/slick.min.css");
                        }
                        else
                        {
                            await JSRuntime.InvokeVoidAsync("loadCss", $"{CssStylePath}");
                        }
                    }

                    await JSRuntime.InvokeVoidAsync("loadScript", "./_content/ObraZo.Orca.UI.Components/js/slick/slick.min.js");
                    await InitSlick();
                }
                catch (Exception)
                {
                    //ignore
                }
            }
        }

        #region --Settings--

        /// <summary>
        /// The initializer runs per instance, so each slideshow gets its own Id unless one is
        /// passed; it is both the container's id and the "#"+Id selector sent to InitSlick.
        /// </summary>
        [Parameter]
        public string Id { get; set; } = Utilities.GetSmallUniqueId();

        [Parameter]
        public byte SlideToScroll { get; set; } = 1;

        [Parameter]
        public bool AutoPlay { get; set; } = true;
        
        /// <summary>
        /// in seconds
        /// </summary>
        [Parameter]
        public int PlaySpeedSecond { get; set; } = 3; 

        //CenterMode
        [Parameter]
        public bool CenterMode { get; set; } = true;
        /// <summary>
        /// Column to show in extra large display (XL ≥1200px)
        /// </summary>
        [Parameter]
        public byte SlideToShowXL { get; set; } = 4;
        /// <summary>
        /// Column to show in large display (Large ≥992px)
        /// </summary>
        [Parameter]
        public byte SlideToShowLg { get; set; } = 3;
        /// <summary>
        /// Column to show in medium display (Medium ≥768px)
        /// </summary> 
        [Parameter]
        public byte SlideToShowMd { get; set; } = 2;
        /// <summary>
        /// Column to show in small display (small ≥576px)
        /// </summary>
        [Parameter]
        public byte SlideToShowSm { get; set; } = 1;

        [Parameter]
        public byte SlideToShow { get; set; } = 1;

        [Parameter]
        public string CssClass { get; set; } = "cbg-brand1 py-5";
        
        [Parameter]
        public string TitleCssClass { get; set; } = "h4 mt-4 text-light";
        
        [Parameter]
        public bool ShowTitleAsHeader { get; set; } = true;
        
        [Parameter]
        public bool ShowSlideIntro { get; set; } = true;
        
        [Parameter]
        public string FirstColCssClass { get; set; } = "col-12 col-sm-6 col-md-4 col-lg-3 center mb-2";

        [Parameter]
        public string ButtonCssClass { get; set; } = "btn-brand";

        [Parameter]
        public string ItemsColsCssClass { get; set; } = "col-12 col-sm-6 col-md-8 col-lg-9";

        /// <summary>
        /// When false, InitSlick makes no JS call and the container gets the row class, so the
        /// children lay out as a grid.
        /// </summary>
        [Parameter]
        public bool IsEnableSlick { get; set; } = true;

        [Parameter]
        public bool IsRTLLayout { get; set; } = true;

        [Parameter]
        public bool LoadCss { get; set; } = true;

        [Parameter]
        public string CssStylePath { get; set; }

        /// <summary>
        /// Setting IsEnableSlick first is what lets InitSlick's loop run when the component started
        /// with it false.
        /// </summary>
        public async Task RunSlick()
        {
            IsEnableSlick = true;
            await InitSlick();
        }

        /// <summary>
        /// Retries with a growing delay until the JS call succeeds, since the script can still be
        /// loading when this first runs. It loops until it succeeds, IsEnableSlick turns false,
        /// the component is disposed or MaxInitAttempts is reached.
        /// </summary>
        private async Task InitSlick()
        {
            bool success = false;
            int attempt = 0;

            // The conditions are rechecked before each attempt, so Dispose or clearing
            // IsEnableSlick stops retries at the next pass but not a call already awaiting.
            while (!success && IsEnableSlick && !_disposed && attempt < MaxInitAttempts)
            {
                try
                {
                    // Waits grow 1, 2, 4 … 256 ms and cap at 500 ms from the tenth attempt; if all
                    // 12 attempts fail the waits total 511 + 3 × 500 = 2011 ms.
                    await Task.Delay(Math.Min(1 << attempt, 500));
                    // Counted before the call so a throwing call still uses up an attempt and the
                    // loop ends.
                    attempt++;
                    // PlaySpeedSecond goes out in milliseconds, e.g. the default 3 becomes 3000;
                    // slide counts run from the widest breakpoint down to the base SlideToShow.
                    await JSRuntime.InvokeVoidAsync("InitSlick",
                        "#" + Id,
                        SlideToScroll,
                        ShowDots,
                        AutoPlay,
                        PlaySpeedSecond * 1000,
                        ShowArrows,
                        CenterMode,
                        SlideToShowXL, SlideToShowLg, SlideToShowMd, SlideToShowSm, SlideToShow, IsRTLLayout);
                    success = true;
                }
                catch (Exception)
                {
                    // After the last failed attempt the method simply returns with slick not set
                    // up.
                    continue;
                }
            }
        }

        private bool _disposed;

        private const int MaxInitAttempts = 12;

        /// <summary>
        /// Only flags disposal for InitSlick's loop; nothing is torn down in JS.
        /// </summary>
        public void Dispose()
        {
            _disposed = true;
        }

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", CssClass);
            __builder.OpenElement(2, "div");
            __builder.AddAttribute(3, "class", FulidContainer ? "container-fluid" : "container");
            // The title shows either as a header above the row or, with ShowTitleAsHeader false,
            // at the top of the intro column followed by a line break; an empty Title hides it in
            // both places.
            if (ShowTitleAsHeader && !string.IsNullOrEmpty(Title))
            {
                __builder.OpenElement(4, "h2");
                __builder.AddAttribute(5, "class", TitleCssClass);
                __builder.AddContent(6, Title);
                __builder.CloseElement();
            }
            __builder.OpenElement(7, "div");
            __builder.AddAttribute(8, "class", "row");
            __builder.OpenElement(9, "div");
            __builder.AddAttribute(10, "class", FirstColCssClass);
            if (!ShowTitleAsHeader && !string.IsNullOrEmpty(Title))
            {
                __builder.OpenElement(11, "h2");
                __builder.AddAttribute(12, "class", TitleCssClass);
                __builder.AddContent(13, Title);
                __builder.CloseElement();
                __builder.AddMarkupContent(14, "\r\n                    <br>");
            }
            __builder.OpenElement(15, "img");
            // d-none d-sm-block hides the photo below Bootstrap's small breakpoint; PhotoCssClass
            // is appended after these.
            __builder.AddAttribute(16, "class", "w-100 d-none d-sm-block " + PhotoCssClass);
            __builder.AddAttribute(17, "src", PhotoUrl);
            __builder.AddAttribute(18, "alt", Title);
            __builder.CloseElement();
            __builder.AddMarkupContent(19, "\r\n                ");
            __builder.OpenElement(20, "a");
            __builder.AddAttribute(21, "href", NavigateUrl);
            __builder.AddAttribute(22, "class", "btn d-block " + ButtonCssClass);
            __builder.AddContent(23, ButtonTitle);
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(24, "\r\n            ");
            __builder.OpenElement(25, "div");
            __builder.AddAttribute(26, "class", ItemsColsCssClass + " px-0");
            __builder.OpenElement(27, "div");
            __builder.AddAttribute(28, "id", Id);
            // ShowArrows widens the side margin to leave room for arrows; e.g. ShowArrows false
            // gives "mx-1 " with slick enabled and "mx-1 row" with it disabled.
            __builder.AddAttribute(29, "class", (ShowArrows ? "mx-5" : "mx-1") + " " + (!IsEnableSlick ? "row" : ""));
            __builder.AddContent(30, ChildContent);
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
        }

        #endregion
    }
}
