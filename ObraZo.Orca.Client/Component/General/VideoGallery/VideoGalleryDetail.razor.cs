/*
 * Declares the parameters a parent passes into this partial Razor component: a video gallery item
 * and a comment flag.
 */
using Microsoft.AspNetCore.Components;


namespace ObraZo.Orca.Client.Component.General.VideoGallery
{
    public partial class VideoGalleryDetail
    {
        /// <summary>
        /// Has no initializer, so it stays null unless the parent supplies it.
        /// </summary>
        [Parameter] public ViewModels.General.VideoGallery.VideoGalleryViewModel DataItem { get; set; }
        /// <summary>
        /// Defaults to false when the parent omits it.
        /// </summary>
        [Parameter] public bool EnableComment { get; set; }

    }
}
