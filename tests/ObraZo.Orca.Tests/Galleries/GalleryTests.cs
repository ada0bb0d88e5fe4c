/*
 * Drives the client App through bUnit against the test API host, covering the admin gallery, file
 * manager and document manager pages and their public photo and video views. Each test signs in
 * where needed and seeds data through the client's own services. It then navigates with
 * NavigationManager before rendering App and waits for the asynchronous page load before
 * asserting. Results are checked both in the rendered markup and by reading records back through
 * the services. File inputs are fed by one FilePicker: Pick loads a name and bytes into it, then
 * fires a change on a file input so the component reads them.
 */
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using ObraZo.Orca.Client;
using ObraZo.Orca.Client.Services.Custom;
using ObraZo.Orca.Client.Services.General;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.Helpers.Enum.Custom;
using ObraZo.Orca.Helpers.Enum.General;
using ObraZo.Orca.Tests.Infrastructure;
using ObraZo.Orca.Translation;
using ObraZo.Orca.ViewModels.Custom.DocumentManager;
using ObraZo.Orca.ViewModels.General.Attachment;
using ObraZo.Orca.ViewModels.General.Category;
using ObraZo.Orca.ViewModels.General.FileManager;
using ObraZo.Orca.ViewModels.General.PhotoGallery;
using ObraZo.Orca.ViewModels.General.VideoGallery;
using Tewr.Blazor.FileReader;
using Xunit;

namespace ObraZo.Orca.Tests.Galleries;

/// <summary>
/// Uses one OrcaApiFixture host for the whole class, so records seeded by one test stay visible to
/// the others. Assertions therefore look for their own titles rather than counting rows.
/// </summary>
public class GalleryTests : ClientTestBase
{
    // A real 1x1 PNG.
    private static readonly byte[] Png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8DwHwAFBQIAX8jx0gAAAABJRU5ErkJggg==");

    /// <summary>
    /// Registered as the single IFileReaderService, so each file input reads whatever Pick last
    /// stored here. It holds one file at a time.
    /// </summary>
    private readonly FilePicker picker = new();

    public GalleryTests(OrcaApiFixture api) : base(api)
    {
        // The browser's file dialog: the attachment inputs read what the test picks.
        Services.AddSingleton<IFileReaderService>(picker);
    }

    #region Jobs

    [Fact]
    public async Task AdminPhotoGallery_AddsAnAlbumWithItsCover()
    {
        // Stores the token through the client's login service, so the page rendered next sees an
        // admin user.
        await SignInAsync("admin", "Admin@123");
        // The category must exist before the page opens, because the form's Category select is
        // filled from the list the page loads.
        var category = await CategoryAsync(CategoryPartTypeEnum.Photo);
        var cut = Open("/admin/photo-gallery");

        // WaitForElement retries until the page's data has loaded and the toolbar has rendered;
        // Find would fail on the first, empty render.
        cut.WaitForElement("button[title=New]").Click();
        cut.WaitForElement("select#Category").Change(category.Id.ToString());
        cut.Find("input#Title").Input("Spring trip");
        // Index 0 is the first file input on the form, which this test treats as the cover.
        Pick(cut, 0, "cover.png", Png);
        cut.Find("form").Submit();

        cut.WaitForAssertion(() => Assert.Contains("Spring trip", cut.Find("table").TextContent));
        // Reads the album back through the client service; Single also fails if an earlier run in
        // this class left a second album with this title.
        var saved = (await Service<PhotoGalleryService>().GetAsync()).Single(x => x.Title == "Spring trip");
        // After saving, CoverAttachment.Data holds an address that the shared HttpClient can
        // download. Comparing the downloaded bytes to Png proves the upload round-trips unchanged.
        Assert.Equal(Png, await Service<HttpClient>().GetByteArrayAsync(saved.CoverAttachment.Data));
    }

    [Fact]
    public async Task AdminVideoGallery_AddsAVideoByItsAparatId()
    {
        await SignInAsync("admin", "Admin@123");
        // VideoAsync also seeds videos under a News category, so both paths use the same part
        // type.
        var category = await CategoryAsync(CategoryPartTypeEnum.News);
        var cut = Open("/admin/video-gallery");

        cut.WaitForElement("button[title=New]").Click();
        cut.WaitForElement("select#Category").Change(category.Id.ToString());
        cut.Find("input#Title").Input("Opening day");
        // Only a short id goes into WebLink; the detail test further down shows the page builds
        // the embed address from it.
        cut.Find("input#WebLink").Input("AbC12");
        Pick(cut, 0, "cover.png", Png);
        cut.Find("form").Submit();

        cut.WaitForAssertion(() => Assert.Contains("Opening day", cut.Find("table").TextContent));
        Assert.Equal("AbC12", (await Service<VideoGalleryService>().GetAsync()).Single(x => x.Title == "Opening day").WebLink);

        // Opens the saved row in the form again; the title input's value attribute shows the
        // record was loaded back into the editor.
        cut.FindAll("tbody tr").First(row => row.TextContent.Contains("Opening day")).QuerySelector("button[title=Edit]")!.Click();
        cut.WaitForAssertion(() => Assert.Equal("Opening day", cut.Find("input#Title").GetAttribute("value")));
    }

    [Fact]
    public async Task AdminFileManager_UploadsAFileAndListsIt()
    {
        await SignInAsync("admin", "Admin@123");
        var category = await CategoryAsync(CategoryPartTypeEnum.FileManager);
        var cut = Open("/admin/file-manager");

        cut.WaitForElement("button[title=New]").Click();
        cut.WaitForElement("select#Category").Change(category.Id.ToString());
        cut.Find("input#Title").Input("Price list");
        // The file manager's first file input carries the uploaded file itself, here reusing the
        // PNG bytes.
        Pick(cut, 0, "prices.png", Png);
        cut.Find("form").Submit();

        cut.WaitForAssertion(() => Assert.Contains("Price list", cut.Find("table").TextContent));
    }

    [Fact]
    public async Task AdminFileManagerArchive_FindsAFileByTitle()
    {
        await SignInAsync("admin", "Admin@123");
        var category = await CategoryAsync(CategoryPartTypeEnum.FileManager);
        // Two files in one category give the filter something to exclude.
        await FileAsync(category, "Annual report");
        await FileAsync(category, "Menu");
        var cut = Open("/admin/file-manager/archive");

        // The page picks its first category once the list arrives, so the test picks after that.
        cut.WaitForElement($"select option[value='{category.Id}']");
        cut.Find("select").Change(category.Id.ToString());
        // The lower-case term still finds "Annual report", so the search does not depend on letter
        // case.
        SearchBox(cut).Input("annual");
        cut.Find("button[title=Filter]").Click();

        cut.WaitForAssertion(() => Assert.Contains("Annual report", cut.Find("table").TextContent));
        Assert.DoesNotContain("Menu", cut.Find("table").TextContent);
    }

    [Fact]
    public async Task AdminDocumentManager_AddsADocumentOfTheChosenType()
    {
        await SignInAsync("admin", "Admin@123");
        // Documents need no category; the form only takes a title and a file.
        var cut = Open("/admin/document-manager");

        cut.WaitForElement("button[title=New]").Click();
        cut.WaitForElement("input#Title").Input("Leave request form");
        Pick(cut, 0, "form.png", Png);
        cut.Find("form").Submit();

        cut.WaitForAssertion(() => Assert.Contains("Leave request form", cut.Find("table").TextContent));
        // No type is chosen on the form, yet the document is found among the Forms page, so Forms
        // is the type the form saves by default.
        var page = await Service<DocumentManagerService>().GetPaginatedAsync(new Pagination(), DocumentManagerEnum.Forms);
        Assert.Contains(page.Data, x => x.Title == "Leave request form");
    }

    [Fact]
    public async Task AdminDocumentManagerArchive_FindsADocumentByTitle()
    {
        await SignInAsync("admin", "Admin@123");
        await DocumentAsync(DocumentManagerEnum.Forms, "Dress code");
        await DocumentAsync(DocumentManagerEnum.Forms, "Working hours");
        var cut = Open("/admin/document-manager/archive");
        // Waits for the seeded rows first, so the filter runs on a loaded list and the later
        // absence of "Working hours" is caused by the search.
        cut.WaitForAssertion(() => Assert.Contains("Working hours", cut.Markup));

        SearchBox(cut).Input("dress");
        cut.Find("button[title=Filter]").Click();

        cut.WaitForAssertion(() => Assert.DoesNotContain("Working hours", cut.Markup));
        Assert.Contains("Dress code", cut.Markup);
    }

    [Fact]
    public async Task PhotoGallery_ListsTheAlbumsWithTheirCovers()
    {
        // AlbumAsync signs in on its own through CategoryAsync, so the public page is rendered
        // while signed in as admin.
        var album = await AlbumAsync("Harbour", Png);
        var cut = Open("/photo-gallery");

        cut.WaitForAssertion(() => Assert.Contains("Harbour", cut.Markup));
        // The cover img uses CoverAttachment.Data directly as its src, and the album link is built
        // from IndexId and the title.
        Assert.Contains(cut.FindAll("img"), x => x.GetAttribute("src") == album.CoverAttachment.Data);
        Assert.Contains(cut.FindAll("a"), x => x.GetAttribute("href") == $"/photo-gallery/{album.IndexId}/Harbour");
    }

    [Fact]
    public async Task PhotoGalleryDetail_ByIndexId_ShowsThePhotos()
    {
        // The first byte array is the cover and the rest are photos, so this album has one cover
        // and two photos. That is why two img.img-deco1 elements are expected.
        var album = await AlbumAsync("Old town", Png, Png, Png);
        // The trailing segment is written with a hyphen here, while the heading still shows the
        // stored title.
        var cut = Open($"/photo-gallery/{album.IndexId}/Old-town");

        cut.WaitForAssertion(() => Assert.Contains("Old town", cut.Find("h2").TextContent));
        Assert.Equal(2, cut.FindAll("img.img-deco1").Count);
    }

    [Fact]
    public async Task PhotoGalleryDetail_ById_ShowsTheAlbum()
    {
        var album = await AlbumAsync("Riverside", Png);
        // Photo detail by Id sits under /detail/, but video detail by Id does not; the two
        // galleries use opposite route shapes.
        var cut = Open($"/photo-gallery/detail/{album.Id}/Riverside");

        cut.WaitForAssertion(() => Assert.Contains("Riverside", cut.Find("h2").TextContent));
    }

    [Fact]
    public async Task VideoGallery_ListsTheVideos()
    {
        var video = await VideoAsync("Graduation", webLink: "XyZ98");
        var cut = Open("/video-gallery");

        cut.WaitForAssertion(() => Assert.Contains("Graduation", cut.Markup));
        // The video list links to the IndexId route under /detail/, matching the embed test at the
        // end of this region.
        Assert.Contains(cut.FindAll("a"), x => x.GetAttribute("href") == $"/video-gallery/detail/{video.IndexId}/Graduation");
    }

    [Fact]
    public async Task VideoGalleryDetail_ById_PlaysTheUploadedVideo()
    {
        // These few bytes are only stored as an mp4 attachment; the test checks the address, not
        // playback.
        var video = await VideoAsync("Campus tour", file: new byte[] { 0, 0, 0, 24, 102, 116, 121, 112 });
        var cut = Open($"/video-gallery/{video.Id}/Campus-tour");

        // The video source's src must equal FileAttachment.Data as returned by the insert.
        cut.WaitForAssertion(() => Assert.Equal(video.FileAttachment.Data, cut.Find("video source").GetAttribute("src")));
    }

    [Fact]
    public async Task VideoGalleryDetail_ByIndexId_ShowsTheAparatFrameAndCountsTheView()
    {
        var video = await VideoAsync("Lecture", webLink: "QwE45");
        var cut = Open($"/video-gallery/detail/{video.IndexId}/Lecture");

        cut.WaitForAssertion(() => Assert.Contains("/videohash/QwE45/", cut.Find("iframe").GetAttribute("src")));
        // The video is new, so a count of exactly 1 shows that one render of the detail page
        // records exactly one view.
        Assert.Equal(1, (await Service<VideoGalleryService>().GetAsync()).Single(x => x.Id == video.Id).ViewCount);
    }

    #endregion

    #region Rules

    [Fact]
    public async Task PhotoForm_WithoutTitle_IsRefusedWithItsMessage()
    {
        await SignInAsync("admin", "Admin@123");
        var cut = Open("/admin/photo-gallery");

        cut.WaitForElement("button[title=New]").Click();
        // Submits the empty form straight away to trigger client-side validation.
        cut.WaitForElement("form").Submit();

        // The per-field message and the form-level message are checked separately, because they
        // render in different places.
        cut.WaitForAssertion(() => Assert.Contains(SystemMessages.Required, cut.Find(".validation-message").TextContent));
        Assert.Contains(SystemMessages.Message9004, cut.Markup);
    }

    [Fact]
    public async Task SavingWithoutACategory_IsRefusedWithTheApisMessage()
    {
        await SignInAsync("admin", "Admin@123");
        var cut = Open("/admin/file-manager");

        cut.WaitForElement("button[title=New]").Click();
        cut.WaitForElement("input#Title").Input("No category");
        Pick(cut, 0, "a.png", Png);
        cut.Find("form").Submit();

        // This text comes back from the API, not from client validation, since title and file are
        // filled.
        cut.WaitForAssertion(() => Assert.Contains("Please choose a category.", cut.Markup));
        // Confirms the refusal left nothing stored under this title.
        Assert.DoesNotContain((await Service<FileManagerService>().GetAsync()), x => x.Title == "No category");
    }

    [Fact]
    public async Task ADocumentTypeOfOneDocument_TakesNoSecond()
    {
        await SignInAsync("admin", "Admin@123");
        await DocumentAsync(DocumentManagerEnum.InternshipGuide, "The guide");
        var cut = Open("/admin/document-manager");
        // Waits for the first load to finish, whether it shows a table or the no-data text, before
        // changing the type select.
        cut.WaitForAssertion(() => Assert.True(cut.FindAll("table").Count > 0 || cut.Markup.Contains(DataDictionary.NoData)));

        // The select's option values are the enum's byte values written as strings.
        cut.Find("select").Change(((byte)DocumentManagerEnum.InternshipGuide).ToString());

        cut.WaitForAssertion(() => Assert.Contains("The guide", cut.Find("table").TextContent));
        // This type already holds one document, so New is disabled; a second one cannot be added.
        Assert.True(cut.Find("button[title=New]").HasAttribute("disabled"));
    }

    #endregion

    #region Helpers

    /// <summary>
    /// Navigating before Render makes App's router show the wanted route on its first render.
    /// </summary>
    private IRenderedComponent<App> Open(string url)
    {
        Services.GetRequiredService<NavigationManager>().NavigateTo(url);
        return Render<App>();
    }

    private T Service<T>() => Services.GetRequiredService<T>();

    /// <summary>
    /// Name and Bytes must be set before the change event, because the input reads the picker while
    /// handling it. The index counts file inputs in document order.
    /// </summary>
    private void Pick(IRenderedComponent<App> cut, int input, string name, byte[] bytes)
    {
        picker.Name = name;
        picker.Bytes = bytes;
        // The value passed is ignored by the picker; only the change event matters.
        cut.FindAll("input[type=file]")[input].Change("");
    }

    /// <summary>
    /// Finds the label whose text equals the search caption exactly and takes the input beside it;
    /// it throws if either is missing.
    /// </summary>
    private static AngleSharp.Dom.IElement SearchBox(IRenderedComponent<App> cut)
        => cut.FindAll("label").First(x => x.TextContent == DataDictionary.SearchExpression).ParentElement!.QuerySelector("input")!;

    /// <summary>
    /// On insert, Data carries the file as base64 marked New; records read back carry a
    /// downloadable address in Data instead.
    /// </summary>
    private static AttachmentData NewFile(string extension, byte[] bytes)
        => new() { Data = Convert.ToBase64String(bytes), Extension = extension, Status = AttachmentStatusEnum.New };

    /// <summary>
    /// Signs in by itself, so seeding can run before a test's own sign-in. Six hex characters from
    /// a Guid keep category titles apart within the shared host.
    /// </summary>
    private async Task<CategoryViewModel> CategoryAsync(CategoryPartTypeEnum partType)
    {
        await SignInAsync("admin", "Admin@123");
        return await Service<CategoryService>().InsertAsync(new CategoryViewModel { Title = "Category " + Guid.NewGuid().ToString("N")[..6], PartType = partType, IsActive = true });
    }

    private async Task<PhotoGalleryViewModel> AlbumAsync(string title, byte[] cover, params byte[][] photos)
    {
        var category = await CategoryAsync(CategoryPartTypeEnum.Photo);
        return await Service<PhotoGalleryService>().InsertAsync(new PhotoGalleryViewModel
        {
            Title = title, CategoryId = category.Id, IsActive = true, CoverAttachment = NewFile("png", cover),
            PhotoAttachments = photos.Select(x => NewFile("png", x)).ToList(),
        });
    }

    /// <summary>
    /// Pass webLink, file or both; a null file leaves FileAttachment null, and every video gets the
    /// PNG as its cover.
    /// </summary>
    private async Task<VideoGalleryViewModel> VideoAsync(string title, string webLink = null, byte[] file = null)
    {
        var category = await CategoryAsync(CategoryPartTypeEnum.News);
        return await Service<VideoGalleryService>().InsertAsync(new VideoGalleryViewModel
        {
            Title = title, CategoryId = category.Id, IsActive = true, WebLink = webLink, CoverAttachment = NewFile("png", Png),
            FileAttachment = file is null ? null : NewFile("mp4", file),
        });
    }

    /// <summary>
    /// FileAsync and DocumentAsync do not sign in themselves; every caller here has already signed
    /// in.
    /// </summary>
    private async Task FileAsync(CategoryViewModel category, string title)
        => await Service<FileManagerService>().InsertAsync(new FileManagerViewModel { Title = title, CategoryId = category.Id, FileAttachment = NewFile("png", Png) });

    private async Task DocumentAsync(DocumentManagerEnum partType, string title)
        => await Service<DocumentManagerService>().InsertAsync(new DocumentManagerViewModel { Title = title, PartType = partType, FileAttachment = NewFile("png", Png) });

    /// <summary>
    /// The file the user picks in the attachment input's dialog.
    /// </summary>
    private sealed class FilePicker : IFileReaderService, IFileReaderRef, IFileReference, IFileInfo
    {
        public string Name { get; set; } = "";
        public byte[] Bytes { get; set; } = Array.Empty<byte>();
        /// <summary>
        /// Size follows Bytes, so it is always the length of the current pick.
        /// </summary>
        public long Size => Bytes.Length;
        public string Type => "";
        public long LastModified => 0;

        /// <summary>
        /// Every input element gets this same object back, so all file inputs on a page share one
        /// picked file.
        /// </summary>
        public IFileReaderRef CreateReference(ElementReference element) => this;
        /// <summary>
        /// Always reports exactly one selected file.
        /// </summary>
        public Task<IEnumerable<IFileReference>> EnumerateFilesAsync() => Task.FromResult<IEnumerable<IFileReference>>(new[] { this });
        public Task<IFileInfo> ReadFileInfoAsync() => Task.FromResult<IFileInfo>(this);
        /// <summary>
        /// A fresh MemoryStream on each call, so repeated reads start from the first byte.
        /// </summary>
        public Task<Stream> OpenReadAsync() => Task.FromResult<Stream>(new MemoryStream(Bytes));
    }

    #endregion
}
