/*
 * Tests that drive the client's `App` through bUnit against a running API fixture. Each test seeds
 * its records by calling the client services directly while signed in as the admin. It then
 * navigates, renders `App` and waits until the markup shows or hides those records. The records
 * persist between tests and accumulate, so titles carry a random `Tag()` and assertions look for
 * those titles rather than counting rows. `FakeFileReader` replaces the file reader service, so a
 * change event on a file input reads bytes held in memory.
 */
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.DependencyInjection;
using ObraZo.Orca.Client;
using ObraZo.Orca.Client.Component.Core.Attachment;
using ObraZo.Orca.Client.Infrastructure.Auth;
using ObraZo.Orca.Client.Infrastructure.Setting.Definitions;
using ObraZo.Orca.Client.Services.Custom;
using ObraZo.Orca.Client.Services.General;
using ObraZo.Orca.Helpers.Enum;
using ObraZo.Orca.Helpers.Enum.Custom;
using ObraZo.Orca.Helpers.Enum.General;
using ObraZo.Orca.Tests.Infrastructure;
using ObraZo.Orca.ViewModels.Custom.PortalLink;
using ObraZo.Orca.ViewModels.General.Attachment;
using ObraZo.Orca.ViewModels.General.Category;
using ObraZo.Orca.ViewModels.General.Content;
using ObraZo.Orca.ViewModels.General.FAQ;
using ObraZo.Orca.ViewModels.General.Language;
using ObraZo.Orca.ViewModels.General.PortalLanding;
using ObraZo.Orca.ViewModels.General.SlideShow;
using Tewr.Blazor.FileReader;
using Xunit;

namespace ObraZo.Orca.Tests.Content;

/// <summary>
/// The content and portal pages. The stand-in is shared by the tests of this class, so each test
/// names its own items and looks only for them.
/// </summary>
public class ContentTests : ClientTestBase
{
    // A 1x1 PNG, as the attachment input sends a picked file.
    private const string Png = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8BQDwAEhQGAhKmMIQAAAABJRU5ErkJggg==";

    /// <summary>
    /// xUnit injects the fixture through this constructor, and it is handed on to the base class
    /// unchanged.
    /// </summary>
    public ContentTests(OrcaApiFixture api) : base(api) { }

    /// <summary>
    /// Resolves from the bUnit service container and throws if the type is not registered. Service
    /// calls therefore run under whatever sign-in the container currently holds.
    /// </summary>
    private T Service<T>() => Services.GetRequiredService<T>();

    /// <summary>
    /// Takes the first six characters of a new Guid's "N" form, which is 32 hex digits with no
    /// hyphens. An example result is "3f9a1c". That allows 16^6, about 16.7 million, values, so a
    /// clash between tests is unlikely but not impossible.
    /// </summary>
    private static string Tag() => Guid.NewGuid().ToString("N")[..6];

    /// <summary>
    /// Navigates before rendering, so the router inside `App` starts at the requested URL instead
    /// of the one left from an earlier navigation.
    /// </summary>
    private IRenderedComponent<App> Open(string url)
    {
        Services.GetRequiredService<NavigationManager>().NavigateTo(url);
        return Render<App>();
    }

    /// <summary>
    /// Signs in, renders the page and waits until the list is usable. Callers can change filters or
    /// click rows right after this returns.
    /// </summary>
    private async Task<IRenderedComponent<App>> OpenAdminAsync(string url)
    {
        await SignInAsync("admin", "Admin@123");
        var cut = Open(url);
        // The New button in the toolbar is the sign that the admin page has rendered past any
        // sign-in redirect.
        cut.WaitForAssertion(() => cut.Find("button[title=New]"));
        // A person waits for the list before changing a filter: the first load's late answer
        // would overwrite the filtered rows. The page shows its waiting spinner until then.
        cut.WaitForAssertion(() => Assert.Empty(cut.FindAll("img[src$='aryaloading.gif']")));
        return cut;
    }

    private static void ClickInRow(IRenderedComponent<App> cut, string text, string title)
    {
        // Waits for a matching row, then queries the rows again, because each `FindAll` is a fresh
        // snapshot. It clicks the button in the first row whose text contains `text`. The title
        // goes into the selector unquoted, so it must be a single word, as every caller passes. A
        // row without that button makes the `!` fail with a NullReferenceException.
        cut.WaitForAssertion(() => Assert.Contains(cut.FindAll("tbody tr"), row => row.TextContent.Contains(text)));
        cut.FindAll("tbody tr").First(row => row.TextContent.Contains(text)).QuerySelector($"button[title={title}]")!.Click();
    }

    /// <summary>
    /// Builds an attachment in the same shape the attachment input emits for a picked file: the
    /// base64 string, the extension without a dot, and status New. Seeded records can then carry a
    /// photo without going through the UI.
    /// </summary>
    private static AttachmentData NewPhoto() => new() { Data = Png, Extension = "png", FileType = AttachmentFileTypeEnum.Image, Status = AttachmentStatusEnum.New };

    #region Seeding (signed in as the admin)

    /// <summary>
    /// Signs in on every call, so any caller gets an admin session even after an earlier logout.
    /// The returned view model is the service's answer and carries the new Id used by later
    /// inserts.
    /// </summary>
    private async Task<CategoryViewModel> AddCategoryAsync(CategoryPartTypeEnum partType, string title, List<AttachmentData> photos = null)
    {
        await SignInAsync("admin", "Admin@123");
        return await Service<CategoryService>().InsertAsync(new CategoryViewModel { PartType = partType, Title = title, IsActive = true, PhotoAttachments = photos });
    }

    private async Task<ContentViewModel> AddContentAsync(ContentPartTypeEnum partType, string title, Guid? categoryId = null, bool isActive = true)
    {
        // Only when no category is given does this create one, of the category part that matches
        // the content part. Its title is "Category " plus the content title, which the knowledge
        // base test looks for. When a category is passed, no sign-in happens here, so the caller
        // must already be signed in.
        categoryId ??= (await AddCategoryAsync(partType.ContentPartTypeToCategoryPartType(), "Category " + title)).Id;
        // Tests find the item on its pages by the "Body of " text placed here.
        return await Service<ContentService>().InsertAsync(new ContentViewModel { PartType = partType, CategoryId = categoryId.Value, Title = title, Body = "<p>Body of " + title + "</p>", IsActive = isActive });
    }

    /// <summary>
    /// Does not sign in; every caller has just signed in through `AddCategoryAsync`.
    /// </summary>
    private async Task<FAQViewModel> AddFaqAsync(string title, Guid categoryId)
        => await Service<FAQService>().InsertAsync(new FAQViewModel { CategoryId = categoryId, Title = title, Body = "Answer of " + title, IsActive = true });

    #endregion

    #region Admin pages

    [Fact]
    public async Task CategoryPage_AddsACategoryOfThePickedPart()
    {
        var title = "Kb category " + Tag();
        var cut = await OpenAdminAsync("/admin/category");
        // The part filter's option values are the enum's numeric values, so the enum is cast to
        // int before changing the select.
        cut.Find(".av-table-header select").Change(((int)CategoryPartTypeEnum.KnowledgeBase).ToString());
        cut.Find("button[title=New]").Click();
        cut.WaitForAssertion(() => cut.Find("#Title"));
        cut.Find("#Title").Input(title);
        cut.Find("form").Submit();

        cut.WaitForAssertion(() => Assert.Contains(cut.FindAll("tbody tr"), row => row.TextContent.Contains(title)));
        // No language was picked in the form, so the saved category is expected to get English as
        // its language.
        var saved = (await Service<CategoryService>().GetRootCategoriesAsync(CategoryPartTypeEnum.KnowledgeBase)).Single(x => x.Title == title);
        Assert.Equal("English", saved.Language.Name);
    }

    [Fact]
    public async Task CategoryPage_EditKeepsTheCategorysLanguage()
    {
        var tag = Tag();
        await SignInAsync("admin", "Admin@123");
        // A separate language is created so the test can tell whether saving the edit keeps it or
        // falls back to the default.
        var language = await Service<LanguageService>().InsertAsync(new LanguageViewModel { Name = "French " + tag, NativeName = "Français " + tag, ISO6391Code = "fr" });
        var category = await Service<CategoryService>().InsertAsync(new CategoryViewModel { PartType = CategoryPartTypeEnum.KnowledgeBase, Title = "French category " + tag, LanguageId = language.Id, IsActive = true });
        var cut = await OpenAdminAsync("/admin/category");
        cut.Find(".av-table-header select").Change(((int)CategoryPartTypeEnum.KnowledgeBase).ToString());
        cut.WaitForAssertion(() => Assert.Contains(cut.FindAll("tbody tr"), row => row.TextContent.Contains(category.Title)));
        // Awaits the whole switch to Edit, which loads the form's lists one after another.
        await cut.InvokeAsync(() => cut.FindAll("tbody tr").First(row => row.TextContent.Contains(category.Title)).QuerySelector("button[title=Edit]")!.ClickAsync(new MouseEventArgs()));
        // The Language select must preselect the category's own language, matched by its native
        // name, before the title is changed.
        cut.WaitForAssertion(() => Assert.Equal(language.NativeName, cut.Find("#Language option[selected]").TextContent));
        cut.Find("#Title").Input("Renamed " + tag);
        cut.Find("form").Submit();

        cut.WaitForAssertion(() => Assert.Contains(cut.FindAll("tbody tr"), row => row.TextContent.Contains("Renamed " + tag)));
        // Reads the category back from the service, because the list does not show the language.
        Assert.Equal(language.Id, (await Service<CategoryService>().GetByIdAsync(category.Id)).LanguageId);
    }

    [Fact]
    public async Task CategorySmPage_ListsTheRootCategoriesOfThePart()
    {
        var parent = await AddCategoryAsync(CategoryPartTypeEnum.Faq, "Faq root " + Tag());
        // `ParentID` makes this a child. No new sign-in is needed, since `AddCategoryAsync` just
        // signed in.
        await Service<CategoryService>().InsertAsync(new CategoryViewModel { PartType = CategoryPartTypeEnum.Faq, ParentID = parent.Id, Title = "Faq child " + Tag() });
        var cut = await OpenAdminAsync("/admin/category-sm");
        cut.Find(".av-table-header select").Change(((int)CategoryPartTypeEnum.Faq).ToString());

        cut.WaitForAssertion(() => Assert.Contains(parent.Title, cut.Markup));
        // The check uses the untagged "Faq child" prefix, so any FAQ child category in the
        // accumulated data must be absent, not just this one.
        Assert.DoesNotContain("Faq child", cut.Markup);
    }

    [Fact]
    public async Task CategoryPage_PickingAnotherPartOnALaterPage_ListsThatPartFromItsFirstPage()
    {
        var tag = Tag();
        // Twelve News categories are meant to spill onto a second page, which the wait for a pager
        // item "2" confirms.
        for (var i = 1; i <= 12; i++)
            await AddCategoryAsync(CategoryPartTypeEnum.News, $"News {i} {tag}");
        var program = await AddCategoryAsync(CategoryPartTypeEnum.Program, "Program " + tag);
        var cut = await OpenAdminAsync("/admin/category");
        cut.Find(".av-table-header select").Change(((int)CategoryPartTypeEnum.News).ToString());
        cut.WaitForAssertion(() => Assert.Contains(cut.FindAll("ul.pagination li"), li => li.TextContent.Trim() == "2"));
        cut.FindAll("ul.pagination li").First(li => li.TextContent.Trim() == "2").Click();
        cut.WaitForAssertion(() => Assert.Contains($"News 12 {tag}", cut.Find("tbody").TextContent));
        // The part is switched while page 2 is showing. Program has one category here, so a list
        // that kept page 2 would show nothing, and the test would time out waiting for it.
        cut.Find(".av-table-header select").Change(((int)CategoryPartTypeEnum.Program).ToString());

        cut.WaitForAssertion(() => Assert.Contains(cut.FindAll("tbody tr"), row => row.TextContent.Contains(program.Title)));
    }

    [Fact]
    public async Task AboutUsAdminPage_AddsAnItemInTheChosenCategory()
    {
        var category = await AddCategoryAsync(CategoryPartTypeEnum.AboutUs, "About category " + Tag());
        var title = "About item " + Tag();
        var cut = await OpenAdminAsync("/admin/aboutus");
        cut.Find("button[title=New]").Click();
        // The form loads its category list after New is clicked. Changing the select before the
        // option exists would pick a value the form does not know.
        cut.WaitForAssertion(() => Assert.NotNull(cut.Find("select#Category").QuerySelector($"option[value='{category.Id}']")));
        cut.Find("select#Category").Change(category.Id.ToString());
        cut.Find("#Title").Input(title);
        cut.Find("form").Submit();

        cut.WaitForAssertion(() => Assert.Contains(cut.FindAll("tbody tr"), row => row.TextContent.Contains(title)));
    }

    [Fact]
    public async Task TermsAdminPage_ShowsAnItemsDetails()
    {
        var item = await AddContentAsync(ContentPartTypeEnum.Terms, "Terms item " + Tag());
        var cut = await OpenAdminAsync("/admin/terms");
        ClickInRow(cut, item.Title, "View");

        cut.WaitForAssertion(() => Assert.Contains("Body of " + item.Title, cut.Markup));
    }

    [Fact]
    public async Task PrivacyAdminPage_EditsAnItem()
    {
        var item = await AddContentAsync(ContentPartTypeEnum.Privacy, "Privacy item " + Tag());
        // Blazor route matching ignores case, so the capital letter still reaches the privacy
        // admin page.
        var cut = await OpenAdminAsync("/admin/Privacy");
        ClickInRow(cut, item.Title, "Edit");
        cut.WaitForAssertion(() => cut.Find("#Title"));
        cut.Find("#Title").Input(item.Title + " edited");
        cut.Find("form").Submit();

        cut.WaitForAssertion(() => Assert.Contains(cut.FindAll("tbody tr"), row => row.TextContent.Contains(item.Title + " edited")));
    }

    [Fact]
    public async Task FaqAdminPage_DeletesAQuestion()
    {
        var category = await AddCategoryAsync(CategoryPartTypeEnum.Faq, "Faq category " + Tag());
        var faq = await AddFaqAsync("Question " + Tag(), category.Id);
        var cut = await OpenAdminAsync("/admin/faq");
        ClickInRow(cut, faq.Title, "Delete");
        // Delete first asks for confirmation, and the item disappears only after Confirm is
        // clicked.
        cut.WaitForAssertion(() => cut.Find("button[title=Confirm]"));
        cut.Find("button[title=Confirm]").Click();

        cut.WaitForAssertion(() => Assert.DoesNotContain(faq.Title, cut.Markup));
    }

    [Fact]
    public async Task KnowledgeBaseAdminPage_ListsOnlyItsOwnPart()
    {
        var article = await AddContentAsync(ContentPartTypeEnum.KnowledgeBase, "Article " + Tag());
        var term = await AddContentAsync(ContentPartTypeEnum.Terms, "Not an article " + Tag());
        var cut = await OpenAdminAsync("/admin/knowledge-base");

        cut.WaitForAssertion(() => Assert.Contains(article.Title, cut.Markup));
        // A Terms item seeded in the same test must not leak into the knowledge base list.
        Assert.DoesNotContain(term.Title, cut.Markup);
    }

    [Fact]
    public async Task LanguagePage_AddsALanguage()
    {
        var name = "Language " + Tag();
        var cut = await OpenAdminAsync("/admin/language");
        // The English language is opened with View before New. This checks that its details,
        // including the "en-US" code, show in the pane beside the command box, and that New still
        // opens a blank form afterwards.
        ClickInRow(cut, "English", "View");
        cut.WaitForAssertion(() => Assert.Contains("en-US", cut.Find(".box-command").ParentElement!.TextContent));
        cut.Find("button[title=New]").Click();
        cut.WaitForAssertion(() => cut.Find("#Name"));
        cut.Find("#Name").Input(name);
        cut.Find("#NativeName").Input("Native " + name);
        cut.Find("#ISO6391Code").Input("xx");
        cut.Find("form").Submit();

        cut.WaitForAssertion(() => Assert.Contains(cut.FindAll("tbody tr"), row => row.TextContent.Contains(name)));
    }

    [Fact]
    public async Task PortalLinkPage_AddsALinkOfThePickedPart()
    {
        var title = "Link " + Tag();
        var cut = await OpenAdminAsync("/admin/portal-link");
        cut.Find("button[title=New]").Click();
        cut.WaitForAssertion(() => cut.Find("#Title"));
        cut.Find("#Title").Input(title);
        cut.Find("#Url").Input("https://link.example");
        // The part's options are numbered by the enum's byte value, hence the cast to byte.
        cut.Find("form select").Change(((byte)PortalLinkPartType.University).ToString());
        cut.Find("form").Submit();

        cut.WaitForAssertion(() => Assert.Contains(cut.FindAll("tbody tr"), row => row.TextContent.Contains(title)));
    }

    [Fact]
    public async Task PortalLinkPage_WithoutAPart_RefusesToSave()
    {
        var cut = await OpenAdminAsync("/admin/portal-link");
        cut.Find("button[title=New]").Click();
        cut.WaitForAssertion(() => cut.Find("#Title"));
        cut.Find("#Title").Input("No part " + Tag());
        cut.Find("#Url").Input("https://link.example");
        // No part is chosen, so validation must stop the save and show the general message.
        cut.Find("form").Submit();

        cut.WaitForAssertion(() => Assert.Contains("Please fill in the marked fields correctly.", cut.Markup));
        Assert.Empty(cut.FindAll("tbody tr"));
    }

    [Fact]
    public async Task PortalLinkPage_LogoPickedThenCancelled_IsNotSavedWithTheNextLink()
    {
        // Registered first, ahead of any sign-in or render. With Microsoft's container, the last
        // registration of a service type is the one that is resolved.
        Services.AddScoped<IFileReaderService>(_ => new FakeFileReader { File = ("logo.png", Convert.FromBase64String(Png)) });
        var title = "Without logo " + Tag();
        var cut = await OpenAdminAsync("/admin/portal-link");
        cut.Find("button[title=New]").Click();
        cut.WaitForAssertion(() => cut.Find("input[type=file]"));
        // The event args are empty because the input's handler pulls the file from the reader
        // service, not from the event.
        await cut.Find("input[type=file]").ChangeAsync(new ChangeEventArgs());
        // Cancelling the form after picking a logo is the case under test: the picked file must
        // not survive into the next New form.
        cut.Find("form button[title=Cancel]").Click();
        cut.WaitForAssertion(() => Assert.Empty(cut.FindAll("#Title")));
        cut.Find("button[title=New]").Click();
        cut.WaitForAssertion(() => cut.Find("#Title"));
        cut.Find("#Title").Input(title);
        cut.Find("#Url").Input("https://link.example");
        cut.Find("form select").Change(((byte)PortalLinkPartType.University).ToString());
        cut.Find("form").Submit();

        cut.WaitForAssertion(() => Assert.Contains(cut.FindAll("tbody tr"), row => row.TextContent.Contains(title)));
        // The link is read back from the service because the list row does not show the logo. A
        // null `LogoAttachment` means nothing from the cancelled pick was sent.
        Assert.Null((await Service<PortalLinkService>().GetAsync()).Single(x => x.Title == title).LogoAttachment);
    }

    [Fact]
    public async Task PortalLandingPage_ShowsABannersDetails()
    {
        await SignInAsync("admin", "Admin@123");
        var landing = await Service<PortalLandingService>().InsertAsync(new PortalLandingViewModel { Title = "Banner " + Tag(), Description = "Described", PortallandingType = PortalLandingPartTypeEnum.Banner, PhotoAttachment = NewPhoto() });
        var cut = await OpenAdminAsync("/admin/portal-landing");
        ClickInRow(cut, landing.Title, "View");

        cut.WaitForAssertion(() => Assert.Contains("Described", cut.Markup));
        // The view renders the photo from its base64 data, so the stored string itself appears in
        // the markup.
        Assert.Contains(landing.PhotoAttachment.Data, cut.Markup);
    }

    [Fact]
    public async Task SlideShowPage_WithTheEndBeforeTheStart_RefusesToSave()
    {
        // A file is provided so the form has its picture, leaving the date order as the only
        // reason to refuse.
        Services.AddScoped<IFileReaderService>(_ => new FakeFileReader { File = ("slide.png", Convert.FromBase64String(Png)) });
        var cut = await OpenAdminAsync("/admin/slide-show");
        cut.Find("button[title=New]").Click();
        cut.WaitForAssertion(() => cut.Find("#Title"));
        cut.Find("#Title").Input("Wrong dates " + Tag());
        // The first date field is given a later date than the second. Both use the yyyy/mm/dd
        // placeholder format.
        cut.FindAll("input[placeholder='yyyy/mm/dd']")[0].Change("1405/02/01");
        cut.FindAll("input[placeholder='yyyy/mm/dd']")[1].Change("1405/01/01");
        await cut.Find("input[type=file]").ChangeAsync(new ChangeEventArgs());
        cut.Find("form").Submit();

        cut.WaitForAssertion(() => Assert.Contains("The start date must come before the end date.", cut.Markup));
    }

    #endregion

    #region Public pages

    [Fact]
    public async Task AboutUsPage_ShowsTheActiveItemsOnly()
    {
        var shown = await AddContentAsync(ContentPartTypeEnum.AboutUs, "Shown " + Tag());
        var hidden = await AddContentAsync(ContentPartTypeEnum.AboutUs, "Hidden " + Tag(), shown.CategoryId, isActive: false);
        // Seeding left the admin signed in. Logging out makes the page render as an anonymous
        // visitor would see it, where inactive items must be hidden.
        await Service<ILoginService>().Logout();
        var cut = Open("/aboutus");

        cut.WaitForAssertion(() => Assert.Contains("Body of " + shown.Title, cut.Markup));
        Assert.DoesNotContain(hidden.Title, cut.Markup);
    }

    [Fact]
    public async Task TermsPage_ShowsTheTerms()
    {
        var item = await AddContentAsync(ContentPartTypeEnum.Terms, "Term " + Tag());
        // No logout here, so the page renders with the seeding admin's session still held.
        var cut = Open("/terms");

        cut.WaitForAssertion(() => Assert.Contains("Body of " + item.Title, cut.Markup));
    }

    [Fact]
    public async Task FaqPage_GroupsByCategory_AndSearches()
    {
        var category = await AddCategoryAsync(CategoryPartTypeEnum.Faq, "Faq group " + Tag());
        var wanted = await AddFaqAsync("Wanted " + Tag(), category.Id);
        var other = await AddFaqAsync("Other " + Tag(), category.Id);
        var cut = Open("/faq");
        cut.WaitForAssertion(() => Assert.Contains(other.Title, cut.Markup));
        Assert.Contains(category.Title, cut.Markup);

        // `Input` fires the search box's input event, so the list filters while typing, without a
        // button.
        cut.Find(".box input").Input(wanted.Title);
        cut.WaitForAssertion(() => Assert.DoesNotContain(other.Title, cut.Markup));
        Assert.Contains(wanted.Title, cut.Markup);
    }

    [Fact]
    public async Task KnowledgeBasePage_ShowsCategoriesWithArticles_AndFilters()
    {
        var article = await AddContentAsync(ContentPartTypeEnum.KnowledgeBase, "Findable " + Tag());
        var cut = Open("/knowledge-base");
        cut.WaitForAssertion(() => Assert.Contains(article.Title, cut.Markup));
        Assert.Contains("Category " + article.Title, cut.Markup);
        // The filter lists the knowledge base's own categories.
        cut.WaitForAssertion(() => cut.Find($"option[value='{article.CategoryId}']"));

        // The knowledge base search takes its text on change and applies it only when Filter is
        // clicked.
        cut.Find("input.form-control").Change("no such words");
        cut.Find("button[title=Filter]").Click();
        cut.WaitForAssertion(() => Assert.Contains("Nothing matches the search.", cut.Markup));
    }

    [Fact]
    public async Task KnowledgeBaseCategoryPage_ListsTheCategorysArticles()
    {
        var article = await AddContentAsync(ContentPartTypeEnum.KnowledgeBase, "In category " + Tag());
        var category = await Service<CategoryService>().GetByIdAsync(article.CategoryId);
        // The route takes the category's `IndexId`. The final slug is arbitrary text, and the page
        // is expected to list the articles whatever it says.
        var cut = Open($"/knowledge-base/category/{category.IndexId}/any-title");

        // Articles are listed as links to their detail route keyed by `IndexId`.
        cut.WaitForAssertion(() => Assert.Contains($"/knowledge-base/detail/{article.IndexId}/", cut.Markup));
    }

    [Fact]
    public async Task KnowledgeBaseDetailPage_ShowsTheArticle_AndCountsTheView()
    {
        var article = await AddContentAsync(ContentPartTypeEnum.KnowledgeBase, "Detailed " + Tag());
        var cut = Open($"/knowledge-base/detail/{article.IndexId}/detailed");

        cut.WaitForAssertion(() => Assert.Contains("Body of " + article.Title, cut.Markup));
        // A new article starts with no views, so one render of its detail page should leave
        // `ViewCount` at exactly 1. The count is read after the body has appeared.
        Assert.Equal(1, (await Service<ContentService>().GetByIdAsync(article.Id)).ViewCount);
    }

    [Fact]
    public async Task KnowledgeBaseByIdPage_ShowsTheArticle()
    {
        var article = await AddContentAsync(ContentPartTypeEnum.KnowledgeBase, "By id " + Tag());
        // This route is keyed by the content's Guid `Id`, not by its `IndexId`.
        var cut = Open($"/knowledge-base/{article.Id}/by-id");

        cut.WaitForAssertion(() => Assert.Contains("Body of " + article.Title, cut.Markup));
    }

    [Fact]
    public void ContactUsPage_ShowsTheCompanyAddress()
    {
        // No records are seeded; the expected text is whatever the page renders from its own
        // settings.
        var cut = Open("/contactus");

        cut.WaitForAssertion(() => Assert.Contains("12 Sample Street", cut.Markup));
    }

    [Fact]
    public async Task Frame_ShowsTheActiveBanner_AndThePortalLinks()
    {
        await SignInAsync("admin", "Admin@123");
        var banner = await Service<PortalLandingService>().InsertAsync(new PortalLandingViewModel { Title = "Frame banner " + Tag(), IsActive = true });
        var link = await Service<PortalLinkService>().InsertAsync(new PortalLinkViewModel { Title = "Frame link " + Tag(), Url = "https://frame.example", PartType = PortalLinkPartType.Organization, IsActive = true, LogoAttachment = NewPhoto() });
        var cut = Open("/");

        cut.WaitForAssertion(() => Assert.Contains(link.Title, cut.Markup));
        Assert.Contains(link.LogoAttachment.Data, cut.Markup);
        // Earlier tests may have left other active banners, so the check uses the first active
        // banner the service returns. The new banner is only checked to have been inserted.
        Assert.Contains((await Service<PortalLandingService>().GetActiveAsync())[0].Title, cut.Markup);
        Assert.NotNull(banner);
    }

    [Fact]
    public async Task HomePage_ShowsTheHomeSlides()
    {
        await SignInAsync("admin", "Admin@123");
        var slide = await Service<SlideShowService>().InsertAsync(new SlideShowViewModel { Title = "Home slide", SlideTitle = "Home slide " + Tag(), PartType = SlideShowPartTypeEnum.HomePage, PhotoAttachment = NewPhoto(), IsActive = true });
        // A Member Panel slide, which must stay off the home page even though it is active.
        var other = await Service<SlideShowService>().InsertAsync(new SlideShowViewModel { Title = "Member slide", SlideTitle = "Member slide " + Tag(), PartType = SlideShowPartTypeEnum.MemberPanel, PhotoAttachment = NewPhoto(), IsActive = true });
        var cut = Open("/");

        cut.WaitForAssertion(() => Assert.Contains(slide.SlideTitle, cut.Markup));
        Assert.Contains(slide.PhotoAttachment.Data, cut.Markup);
        Assert.DoesNotContain(other.SlideTitle, cut.Markup);
    }

    #endregion

    #region Rules the pages rest on

    [Fact]
    public async Task AttachmentInput_RefusesATooLargeFile_AndTakesAnAllowedOne()
    {
        // One reader instance is registered, so setting its `File` later changes what the next
        // pick reads.
        var reader = new FakeFileReader();
        Services.AddScoped<IFileReaderService>(_ => reader);
        AttachmentData changed = null;
        // The component is rendered alone, with `MaxFileSize` set to 1, so a file of 2048 zero
        // bytes is over the limit while the small PNG's bytes are under it.
        var cut = Render<InputItemAttachment>(p => p
            .Add(x => x.AttachmentSettings, new SingleFileAttachmentSettings { AcceptFormat = ".png", MaxFileSize = 1 })
            .Add(x => x.AttachmentItemChanged, (AttachmentData e) => changed = e));

        reader.File = ("big.png", new byte[2048]);
        await cut.Find("input[type=file]").ChangeAsync(new ChangeEventArgs());
        Assert.Contains("has-error", cut.Markup);
        // A refused file marks the input with has-error and never raises `AttachmentItemChanged`.
        Assert.Null(changed);

        reader.File = ("small.png", Convert.FromBase64String(Png));
        await cut.Find("input[type=file]").ChangeAsync(new ChangeEventArgs());
        Assert.Equal(AttachmentStatusEnum.New, changed.Status);
        // The input base64-encodes the bytes it read, so decoding and re-encoding `Png` gives back
        // the same string.
        Assert.Equal(Png, changed.Data);
        Assert.Equal("png", changed.Extension);
    }

    /// <summary>
    /// The one file the user picked.
    /// </summary>
    private sealed class FakeFileReader : IFileReaderService, IFileReaderRef, IFileReference, IFileInfo
    {
        /// <summary>
        /// `Size` and `OpenReadAsync` both read `Bytes`, so it must be set before a pick; a null
        /// array throws.
        /// </summary>
        public (string Name, byte[] Bytes) File { get; set; }

        public string Name => File.Name;
        public long Size => File.Bytes.Length;
        public string Type => "image/png";
        public long LastModified => 0;

        public IFileReaderRef CreateReference(ElementReference element) => this;
        public Task<IEnumerable<IFileReference>> EnumerateFilesAsync() => Task.FromResult<IEnumerable<IFileReference>>(new[] { this });
        public Task<IFileInfo> ReadFileInfoAsync() => Task.FromResult<IFileInfo>(this);
        public Task<Stream> OpenReadAsync() => Task.FromResult<Stream>(new MemoryStream(File.Bytes));
    }

    #endregion
}
