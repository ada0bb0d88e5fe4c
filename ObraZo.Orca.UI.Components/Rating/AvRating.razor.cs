/*
 * Star-rating input whose highlighted star count follows the mouse until the user clicks, then
 * stays at the clicked star and reports it through RateChanged. Blank and filled text colour
 * classes are built once at initialization from the two theme parameters.
 */
using ObraZo.Orca.UI.Common.Skin;
using Microsoft.AspNetCore.Components;

namespace ObraZo.Orca.UI.Components.Rating
{
    public partial class AvRating : ComponentBase
    {
        [Parameter]
        public int Rate { get; set; }

        [Parameter]
        public EventCallback<int> RateChanged { get; set; }
        /// <summary>
        /// Default - 5
        /// </summary>
        [Parameter]
        public int MaxRating { get; set; } = 5;


        /// <summary>
        /// Defualt - bi-star
        /// </summary>
        [Parameter]
        public string BlankIconCssClass { get; set; } = "bi-star";
        /// <summary>
        /// Default - bi-star-fill
        /// </summary>
        [Parameter]
        public string FillIconCssClass { get; set; } = "bi-star-fill";

        [Parameter]
        public bool Disable { get; set; }
        [Parameter]
        public ThemeTypeEnum ThemeBlank { get; set; }
        [Parameter]
        public ThemeTypeEnum ThemeFill { get; set; }
        [Parameter]
        public string CssClass { get; set; }


        /// <summary>
        /// Holds "text-warning" until OnInitialized replaces both fields, so later changes to
        /// ThemeBlank or ThemeFill are not picked up.
        /// </summary>
        private string blankThemeCssClass = "text-warning";
        private string fillThemeCssClass = "text-warning";
        /// <summary>
        /// Set by the first click and never cleared, so hover preview stops working for the rest of
        /// the component's life.
        /// </summary>
        private bool vote = false;

        protected override void OnInitialized()
        {
            blankThemeCssClass = "text-" + SkinHelper.GetThemeClassByThemeType(ThemeBlank);
            fillThemeCssClass = "text-" + SkinHelper.GetThemeClassByThemeType(ThemeFill);
        }

        /// <summary>
        /// Writes Rate before invoking RateChanged, so a parent bound through the Rate/RateChanged
        /// pair receives the clicked star number.
        /// </summary>
        protected async Task OnClickHandle(int starNumber)
        {
            Rate = starNumber;
            vote = true;
            await RateChanged.InvokeAsync(Rate);
        }

        /// <summary>
        /// Hover preview: before any click, hovering star 3 sets Rate to 3.
        /// </summary>
        protected void OnMouseOverHandle(int starNumber)
        {
            if (!vote)
            {
                Rate = starNumber;
            }
        }
        /// <summary>
        /// Before any click, leaving the stars resets Rate to 0, so no stars stay highlighted.
        /// </summary>
        protected void OnMouseOutHandle()
        {
            if (!vote)
            {
                Rate = 0;
            }
        }
    }
}
