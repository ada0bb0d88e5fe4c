/*
 * Lists video galleries for guests. Initialization loads every gallery that VideoGalleryService
 * returns into DataItems. Each render shows SEO metadata and a header, then a waiting indicator,
 * the gallery list or a no-data message. A page-change handler reloads through the same fetch
 * method.
 */
using ObraZo.Orca.Client.Component.Core.NoData;
using ObraZo.Orca.Client.Component.Core.PageHeader;
using ObraZo.Orca.Client.Component.Core.Waiting;
using ObraZo.Orca.Client.Component.General.VideoGallery;
using ObraZo.Orca.Client.Infrastructure.PageBase;
using ObraZo.Orca.Client.Services.General;
using ObraZo.Orca.Translation;
using ObraZo.Orca.UI.Common.EnumDefintion;
using ObraZo.Orca.UI.Components.SEO;
using ObraZo.Orca.ViewModels.General.Category;
using ObraZo.Orca.ViewModels.General.VideoGallery;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ObraZo.Orca.Client.Pages.Sections.General.VideoGallery
{

    [Route("/video-gallery")]
    public class Index : GuestPage
    {
        #region Property

        [Inject]
        private VideoGalleryService VideoGalleryService { get; set; }

        /// <summary>
        /// Null until the service call returns; its state chooses the rendered branch.
        /// </summary>
        private IList<VideoGalleryViewModel> DataItems { get; set; }
        /// <summary>
        /// Takes part only in the waiting check in the render tree.
        /// </summary>
        private IList<CategoryViewModel> categoryViewModels { get; set; }

        #endregion

        #region Overrides 

        protected override async Task OnInitializedAsync()
        {
            // Awaits the base initialization before the galleries are requested; Blazor renders
            // the waiting state in the meantime.
            await base.OnInitializedAsync();
            await GetVideoGalleries();
        }

        #endregion

        #region EvnetHandler

        /// <summary>
        /// Refetches through the same call used at initialization, so the list is replaced with the
        /// service's current result.
        /// </summary>
        protected async System.Threading.Tasks.Task VideoGalleryListPageChanged(int newPageIndex)
        {
            await GetVideoGalleries();
        }


        #endregion

        #region Method

        private async System.Threading.Tasks.Task GetVideoGalleries()
        {
            // The service call takes no paging or filter arguments, and its result replaces
            // DataItems completely.
            DataItems = await VideoGalleryService.GetAsync();
        }


        #endregion

        #region Render

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<AvSEOContent>(0);
            // The title joins the brand name and the section name with " | ", in the same way as
            // the other guest pages.
            builder.AddAttribute(1, "PageTitle", DataDictionary.SeoBrandName + " | " + DataDictionary.VideoGallery);
            builder.AddAttribute(2, "Description", DataDictionary.VideoGallery);
            builder.AddAttribute(3, "Type", ContentTypeEnum.Website);
            builder.AddAttribute(4, "SiteName", DataDictionary.SeoSiteName);
            builder.AddAttribute(5, "Url", NavigationManager.Uri);
            builder.AddAttribute(6, "ImageUrl", WebAppSetting.GeneralSettings.DefaultImageUrl);
            builder.AddAttribute(7, "TwitterUserName", WebAppSetting.GeneralSettings.TwitterUserName);
            builder.CloseComponent();
            builder.AddMarkupContent(8, "\r\n");
            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "container-lg pos-relative");
            builder.OpenComponent<GuestPageHeaderDefault>(11);
            builder.AddAttribute(12, "PageTitle", DataDictionary.VideoGallery);
            builder.CloseComponent();
            // The waiting component shows while both DataItems and categoryViewModels are null;
            // otherwise DataItems.Count chooses between the gallery list (one or more items) and
            // the no-data message (zero).
            if (DataItems == null && categoryViewModels == null)
            {
                builder.OpenComponent<WaitingDefault>(13);
                builder.CloseComponent();
            }
            else if (DataItems.Count > 0)
            {
                // Sequence numbers 13 to 16 stay fixed for each branch, so the render diff can
                // match the alternatives.
                builder.OpenComponent<VideoGalleryViewList1>(14);
                // ToList passes the child a new List built from DataItems.
                builder.AddAttribute(15, "DataItems", DataItems.ToList());
                builder.CloseComponent();
            }
            else
            {
                builder.OpenComponent<NoDataDefault>(16);
                builder.CloseComponent();
            }
            builder.CloseElement();
        }

        #endregion
    }
}
