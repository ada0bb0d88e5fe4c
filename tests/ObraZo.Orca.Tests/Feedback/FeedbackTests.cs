/*
 * Drives the portal's feedback pages and widgets end to end against the in-memory API that the
 * fixture hosts. Tests put data in through the client services or straight into the host's
 * OrcaStore. They sign in as the seeded admin or member account, and render either the whole App
 * at a URL or a single widget. They act on the markup, then check both the markup and what the
 * services read back. Everything stored lives as long as the fixture, so items from one test can
 * show up in another. Tests therefore use fresh Guids, tags or distinct titles to find their own
 * items.
 */
using System.Text.Json.Nodes;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using ObraZo.Orca.Client;
using ObraZo.Orca.Client.Component.Core.Button;
using ObraZo.Orca.Client.Component.General.FreeComment;
using ObraZo.Orca.Client.Component.General.FreeLike;
using ObraZo.Orca.Client.Component.General.FreeRating;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Services.Common;
using ObraZo.Orca.Client.Services.General;
using ObraZo.Orca.Client.Services.Security;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.Helpers.Enum.General;
using ObraZo.Orca.Tests.Infrastructure;
using ObraZo.Orca.UI.Components.Captcha;
using ObraZo.Orca.ViewModels.General.Bookmark;
using ObraZo.Orca.ViewModels.General.FreeComment;
using ObraZo.Orca.ViewModels.General.FreeRating;
using ObraZo.Orca.ViewModels.General.GuestMessage;
using ObraZo.Orca.ViewModels.Security.BlockIP;
using OrcaApi.Store;
using Xunit;

namespace ObraZo.Orca.Tests.Feedback;

public class FeedbackTests : ClientTestBase
{
    /// <summary>
    /// Kept to reach the host's services for seeding; the base class is given the same fixture.
    /// </summary>
    private readonly OrcaApiFixture api;

    public FeedbackTests(OrcaApiFixture api) : base(api) => this.api = api;

    /// <summary>
    /// Navigates before rendering, so the App's router shows the page for url on its first render.
    /// </summary>
    private IRenderedComponent<App> Open(string url)
    {
        Services.GetRequiredService<NavigationManager>().NavigateTo(url);
        return Render<App>();
    }

    private T Service<T>() => Services.GetRequiredService<T>();

    /// <summary>Something the admin pages elsewhere would have stored (a category, a content).</summary>
    private string Seed(string resource, JsonObject item)
        => OrcaStore.IdOf(api.Api.Services.GetRequiredService<OrcaStore>().Add(resource, item));

    /// <summary>
    /// Posts a comment through the client service under the KnowlegeBaseTable part. sourceId lets a
    /// test keep its comments apart from those of other tests. The returned model carries the id
    /// that the later confirm and lookup calls use.
    /// </summary>
    private async Task<FreeCommentViewModel> CommentAsync(Guid sourceId, string text)
        => await Service<FreeCommentService>().InsertAsync(new FreeCommentViewModel
        {
            SourceID = sourceId, PartType = FreeCommentPartTypeEnum.KnowlegeBaseTable, Comment = text, PersonalName = "Sara",
        });

    /// <summary>
    /// Seeds a new category on each call and sends the message in it. "Support" is the title that
    /// the guest message page later shows beside the message.
    /// </summary>
    private async Task<bool> SendGuestMessageAsync(string subject)
        => await Service<GuestMessageService>().InsertAsync(new GuestMessageViewModel
        {
            CategoryId = Guid.Parse(Seed("categories", new JsonObject { ["title"] = "Support", ["partType"] = (int)CategoryPartTypeEnum.News })),
            MessageSubject = subject, MessageBody = "Where is the office?", PersonalName = "Reza",
        });

    /// <summary>
    /// Input raises the element's input event, which a bound field takes as typing.
    /// </summary>
    private static void Type(IRenderedComponent<App> cut, string selector, string value) => cut.Find(selector).Input(value);

    /// <summary>Clicks the button with that caption once it has rendered.</summary>
    private static void Press(IRenderedComponent<App> cut, string text)
    {
        // Looked up inside WaitForAssertion: First throws until a matching button has rendered,
        // which makes the wait retry.
        AngleSharp.Dom.IElement button = null;
        cut.WaitForAssertion(() => button = cut.FindAll("button").First(b => b.TextContent.Contains(text)));
        button.Click();
    }

    /// <summary>
    /// Sends each request on the real handler and blocks until the whole response, body included,
    /// has arrived. The task handed back is therefore already finished.
    /// </summary>
    private sealed class AnsweredAtOnce : DelegatingHandler
    {
        /// <summary>
        /// Wraps a plain HttpClientHandler, so requests still travel to the API's address.
        /// </summary>
        public AnsweredAtOnce() : base(new HttpClientHandler()) { }

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var response = base.SendAsync(request, cancellationToken).GetAwaiter().GetResult();
            // Buffering the body now lets the later read of the content complete at once as well,
            // not only the send.
            response.Content.LoadIntoBufferAsync().GetAwaiter().GetResult();
            return Task.FromResult(response);
        }
    }

    #region Jobs

    [Fact]
    public async Task FreeCommentPage_ConfirmsAndAnswersAComment()
    {
        // The page resumes its awaits with ConfigureAwait(false), which the browser's one thread
        // allows; answered at once, they resume on the renderer's thread here too.
        Services.AddScoped(_ => new HttpClient(new AnsweredAtOnce()) { BaseAddress = new Uri(api.BaseUrl) });
        var comment = await CommentAsync(Guid.NewGuid(), "Very useful article");
        await SignInAsync("admin", "Admin@123");
        var cut = Open("/admin/free-comment");
        cut.WaitForAssertion(() => Assert.Contains("Very useful article", cut.Markup));

        // The first button in the comment's row leads to the Accept choice pressed next.
        cut.FindAll("tr").First(r => r.TextContent.Contains("Very useful article")).QuerySelectorAll("button")[0].Click();
        Press(cut, "Accept");
        cut.WaitForAssertion(() => Assert.Contains("The comment's status was saved.", cut.Markup));
        // Read back through the service, so the check covers the status the API stored and not
        // only the message.
        Assert.Equal(FreeCommentConfirmStatus.Confirm, (await Service<FreeCommentService>().GetByIdAsync(comment.Id)).ConfirmStatus);

        // Waits for the table to list the comment again after the save, so the row clicked next is
        // the rendered one.
        cut.WaitForAssertion(() => Assert.Contains("Very useful article", cut.Find("table").TextContent));
        cut.FindAll("tr").First(r => r.TextContent.Contains("Very useful article")).QuerySelectorAll("button")[0].Click();
        // Reject showing again means the comment's choices are open; Reply then brings up the
        // textarea for the answer.
        cut.WaitForAssertion(() => Assert.Contains("Reject", cut.Markup));
        Press(cut, "Reply");
        cut.WaitForAssertion(() => cut.Find("textarea"));
        cut.Find("textarea").Input("Thank you!");
        Press(cut, "Update");
        cut.WaitForAssertion(() => Assert.Contains("Thank you!", cut.Markup));
        // Single requires exactly one reply, stored under this comment with the typed text.
        Assert.Equal("Thank you!", (await Service<FreeCommentService>().GetByIdAsync(comment.Id)).Replies.Single().Comment);
    }

    [Fact]
    public async Task GuestMessagePage_ListsAMessageAndShowsIt()
    {
        Assert.True(await SendGuestMessageAsync("Office hours"));
        await SignInAsync("admin", "Admin@123");
        var cut = Open("/admin/guest-message");
        cut.WaitForAssertion(() => Assert.Contains("Office hours", cut.Markup));

        // Opening the message must show its body, its category's title and a link to its reply
        // page.
        cut.FindAll("tr").First(r => r.TextContent.Contains("Office hours")).QuerySelectorAll("button")[0].Click();
        cut.WaitForAssertion(() => Assert.Contains("Where is the office?", cut.Markup));
        Assert.Contains("Support", cut.Markup);
        Assert.Contains("/admin/guest-message/reply/", cut.Markup);
    }

    [Fact]
    public async Task GuestMessageReplyPage_SavesTheResponse()
    {
        await SendGuestMessageAsync("Parking");
        await SignInAsync("admin", "Admin@123");
        // Read as admin to learn the id that the reply page's route needs.
        var message = (await Service<GuestMessageService>().GetAsync()).First(m => m.MessageSubject == "Parking");
        var cut = Open($"/admin/guest-message/reply/{message.Id}");
        cut.WaitForAssertion(() => Assert.Contains("Parking", cut.Markup));

        // Both fields carry the id Title, so the element name in each selector tells them apart.
        // The changes and the submit run on the renderer's dispatcher.
        await cut.InvokeAsync(() =>
        {
            cut.Find("input#Title").Change("About parking");
            cut.Find("textarea#Title").Change("There is a car park behind the building.");
            cut.Find("form").Submit();
        });
        // The page going back to the list marks the end of the save; only then is the stored
        // response read back.
        cut.WaitForAssertion(() => Assert.EndsWith("/admin/guest-message", Service<NavigationManager>().Uri));
        var saved = await Service<GuestMessageService>().GetByIdAsync(message.Id);
        Assert.Equal("There is a car park behind the building.", saved.ResponseMessageBody);
        // A response date must have been set along with the body.
        Assert.NotNull(saved.ResponseDatePersian);
    }

    [Fact]
    public async Task ContactPage_SendsAGuestMessageThatReachesTheAdmin()
    {
        // Seeded with the GuestMessage part and active. Its id is the value chosen in the contact
        // page's subject select.
        var category = Seed("categories", new JsonObject { ["title"] = "Admissions", ["partType"] = (int)CategoryPartTypeEnum.GuestMessage, ["isActive"] = true });
        var cut = Open("/contactus");
        // Choosing inside the wait retries until the categories have loaded into the select.
        cut.WaitForAssertion(() => cut.Find("select#Subject").Change(category));
        Type(cut, "#MessageSubject", "Summer internship");
        Type(cut, "#MessageBody", "Is there one for students?");
        Type(cut, "#PersonalName", "Sima");
        // Raises the captcha component's ResponseChanged with a token, as solving it would, before
        // the form is submitted.
        await cut.InvokeAsync(() => cut.FindComponent<AvGoogleReCaptchaV2>().Instance.ResponseChanged.InvokeAsync("token"));
        cut.WaitForAssertion(() => cut.Find("form").Submit());

        // The loop below tries up to 50 times, 100 ms apart, which gives the message about five
        // seconds to arrive.
        await SignInAsync("admin", "Admin@123");
        // The page sends without waiting, so the message is looked for until it has arrived.
        for (var i = 0; i < 50 && !(await Service<GuestMessageService>().GetAsync()).Any(m => m.MessageSubject == "Summer internship"); i++)
            await Task.Delay(100);
        // Opened only once the service sees the message, so the page's first load can list it.
        var admin = Open("/admin/guest-message");
        admin.WaitForAssertion(() => Assert.Contains("Summer internship", admin.Markup));
    }

    [Fact]
    public async Task HealthCheckPage_ShowsTheNewsCategoriesAreReadable()
    {
        // A News category is stored first, so the health check has something to read.
        Seed("categories", new JsonObject { ["title"] = "Company news", ["partType"] = (int)CategoryPartTypeEnum.News });
        await SignInAsync("admin", "Admin@123");
        var cut = Open("/admin/general/HealthCheck");
        cut.WaitForAssertion(() => Assert.Contains("Readable", cut.Markup));
    }

    [Fact]
    public async Task EmailLayoutPage_AddsALayout()
    {
        await SignInAsync("admin", "Admin@123");
        var cut = Open("/admin/emaillayout");
        Press(cut, "New");
        // Typing inside the wait holds off until the form that New opened has rendered.
        cut.WaitForAssertion(() => Type(cut, "#title", "Plain frame"));
        // The second textarea on the form gets the layout's body.
        cut.FindAll("textarea")[1].Input("{Body}");
        cut.Find("form").Submit();
        cut.WaitForAssertion(() => Assert.Contains("Plain frame", cut.Find("table").TextContent));
    }

    [Fact]
    public async Task EmailTemplatePage_AddsATemplateInItsLayout()
    {
        await SignInAsync("admin", "Admin@123");
        // Created through the service, so the template form's select with the id OwnerRoleId can
        // choose it by its id.
        var layout = await Service<EmailLayoutService>().InsertAsync(new() { Title = "Branded frame", LayoutBody = "{Body}" });
        var cut = Open("/admin/emailtemplate");
        Press(cut, "New");
        cut.WaitForAssertion(() => cut.Find("#OwnerRoleId").Change(layout.Id.ToString()));
        Type(cut, "#TemplateName", "confirm-email");
        Type(cut, "#EmailSubject", "Confirm your e-mail");
        cut.Find("form").Submit();
        cut.WaitForAssertion(() => Assert.Contains("confirm-email", cut.Find("table").TextContent));
        // The template's row must also name the layout it was put in.
        cut.WaitForAssertion(() => Assert.Contains("Branded frame", cut.Markup));
    }

    [Fact]
    public async Task SMSTemplatePage_AddsATemplate()
    {
        await SignInAsync("admin", "Admin@123");
        var cut = Open("/admin/smstemplate");
        Press(cut, "New");
        cut.WaitForAssertion(() => Type(cut, "#TemplateName", "mobile-code"));
        Type(cut, "#SMSBody", "Your code is {Code}");
        cut.Find("form").Submit();
        cut.WaitForAssertion(() => Assert.Contains("mobile-code", cut.Find("table").TextContent));
    }

    [Fact]
    public async Task BlockedWordPage_AddsAndEditsAWord()
    {
        await SignInAsync("admin", "Admin@123");
        var cut = Open("/admin/blocked-word");
        Press(cut, "New");
        cut.WaitForAssertion(() => Type(cut, "#Word", "spamword"));
        cut.Find("form").Submit();
        cut.WaitForAssertion(() => Assert.Contains("spamword", cut.Find("table").TextContent));

        // The second button in the word's row opens it for editing.
        cut.FindAll("tr").First(r => r.TextContent.Contains("spamword")).QuerySelectorAll("button")[1].Click();
        cut.WaitForAssertion(() => Type(cut, "#AlternativeWord", "s***"));
        cut.Find("form").Submit();
        cut.WaitForAssertion(() => Assert.Contains("s***", cut.Find("table").TextContent));
        // Shows that the saved word takes effect. A comment posted afterwards comes back with
        // "Spamword" replaced by the alternative, although the case differs from "spamword".
        Assert.Equal("No s*** here", (await CommentAsync(Guid.NewGuid(), "No Spamword here")).Comment);
    }

    [Fact]
    public async Task BlockedIPPage_AddsARangeInForce()
    {
        await SignInAsync("admin", "Admin@123");
        var cut = Open("/admin/blocked-ip");
        Press(cut, "New");
        cut.WaitForAssertion(() => Type(cut, "#StartIPAddress", "10.0.0.1"));
        Type(cut, "#EndIPAddress", "10.0.0.255");
        cut.Find("form").Submit();
        cut.WaitForAssertion(() => Assert.Contains("10.0.0.255", cut.Find("table").TextContent));
        // A check mark or success class in the table shows the range as in force.
        Assert.NotEmpty(cut.Find("table").QuerySelectorAll(".bi-check, .text-success"));
    }

    [Fact]
    public async Task AdminNotificationsPage_ListsTheGuestMessageThatArrived()
    {
        await SendGuestMessageAsync("Opening times");
        await SignInAsync("admin", "Admin@123");
        var cut = Open("/admin/notifications");
        cut.WaitForAssertion(() => Assert.Contains("A guest message arrived", cut.Markup));
        // Awaiting ClickAsync on the renderer lets the click's handler finish before the item's
        // text and its viewed flag are checked.
        await cut.InvokeAsync(() => cut.Find("li.list-group-item").ClickAsync(new()));
        cut.WaitForAssertion(() => Assert.Contains("Reza: Opening times", cut.Find("li.list-group-item").TextContent));
        // Page 1 of size 1 is the first item of the admin's list. The API's getbyuserId route
        // lists the signed-in user's notifications newest first, so this is the latest one.
        Assert.True((await Service<UserNotificationService>().GetByUserIdAsync(new Pagination { PageNo = 1, PageSize = 1 })).Data.Single().IsViewed);
    }

    [Fact]
    public async Task MemberNotificationsPage_ListsTheConfirmationOfTheMembersComment()
    {
        // The comment is posted while the member is signed in. Its confirmation by the admin is
        // then what the member's page lists.
        await SignInAsync("member", "Member@123");
        var comment = await CommentAsync(Guid.NewGuid(), "Member's comment");
        await SignInAsync("admin", "Admin@123");
        await Service<FreeCommentService>().ConfirmCommentAsync(new Confirmation { Id = comment.Id, IsConfirmed = true });

        await SignInAsync("member", "Member@123");
        var cut = Open("/member/notifications");
        cut.WaitForAssertion(() => Assert.Contains("Your comment was confirmed", cut.Markup));
        await cut.InvokeAsync(() => cut.Find("li.list-group-item").ClickAsync(new()));
        Assert.True((await Service<UserNotificationService>().GetByUserIdAsync(new Pagination { PageNo = 1, PageSize = 1 })).Data.Single().IsViewed);
    }

    [Fact]
    public async Task MemberDashboard_NotificationsPastTheFirstPage_AreReachedThroughItsPager()
    {
        // A default page size of 1 makes each notification its own page, so the two confirmations
        // fill at least two pages.
        Service<WebAppSetting>().GeneralSettings.DefaultPageSize = 1;
        // Six hex characters of a new Guid tag this run's comments, as notifications from other
        // tests stay in the store.
        var tag = Guid.NewGuid().ToString("N")[..6];
        await SignInAsync("member", "Member@123");
        var older = await CommentAsync(Guid.NewGuid(), $"Older {tag}");
        var newer = await CommentAsync(Guid.NewGuid(), $"Newer {tag}");
        await SignInAsync("admin", "Admin@123");
        // Older is confirmed first. With the list newest first, Newer's notification sits on page
        // 1 and Older's on page 2.
        foreach (var comment in new[] { older, newer })
            await Service<FreeCommentService>().ConfirmCommentAsync(new Confirmation { Id = comment.Id, IsConfirmed = true });

        await SignInAsync("member", "Member@123");
        var cut = Open("/member");
        // Clicking inside the wait retries until the pager shows a page 2.
        cut.WaitForAssertion(() => cut.FindAll(".pagination li").Single(li => li.TextContent.Trim() == "2").Click());
        cut.WaitForAssertion(() => Assert.Equal("2", cut.Find(".pagination li.active").TextContent.Trim()));
        await cut.InvokeAsync(() => cut.Find("li.list-group-item").ClickAsync(new()));
        cut.WaitForAssertion(() => Assert.Contains($"Older {tag}", cut.Find("li.list-group-item").TextContent));
    }

    [Fact]
    public async Task MemberBookmarksPage_ListsAndDeletesBookmarks()
    {
        // The title and indexId 42 make the link the page builds,
        // /article/detail/42/Saved-article, where the title's space becomes a hyphen.
        var article = Guid.Parse(Seed("contents", new JsonObject { ["title"] = "Saved article", ["indexId"] = 42 }));
        await SignInAsync("member", "Member@123");
        await Service<BookmarkService>().InsertAsync(new BookmarkViewModel { PartType = BookmarkPartTypeEnum.Article, SourceId = article });
        var cut = Open("/member/bookmarks");
        cut.WaitForAssertion(() => Assert.Contains("Saved article", cut.Markup));
        Assert.Contains("/article/detail/42/Saved-article", cut.Markup);

        // The last button in the bookmark's row deletes it.
        cut.FindAll("tr").First(r => r.TextContent.Contains("Saved article")).QuerySelectorAll("button").Last().Click();
        cut.WaitForAssertion(() => Assert.DoesNotContain("Saved article", cut.Markup));
    }

    [Fact]
    public async Task CommentWidget_PostsACommentThatWaitsForConfirmation()
    {
        var source = Guid.NewGuid();
        // Renders the widget on its own, without the App or any sign-in first.
        var cut = Render<FreeCommentRegisterViewer1>(p => p.Add(x => x.SourceId, source).Add(x => x.PartType, FreeCommentPartTypeEnum.KnowlegeBaseTable));
        cut.WaitForAssertion(() => cut.Find("textarea").Input("Great work"));
        await cut.InvokeAsync(() => cut.FindComponent<AvGoogleReCaptchaV2>().Instance.ResponseChanged.InvokeAsync("token"));
        cut.WaitForAssertion(() => cut.FindAll("button").First(b => b.TextContent.Contains("Save")));
        cut.FindAll("button").First(b => b.TextContent.Contains("Save")).Click();

        // The message means the comment was taken but is not shown yet. As admin the test then
        // finds it among those waiting.
        cut.WaitForAssertion(() => Assert.Contains("will be shown once it is confirmed", cut.Markup));
        await SignInAsync("admin", "Admin@123");
        // A default Pagination with the waiting status and the part. The source id picks this
        // test's comment out of the others.
        var waiting = await Service<FreeCommentService>().GetPaginatedAsync(new Pagination(), FreeCommentConfirmStatus.WaitToConfrim, FreeCommentPartTypeEnum.KnowlegeBaseTable);
        Assert.Contains(waiting.Data, c => c.SourceID == source && c.Comment == "Great work");
    }

    [Fact]
    public void LikeWidget_LikesAnItem()
    {
        var cut = Render<FreeLikeForm>(p => p.Add(x => x.SourceId, Guid.NewGuid()).Add(x => x.PartType, FreeLikePartTypeEnum.PhotoGallery));
        // A new source id has no likes yet, so the count starts at 0.
        cut.WaitForAssertion(() => Assert.Equal("0", cut.Find("button").TextContent.Trim()));
        cut.Find("button").Click();
        cut.WaitForAssertion(() => Assert.Equal("1", cut.Find("button").TextContent.Trim()));
        Assert.Contains("bi-heart-fill", cut.Find("button i").ClassList);
    }

    [Fact]
    public async Task RatingWidget_RatesAndShowsCountAndAverage()
    {
        await SignInAsync("member", "Member@123");
        var cut = Render<FreeRatingForm>(p => p.Add(x => x.SourceId, Guid.NewGuid()).Add(x => x.PartType, FreeRatingPartTypeEnum.VideoGallery));
        cut.WaitForAssertion(() => Assert.Equal(5, cut.FindAll("span.pointer").Count));
        // The fourth star (index 3) gives a rate of 4. With one rating the count is 1 and the
        // average 4, and four stars are filled.
        await cut.InvokeAsync(() => cut.FindAll("span.pointer")[3].Click());
        cut.WaitForAssertion(() => Assert.Matches(@"Count\s*1\s*\|\s*Average\s*4\s*\|", cut.Find("div").TextContent));
        Assert.Equal(4, cut.FindAll("span.bi-star-fill").Count);
    }

    [Fact]
    public async Task RatingWidget_UserWhoHasNotRated_SeesTheItemsCountAndAverage()
    {
        var source = Guid.NewGuid();
        await SignInAsync("member", "Member@123");
        // The member rates 4. The admin, who has not rated, then sees the item's totals with no
        // filled stars of their own.
        await Service<FreeRatingService>().InsertAsync(new FreeRatingViewModel { SourceID = source, PartType = FreeRatingPartTypeEnum.VideoGallery, Rate = 4 });
        await SignInAsync("admin", "Admin@123");

        var cut = Render<FreeRatingForm>(p => p.Add(x => x.SourceId, source).Add(x => x.PartType, FreeRatingPartTypeEnum.VideoGallery));
        cut.WaitForAssertion(() => Assert.Matches(@"Count\s*1\s*\|\s*Average\s*4\s*\|", cut.Find("div").TextContent));
        Assert.Empty(cut.FindAll("span.bi-star-fill"));
    }

    [Fact]
    public async Task BookmarkButton_BookmarksAnItemForTheMember()
    {
        var source = Guid.NewGuid();
        await SignInAsync("member", "Member@123");
        var cut = Render<BookmarkButton>(p => p.Add(x => x.SourceId, source).Add(x => x.PartType, BookmarkPartTypeEnum.Article));
        cut.WaitForAssertion(() => Assert.Contains("bi-bookmark-star", cut.Find("button i").ClassList));
        cut.Find("button").Click();
        cut.WaitForAssertion(() => Assert.Contains("bi-bookmark-star-fill", cut.Find("button i").ClassList));
        // Read back through the service to show the bookmark was stored for this source.
        Assert.Equal(source, (await Service<BookmarkService>().GetBySourceIdAsync(source)).SourceId);
    }

    #endregion

    #region Rules

    [Fact]
    public void CommentWidget_EmptyComment_IsRefusedWithItsMessage()
    {
        var cut = Render<FreeCommentRegisterViewer1>(p => p.Add(x => x.SourceId, Guid.NewGuid()).Add(x => x.PartType, FreeCommentPartTypeEnum.NewsTable));
        cut.WaitForAssertion(() => cut.FindComponent<AvGoogleReCaptchaV2>());
        cut.InvokeAsync(() => cut.FindComponent<AvGoogleReCaptchaV2>().Instance.ResponseChanged.InvokeAsync("token"));
        cut.WaitForAssertion(() => cut.FindAll("button").First(b => b.TextContent.Contains("Save")));
        // A browser both runs the save button's click and submits the form it sits in.
        cut.FindAll("button").First(b => b.TextContent.Contains("Save")).Click();
        // Submitting as well follows the path a browser takes. The required-field message must
        // appear, and the confirmation text must not.
        cut.Find("form").Submit();

        cut.WaitForAssertion(() => Assert.Contains("This field is required.", cut.Markup));
        Assert.DoesNotContain("will be shown once it is confirmed", cut.Markup);
    }

    [Fact]
    public async Task CommentViewer_ShowsOnlyConfirmedComments_WithTheirReply()
    {
        var source = Guid.NewGuid();
        var confirmed = await CommentAsync(source, "Shown comment");
        var rejected = await CommentAsync(source, "Rejected comment");
        // Neither confirmed nor rejected, so this one stays waiting.
        await CommentAsync(source, "Waiting comment");
        await SignInAsync("admin", "Admin@123");
        var comments = Service<FreeCommentService>();
        await comments.ConfirmCommentAsync(new Confirmation { Id = confirmed.Id, IsConfirmed = true });
        await comments.ConfirmCommentAsync(new Confirmation { Id = rejected.Id, IsConfirmed = false });
        // ParentID ties the reply to the confirmed comment, which is the one shown with it.
        await comments.InsertReplyAsync(new FreeCommentViewModel { ParentID = confirmed.Id, SourceID = source, Comment = "Our reply" });

        var cut = Render<FreeCommentViewer1>(p => p.Add(x => x.SourceId, source).Add(x => x.PartType, FreeCommentPartTypeEnum.KnowlegeBaseTable));
        cut.WaitForAssertion(() => Assert.Contains("Shown comment", cut.Markup));
        Assert.Contains("Our reply", cut.Markup);
        Assert.DoesNotContain("Rejected comment", cut.Markup);
        Assert.DoesNotContain("Waiting comment", cut.Markup);
    }

    [Fact]
    public async Task LikeWidget_CountsEveryonesLikes_AndMarksOnlyTheUsersOwn()
    {
        var source = Guid.NewGuid();
        await SignInAsync("admin", "Admin@123");
        // The admin's like makes the count 1 before the member sees the widget, and no heart is
        // filled for the member.
        await Service<FreeLikeService>().InsertAsync(new() { SourceID = source, PartType = FreeLikePartTypeEnum.PhotoGallery });
        await SignInAsync("member", "Member@123");
        var cut = Render<FreeLikeForm>(p => p.Add(x => x.SourceId, source).Add(x => x.PartType, FreeLikePartTypeEnum.PhotoGallery));
        cut.WaitForAssertion(() => Assert.Equal("1", cut.Find("button").TextContent.Trim()));
        Assert.Empty(cut.FindAll(".bi-heart-fill"));

        // The first click adds the member's like (2) and the second takes it back (1). The
        // service's total then shows that only the admin's like remains.
        cut.Find("button").Click();
        cut.WaitForAssertion(() => Assert.Equal("2", cut.Find("button").TextContent.Trim()));
        cut.Find("button").Click();
        cut.WaitForAssertion(() => Assert.Equal("1", cut.Find("button").TextContent.Trim()));
        Assert.Equal(1, (await Service<FreeLikeService>().GetAsync(source)).TotalRecord);
    }

    [Fact]
    public async Task BookmarkButton_ClickedAgain_RemovesTheBookmark()
    {
        var source = Guid.NewGuid();
        await SignInAsync("member", "Member@123");
        var cut = Render<BookmarkButton>(p => p.Add(x => x.SourceId, source).Add(x => x.PartType, BookmarkPartTypeEnum.Article));
        cut.WaitForAssertion(() => Assert.Contains("bi-bookmark-star", cut.Find("button i").ClassList));
        cut.Find("button").Click();
        cut.WaitForAssertion(() => Assert.Contains("bi-bookmark-star-fill", cut.Find("button i").ClassList));
        // A second click removes the bookmark, and the service then finds none for the source.
        cut.Find("button").Click();
        cut.WaitForAssertion(() => Assert.Contains("bi-bookmark-star", cut.Find("button i").ClassList));
        Assert.Null(await Service<BookmarkService>().GetBySourceIdAsync(source));
    }

    [Fact]
    public async Task BlockedIPPage_DeletingTheOnlyRowOfTheLastPage_ShowsThePageBefore()
    {
        await SignInAsync("admin", "Admin@123");
        var ranges = Service<BlockIPService>();
        var added = new List<BlockIPViewModel>();
        while ((await ranges.GetAsync()).Count < 11)
            added.Add(await ranges.InsertAsync(new BlockIPViewModel { StartIPAddress = $"10.1.{added.Count}.1", EndIPAddress = $"10.1.{added.Count}.9" }));
        var cut = Open("/admin/blocked-ip");
        cut.WaitForAssertion(() => Assert.Contains(cut.FindAll("ul.pagination li"), li => li.TextContent.Trim() == "2"));
        cut.FindAll("ul.pagination li").First(li => li.TextContent.Trim() == "2").Click();
        // Page 2 must hold a single row before it is deleted.
        cut.WaitForAssertion(() => Assert.Single(cut.FindAll("tbody tr")));
        cut.Find("tbody tr button[title=Delete]").Click();
        cut.WaitForAssertion(() => cut.Find("button[title=Confirm]"));
        cut.Find("button[title=Confirm]").Click();

        // With that row gone, ten remain, and the page must fall back to one showing ten rows.
        cut.WaitForAssertion(() => Assert.Equal(10, cut.FindAll("tbody tr").Count));
        // The list is shared with the other tests of the class, which add to its first page.
        foreach (var range in added.SkipLast(1))
            await ranges.DeleteAsync(range.Id);
    }

    #endregion
}
