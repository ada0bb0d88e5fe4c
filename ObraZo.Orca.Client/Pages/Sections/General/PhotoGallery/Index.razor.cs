/*
 * Lists photo galleries one page at a time. The first page loads at initialization using the
 * configured default page size. Each page change from the pager updates the shared Pagination and
 * reloads. The pager is rendered from that Pagination instance and from the total page count kept
 * from the last response.
 */
using ObraZo.Orca.ViewModels.General.PhotoGallery;
using ObraZo.Orca.Helpers.DTO;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using ObraZo.Orca.Client.Services.General;
using ObraZo.Orca.Client.Component.Core.NoData;
using ObraZo.Orca.Client.Component.Core.PageHeader;
using ObraZo.Orca.Client.Component.Core.Waiting;
using ObraZo.Orca.Client.Component.General.PhotoGallery;
using ObraZo.Orca.UI.Components.Pagination;
using ObraZo.Orca.UI.Common.EnumDefintion;
using ObraZo.Orca.UI.Components.SEO;
using ObraZo.Orca.Translation;

namespace ObraZo.Orca.Client.Pages.Sections.General.PhotoGallery;

[Route("/photo-gallery")]
public class Index : Infrastructure.PageBase.GuestPage
{
    [Inject] private PhotoGalleryService PhotoGalleryService { set; get; }
    private Pagination pagination = new();
    /// <summary>
    /// Holds the total pages reported by the last successful response; it stays 0 until a response
    /// arrives.
    /// </summary>
    private int photoGalleryTotalPages;
    private IList<PhotoGalleryViewModel> DataItems { set; get; }
    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();
        // The page size must be set before the first fetch, since GetGallerys sends this same
        // Pagination object.
        pagination.PageSize = WebAppSetting.GeneralSettings.DefaultPageSize;
        await GetGallerys();
    }
    /// <summary>
    /// Called by AvPagination with the chosen page. For example, choosing page 3 sets PageNo to 3
    /// and fetches that page with the same page size.
    /// </summary>
    protected async Task GalleryListPageChanged(int newPageIndex)
    {
        pagination.PageNo = newPageIndex;
        await GetGallerys();
    }
    private async Task GetGallerys()
    {
        var response = new PaginatedResponse<IList<PhotoGalleryViewModel>>();
        response = await PhotoGalleryService.GetPaginatedAsync(pagination);
        // On a null response the previous items and page count remain, while PageNo already holds
        // the newly requested page.
        if (response != null)
        {
            DataItems = response.Data;
            photoGalleryTotalPages = response.TotalPages;
        }
    }
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<AvSEOContent>(0);
        builder.AddAttribute(1, "PageTitle", DataDictionary.SeoBrandName + " | " + DataDictionary.PhotoGallery);
        builder.AddAttribute(2, "Description", DataDictionary.PhotoGallery);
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
        builder.AddAttribute(12, "PageTitle", DataDictionary.PhotoGallery);
        builder.CloseComponent();
        // Null means nothing has loaded yet, so the waiting indicator shows; an empty list shows
        // the no-data notice and leaves out the pager.
        if (DataItems != null)
        {
            if (DataItems.Count > 0)
            {
                builder.OpenElement(13, "div");
                builder.AddAttribute(14, "class", "row");
                builder.OpenElement(15, "div");
                builder.AddAttribute(16, "class", "col-4");
                builder.OpenComponent<PhotoGalleryViewList2>(17);
                builder.AddAttribute(18, "DataItems", DataItems.ToList());
                builder.CloseComponent();
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(19, "\r\n            ");
                builder.OpenComponent<AvPagination>(20);
                // The pager follows pagination.PageNo, which GalleryListPageChanged updates before
                // fetching again.
                builder.AddAttribute(21, "CurrentPage", pagination.PageNo);
                builder.AddAttribute(22, "TotalPages", photoGalleryTotalPages);
                builder.AddAttribute(23, "SelectedPageChanged", EventCallback.Factory.Create<int>(this, GalleryListPageChanged));
                builder.CloseComponent();
            }
            else
            {
                builder.OpenComponent<NoDataDefault>(24);
                builder.CloseComponent();
            }
        }
        else
        {
            builder.OpenComponent<WaitingDefault>(25);
            builder.CloseComponent();
        }
        builder.CloseElement();
    }
}
