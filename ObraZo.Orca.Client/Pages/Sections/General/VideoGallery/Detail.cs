/*
 * Shows one video gallery item as a routable Blazor page. During initialization it loads the item
 * by numeric index or by GUID, depending on which route matched. Rendering then emits SEO metadata
 * and a page header. It shows the detail component once the item is present, and a waiting
 * indicator while it is still null.
 */
using ObraZo.Orca.Client.Component.Core.PageHeader;
using ObraZo.Orca.Client.Component.Core.Waiting;
using ObraZo.Orca.Client.Component.General.VideoGallery;
using ObraZo.Orca.Client.Infrastructure.PageBase;
using ObraZo.Orca.Client.Services.General;
using ObraZo.Orca.Translation;
using ObraZo.Orca.UI.Common.EnumDefintion;
using ObraZo.Orca.UI.Components.SEO;
using ObraZo.Orca.ViewModels.General.VideoGallery;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using DataDictionary = ObraZo.Orca.Translation.DataDictionary;

namespace ObraZo.Orca.Client.Pages.Sections.General.VideoGallery
{
    /// <summary>
    /// Each route fills only one key: this one sets Id, the next sets IndexId, and the other stays
    /// at its default (Guid.Empty or 0); OnInitializedAsync relies on that default to choose the
    /// lookup.
    /// </summary>
    [Route("/video-gallery/{Id:guid}/{title?}")]
    [Route("/video-gallery/detail/{IndexId:long}/{title?}")]
    public class Detail : GuestPage
    {
        [Inject]
        private VideoGalleryService VideoGalleryService { get; set; }

        [Parameter]
        public Guid Id { get; set; }

        [Parameter]
        public long IndexId { get; set; }
        
        [Parameter]
        public string? title { get; set; }

        public VideoGalleryViewModel? foundItem { get; set; }
        public IList<VideoGalleryViewModel>? DataItems { get; set; }

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            // Example: /video-gallery/detail/42/x binds IndexId = 42 and loads by index; a GUID
            // route leaves IndexId at 0 and falls through to GetByIdAsync.
            if (IndexId>0)
            {
                foundItem = await this.VideoGalleryService.GetByIndexIdAsync(IndexId);
            }
            else
            {
                foundItem = await this.VideoGalleryService.GetByIdAsync(Id);
            }
        }

        /// <summary>
        /// The SEO block is only emitted when an item exists, since every attribute after the first
        /// reads from foundItem; the sequence numbers are fixed literals so render diffing can
        /// match frames across renders.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (foundItem != null)
            {
                builder.OpenComponent<AvSEOContent>(0);
                builder.AddAttribute(1, "PageTitle", DataDictionary.SeoBrandName + " | " + foundItem.Title);
                builder.AddAttribute(2, "Title", foundItem.Title);
                builder.AddAttribute(3, "Description", foundItem.Description);
                builder.AddAttribute(4, "Type", ContentTypeEnum.Video);
                builder.AddAttribute(5, "SiteName", DataDictionary.SeoSiteName);
                builder.AddAttribute(6, "Url", NavigationManager.Uri);
                // Uses the photo gallery setting's default cover as the image when the item has no
                // cover attachment.
                builder.AddAttribute(7, "ImageUrl", foundItem.CoverAttachment != null ? foundItem.CoverAttachment.Data : WebAppSetting.PhotoGallerySettings.DefaultCoverUrl);
                builder.AddAttribute(8, "TwitterUserName", WebAppSetting.GeneralSettings.TwitterUserName);
                builder.CloseComponent();
            }
            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "container-lg pos-relative");
            builder.OpenComponent<GuestPageHeaderDefault>(11);
            builder.AddAttribute(12, "PageTitle", DataDictionary.VideoGallery);
            builder.CloseComponent();
            // While foundItem is null, whether still loading or because the lookup returned null,
            // the waiting component is rendered in place of the detail.
            if (foundItem != null)
            {
                builder.OpenComponent<VideoGalleryDetail>(13);
                builder.AddAttribute(14, "DataItem", foundItem);
                builder.AddAttribute(15, "EnableComment", (object)WebAppSetting.VideoGallerySettings.EnableComment);
                builder.CloseComponent();
            }
            else
            {
                builder.OpenComponent<WaitingDefault>(16);
                builder.CloseComponent();
            }
            builder.CloseElement();
        }
    }
}
