/*
 * Blazor page that shows one photo gallery item, reached either by a numeric index or by a GUID
 * route; on initialization it loads the item through the gallery service and derives three
 * interaction flags from the site settings.
 */
#pragma warning disable 1591

namespace ObraZo.Orca.Client.Pages.Sections.General.PhotoGallery
{
    using System;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Forms;
    using Microsoft.AspNetCore.Components.Routing;
    using Microsoft.AspNetCore.Components.Web;
    using Microsoft.AspNetCore.Components.Web.Virtualization;
    using Microsoft.JSInterop;
    using ObraZo.Orca.Client;
    using ObraZo.Orca.Client.Component;
    using ObraZo.Orca.Client.Component.Core;
    using ObraZo.Orca.Client.Component.Core.PageHeader;
    using ObraZo.Orca.Client.Component.Core.Waiting;
    using ObraZo.Orca.Client.Component.General.PhotoGallery;
    using ObraZo.Orca.ViewModels;
    using ObraZo.Orca.ViewModels.Base;
    using ObraZo.Orca.ViewModels.General.PhotoGallery;
    using ObraZo.Orca.UI;
    using ObraZo.Orca.UI.Common;
    using ObraZo.Orca.UI.Components;
    using ObraZo.Orca.UI.Components.SEO;
    using ObraZo.Orca.Client.Infrastructure;
    using ObraZo.Orca.Client.Infrastructure.PageBase;
    using ObraZo.Orca.Client.Services;
    using ObraZo.Orca.Client.Services.General;
    using ObraZo.Orca.Translation;

    [Route("/photo-gallery/{indexId:long}/{title?}")]
    [Route("/photo-gallery/detail/{id:guid}/{title?}")]
    public partial class Detail : GuestPage
    {
        [Inject] private PhotoGalleryService PhotoGalleryService { get; set; }

        /// <summary>
        /// Bound only by the GUID route and read only when indexId is not positive.
        /// </summary>
        [Parameter]
        public Guid id { get; set; }


        /// <summary>
        /// Bound by the index route; when the GUID route matched it keeps its default of zero,
        /// which sends the lookup to id.
        /// </summary>
        [Parameter]
        public long indexId { get; set; }


        /// <summary>
        /// Optional trailing route segment; this code never reads it.
        /// </summary>
        [Parameter]
        public string title { get; set; }



        /// <summary>
        /// Stays null while loading and whenever the service returns null, in which case all three
        /// flags stay false.
        /// </summary>
        private PhotoGalleryViewModel foundItem;
        private bool enableFreeComment;
        private bool enableFreeLike;
        private bool enableFreeRating;

        protected override async Task OnInitializedAsync()
        {
            // For example, /photo-gallery/42 sets indexId to 42 and calls GetByIndexIdAsync(42),
            // while /photo-gallery/detail/{guid} leaves indexId at 0 and looks up by id.
            if (indexId > 0)
            {
                foundItem = await PhotoGalleryService.GetByIndexIdAsync(indexId);
            }
            else
            {
                foundItem = await PhotoGalleryService.GetByIdAsync(id);
            }
            if (foundItem != null)
            {
                // Each feature is enabled only when both the gallery options and the general
                // options allow it, so gallery true with general false gives false.
                enableFreeComment = WebAppSetting.PhotoGallerySettings.PageOptions.EnableFreeComment && WebAppSetting.GeneralSettings.PageOptions.EnableFreeComment;
                enableFreeLike = WebAppSetting.PhotoGallerySettings.PageOptions.EnableFreeLike && WebAppSetting.GeneralSettings.PageOptions.EnableFreeLike;
                enableFreeRating = WebAppSetting.PhotoGallerySettings.PageOptions.EnableFreeRating && WebAppSetting.GeneralSettings.PageOptions.EnableFreeRating;

            }

        }


    }
}
#pragma warning restore 1591
