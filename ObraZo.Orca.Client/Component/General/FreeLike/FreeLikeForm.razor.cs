/*
 * Renders a like button that shows the like count for one source item and toggles the like on
 * click. On initialization it applies defaults, fetches the current like state and count through
 * the injected service, and picks the heart icon. Each click refetches the state first, then
 * deletes or inserts a like, adjusts the count locally by one, updates the icon and reports the
 * new state to the parent.
 */
using ObraZo.Orca.Client.Services.General;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.Helpers.Enum.General;
using ObraZo.Orca.UI.Common.Skin;
using ObraZo.Orca.UI.Components.Button;
using ObraZo.Orca.ViewModels.General.FreeLike;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System;
using System.Threading.Tasks; 

namespace ObraZo.Orca.Client.Component.General.FreeLike
{
    public class FreeLikeForm : ComponentBase
    {
        #region ui interface 
        [Parameter]
        public bool Visible { get; set; } = true;

        [Parameter] public string Name { get; set; }

        [Parameter]
        public ThemeTypeEnum Theme {
            get => theme;
            set {
                theme = value;
                // Records that the parent supplied a theme, so initialization applies its
                // TextBlack default only when no theme was given.
                themeSet = true;
            }
        }

        [Parameter] public SizeEnum Size { get; set; }

        [Parameter] public bool FullWidth { get; set; }

        [Parameter] public bool Disabled { get; set; }

        [Parameter] public bool IconOnly { get; set; }
        [Parameter] public Guid SourceId { get; set; }
        [Parameter] public FreeLikePartTypeEnum PartType { get; set; }
        [Parameter] public EventCallback<bool> OnLikeButtonChanged { get; set; }

        /// <summary>
        /// SetUIStatus switches this between the outline and filled heart; it stays the outline
        /// until the first fetch.
        /// </summary>
        private string iconCssClass = "bi-heart";
        #endregion

        #region property
        /// <summary>
        /// Holds the last fetch result; HandleClick uses its Data.Id to delete the existing like.
        /// </summary>
        private CountableDataResponse<FreeLikeViewModel> response;
        private FreeLikeViewModel freeLikeViewModel { get; set; } 
        private bool themeSet = false;
        private ThemeTypeEnum theme;
        private bool currentFreeLikeStatus;
        private int currentCount;
        #endregion
        
        #region Services
        [Inject]
        private FreeLikeService freeLikeService { get; set; }
        #endregion

        #region EventHandle
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            if (!themeSet) {
                Theme = ThemeTypeEnum.TextBlack;
            }
            // Icon-only buttons are forced to medium size and not full width, whatever the parent
            // passed.
            if(IconOnly) {
                Size = SizeEnum.Medium;
                FullWidth = false;
            }
            await CheckLike();
            SetUIStatus();

        }
        #endregion

        #region method
        protected async Task HandleClick() {
            // Refreshing from the service first makes the toggle act on the stored status rather
            // than on what was last rendered.
            await CheckLike();
            if (currentFreeLikeStatus) {
                await freeLikeService.DeleteAsync(response.Data.Id);
                currentFreeLikeStatus = !currentFreeLikeStatus;
                // The count is adjusted locally instead of refetched, so a count of 4 becomes 3
                // here and 5 in the insert branch.
                currentCount--;
            } else {
                freeLikeViewModel = new FreeLikeViewModel {
                    SourceID = SourceId,
                    PartType = PartType
                };
                await freeLikeService.InsertAsync(freeLikeViewModel);
                currentFreeLikeStatus = !currentFreeLikeStatus;
                currentCount++;
            }
            SetUIStatus();
            // The parent receives true after a like was added and false after it was removed.
            await OnLikeButtonChanged.InvokeAsync(currentFreeLikeStatus);
        }

        /// <summary>
        /// A non-null Data in the response means a like exists for SourceId, and TotalRecord
        /// becomes the shown count. When the service returns null, the status becomes unliked and
        /// the count keeps its previous value.
        /// </summary>
        private async Task CheckLike() {
            response = await freeLikeService.GetAsync(SourceId);
            if (response != null) {
                currentCount = response.TotalRecord;
                currentFreeLikeStatus = (response.Data is null? false :true);
                return; 
            }
            currentFreeLikeStatus = false;
        }

        private void SetUIStatus() {
            iconCssClass = currentFreeLikeStatus ? "bi-heart-fill" : "bi-heart";
        }
        #endregion

        #region rendering
        protected override void BuildRenderTree(RenderTreeBuilder builder) {
            builder.OpenComponent<AvButton>(0);
            builder.AddAttribute(1, "Text", currentCount.ToString());
            builder.AddAttribute(2, "Type", ButtonTypeEnum.Button);
            builder.AddAttribute(3, "Theme", (ThemeTypeEnum?)Theme);
            builder.AddAttribute(4, "Size", Size);
            builder.AddAttribute(5, "FullWidth", FullWidth);
            builder.AddAttribute(6, "IconCssClass", iconCssClass);
            builder.AddAttribute(7, "Disabled", Disabled);
            builder.AddAttribute(8, "Visible", Visible);
            // Creating the callback with this component as receiver makes Blazor re-render it
            // after HandleClick completes, which shows the new count and icon.
            builder.AddAttribute(9, "OnClick", EventCallback.Factory.Create<EventArgs>(this, HandleClick));
            builder.CloseComponent();
        }
        #endregion
    }
}
