/*
 * Renders a star rating row for one source item, showing the item's rating count and average
 * followed by MaxRating stars. It loads the stored rating, count and average on initialization.
 * Hovering previews a rating, leaving restores the stored one, and clicking inserts or edits the
 * rating, reloads the data and reports the chosen value to the parent. The Vote flag blocks hover
 * previews from the click until the reload finishes, and a null EditviewModel marks that no rating
 * is stored yet.
 */
using ObraZo.Orca.Client.Services.General;
using ObraZo.Orca.Helpers.Enum.General;
using ObraZo.Orca.Translation;
using ObraZo.Orca.UI.Common.Skin;
using ObraZo.Orca.ViewModels.General.FreeRating;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.Threading.Tasks; 

namespace ObraZo.Orca.Client.Component.General.FreeRating
{
    public class FreeRatingForm : ComponentBase
    {
        #region UI Features
        [Parameter]
        public int MaxRating { get; set; } = 5;

        [Parameter]
        public int SelectedRating { get; set; }

        [Parameter]
        public string BlankIconCssClass { get; set; } = "bi-star";

        [Parameter]
        public string FillIconCssClass { get; set; } = "bi-star-fill";

        [Parameter]
        public Guid SourceId { get; set; }

        [Parameter]
        public FreeRatingPartTypeEnum PartType { get; set; }

        [Parameter]
        public EventCallback<int> OnVote { get; set; }

        [Parameter]
        public bool Disable { get; set; }

        /// <summary>
        /// This default is used until the parent sets ThemeBlank; the setter rebuilds it from the
        /// theme, so rendering needs no lookup.
        /// </summary>
        private string blankThemeCssClass = "text-warning";
        [Parameter]
        public ThemeTypeEnum ThemeBlank {
            get => themeBlank;
            set {
                themeBlank = value;
                blankThemeCssClass = "text-" + SkinHelper.GetThemeClassByThemeType(value);
            }
        }

        private string fillThemeCssClass = "text-warning";
        [Parameter]
        public ThemeTypeEnum ThemeFill {
            get => themeFill;
            set {
                themeFill = value;
                fillThemeCssClass = "text-" + SkinHelper.GetThemeClassByThemeType(value);
            }
        }
        [Parameter]
        public string CssClass { get; set; }

        #endregion 

        #region Fields
        /// <summary>
        /// True between a click and the end of the following GetData, so mouse events during the
        /// awaits cannot replace the clicked value.
        /// </summary>
        private bool Vote = false;
        private double ShowRatingAverage;
        private int ShowRatingCount;

        /// <summary>
        /// Holds the stored rating; once an insert or a fetch sets it, later clicks edit it instead
        /// of inserting.
        /// </summary>
        private FreeRatingViewModel EditviewModel;
        private ThemeTypeEnum themeBlank;
        private ThemeTypeEnum themeFill;



        #endregion

        #region Services
        [Inject]
        private FreeRatingService freeRatingService { get; set; }
        #endregion

        #region EventHandel
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            await GetData();
        }

        protected async Task OnClickHandle(int starNumber)
        {
            SelectedRating = starNumber;
            Vote = true;
            // For example, a first click on star 3 inserts a rating of 3; a later click on star 4
            // changes Rate on the same object to 4 and sends an edit.
            if (EditviewModel == null)
            {
                EditviewModel = new FreeRatingViewModel()
                {
                    PartType = PartType,
                    SourceID = SourceId,
                    Rate = SelectedRating
                };
                await freeRatingService.InsertAsync(EditviewModel);
            }
            else
            {
                EditviewModel.Rate = SelectedRating;
                await freeRatingService.EditAsync(EditviewModel);
            }

            // Reloading refreshes the count and average, which the local change alone does not
            // update, and clears Vote.
            await GetData();
            await OnVote.InvokeAsync(SelectedRating);
        }

        protected void OnMouseOverHandle(int starNumber)
        {
            // Hovering star 4 sets SelectedRating to 4, so the render fills stars 1 to 4 as a
            // preview.
            if (!Vote)
                SelectedRating = starNumber;
        }

        protected void OnMouseOutHandle()
        {
            // On leaving, the preview is replaced by the stored rate, or by 0 (no filled stars)
            // when nothing is stored.
            if (!Vote)
            {
                if (EditviewModel != null)
                {
                    SelectedRating = EditviewModel.Rate;
                }
                else
                {
                    SelectedRating = 0;
                }
            }
        }
        #endregion

        #region Methods
        private async Task GetData()
        {
            var rates = new Helpers.DTO.FreeRatingData<FreeRatingViewModel>();
            rates = await freeRatingService.GetAsyncBySourceId(PartType, SourceId);
            // With no stored vote of this user the view model stays as it was; the count and
            // average are the item's, whoever voted.
            if (rates.Data != null)
            {
                EditviewModel = rates.Data;
                SelectedRating = rates.Data.Rate;
            }
            ShowRatingAverage = rates.RateAvr;
            ShowRatingCount = rates.RateCount;
            Vote = false;
            // Queues a render with the fetched values.
            StateHasChanged();

        }

        #endregion

        #region Rendering
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", CssClass);

            builder.OpenElement(2, "label");
            builder.AddContent(3, DataDictionary.Count);
            builder.CloseElement();
            builder.AddMarkupContent(4, "\r\n    ");
            builder.AddContent(5, ShowRatingCount);
            builder.AddMarkupContent(6, "\r\n    ");
            builder.AddMarkupContent(7, "<span class=\"mx-2\">|</span>\r\n    ");

            builder.OpenElement(8, "label");
            builder.AddContent(9, DataDictionary.Average);
            builder.CloseElement();
            builder.AddMarkupContent(10, "\r\n    ");
            builder.AddContent(11, ShowRatingAverage);
            builder.AddMarkupContent(12, "\r\n    ");
            builder.AddMarkupContent(13, "<span class=\"mx-2\">|</span>");

            // A star is filled when its number is at most SelectedRating: with MaxRating 5 and
            // SelectedRating 3, stars 1 to 3 get the fill icon and theme class and stars 4 and 5
            // get the blank ones.
            for (int star = 1; star <= MaxRating; star++)
            {
                // Copying the loop variable gives each lambda below its own star number; otherwise
                // all of them would see the shared loop variable, which ends at MaxRating + 1.
                int starNumber = star;
                string starCssClass = "pointer "
                    + (SelectedRating < star ? BlankIconCssClass : FillIconCssClass)
                    + " "
                    + (SelectedRating < star ? blankThemeCssClass : fillThemeCssClass);

                // When disabled, the stars are drawn without event handlers, so the rating is
                // shown read-only.
                if (!Disable)
                {
                    builder.OpenElement(14, "span");
                    builder.AddAttribute(15, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnClickHandle(starNumber)));
                    builder.AddAttribute(16, "onmouseover", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnMouseOverHandle(starNumber)));
                    builder.AddAttribute(17, "onmouseout", EventCallback.Factory.Create<MouseEventArgs>(this, OnMouseOutHandle));
                    builder.AddAttribute(18, "class", starCssClass);
                    builder.CloseElement();
                }
                else
                {
                    builder.OpenElement(19, "span");
                    builder.AddAttribute(20, "class", starCssClass);
                    builder.CloseElement();
                }
            }

            builder.CloseElement();
        }
        #endregion
    }


}
