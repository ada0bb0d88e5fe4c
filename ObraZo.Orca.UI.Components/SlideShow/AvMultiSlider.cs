/*
 * A bare slick carousel: it renders one div carrying the Id and optional CssClass around
 * ChildContent, and after the first render loads slick's stylesheet and script through JS interop
 * and initializes the carousel on that div. It runs the same load-then-retry sequence as
 * AvCardsRotarySlideshow without the intro column, and passes false where that component passes
 * CenterMode. RunSlick starts initialization on demand and Dispose ends pending retries.
 */
using ObraZo.Orca.Assistant;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;

namespace ObraZo.Orca.UI.Components.SlideShow
{
    public class AvMultiSlider : ComponentBase, IDisposable
    {
        [Inject]
        private IJSRuntime JSRuntime { get; set; }

        [Parameter]
        public bool ShowDots { get; set; }

        [Parameter]
        public bool ShowArrows { get; set; }
                
        [Parameter]
        public RenderFragment ChildContent { get; set; }
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            int count = 0;
            builder.OpenElement(count, "div");
            builder.AddAttribute(++count, "id",Id);
            // An empty CssClass leaves the class attribute off rather than rendering an empty one.
            if (!string.IsNullOrEmpty(CssClass))
                builder.AddAttribute(++count, "class",CssClass);
            // Null ChildContent renders an empty div, which InitSlick still targets.
            if (ChildContent != null)
                builder.AddContent(count, ChildContent);
            builder.CloseElement();
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender )
            {
                // Exceptions from either load or from InitSlick are swallowed, and a failed
                // stylesheet load skips everything after it.
                try
                {
                    if (LoadCss)
                    {
                        // An empty CssStylePath means the stylesheet bundled with this library is
                        // used.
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
        /// Generated per instance unless passed; the div's id and the "#"+Id selector in InitSlick
        /// both use it, so they always match.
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
        public string CssClass { get; set; } = "py-5";
        

        /// <summary>
        /// False leaves the div as plain markup; InitSlick makes no JS call until RunSlick sets it
        /// again.
        /// </summary>
        [Parameter]
        public bool IsEnableSlick { get; set; } = true;

        [Parameter]
        public bool IsRTLLayout { get; set; } = true;

        [Parameter]
        public bool LoadCss { get; set; } = true;

        [Parameter]
        public string CssStylePath { get; set; }

        public async Task RunSlick()
        {
            IsEnableSlick = true;
            await InitSlick();
        }

        /// <summary>
        /// Retries with a growing delay until the JS call succeeds, for example once the script
        /// has finished loading. It loops until it succeeds, IsEnableSlick is cleared, the
        /// component is disposed or MaxInitAttempts is reached.
        /// </summary>
        private async Task InitSlick()
        {
            bool success = false;
            int attempt = 0;
            // Rechecked before every attempt, so Dispose or clearing IsEnableSlick stops the
            // retries at the next pass.
            while (!success && IsEnableSlick && !_disposed && attempt < MaxInitAttempts)
            {
                try
                {
                    // Waits 1, 2, 4 … 256 ms, then 500 ms per attempt, 2011 ms in all if every one
                    // of the 12 attempts fails; attempt is counted before the call so failures
                    // still advance it.
                    await Task.Delay(Math.Min(1 << attempt, 500));
                    attempt++;
                    // The seventh argument is fixed to false, so this slider never passes the
                    // center mode flag; speed goes out in milliseconds, e.g. 3 seconds as 3000.
                    await JSRuntime.InvokeVoidAsync("InitSlick",
                        "#" + Id,
                        SlideToScroll,
                        ShowDots,
                        AutoPlay,
                        PlaySpeedSecond * 1000,
                        ShowArrows,
                        false,
                        SlideToShowXL, SlideToShowLg, SlideToShowMd, SlideToShowSm, SlideToShow, IsRTLLayout);
                    success = true;
                }
                catch (Exception)
                {
                    continue;
                }
            }
        }

        private bool _disposed;

        private const int MaxInitAttempts = 12;

        /// <summary>
        /// Only sets the flag InitSlick's loop checks; nothing is torn down in JS.
        /// </summary>
        public void Dispose()
        {
            _disposed = true;
        }
        

        #endregion
    }
}
