/*
 * Checks the portal's start page, the redirects that guard the admin and member areas, and signing
 * in and out. Each test navigates first and then renders App, so the router and its authorization
 * see that address. Results are read from the markup, from NavigationManager's final Uri, or from
 * the AuthenticationStateProvider through IsSignedInAsync.
 */
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.Extensions.DependencyInjection;
using ObraZo.Orca.Client;
using ObraZo.Orca.Client.Infrastructure.Auth;
using ObraZo.Orca.Tests.Infrastructure;
using Xunit;

namespace ObraZo.Orca.Tests.Portal;

public class StartAndSignInTests : ClientTestBase
{
    public StartAndSignInTests(OrcaApiFixture api) : base(api) { }

    private IRenderedComponent<App> Open(string url)
    {
        Services.GetRequiredService<NavigationManager>().NavigateTo(url);
        return Render<App>();
    }

    /// <summary>
    /// True only for an authenticated identity; a missing identity counts as signed out.
    /// </summary>
    private async Task<bool> IsSignedInAsync()
        => (await Services.GetRequiredService<AuthenticationStateProvider>().GetAuthenticationStateAsync()).User.Identity?.IsAuthenticated == true;

    [Fact]
    public void Home_ShowsThePortalFrameSignedOut()
    {
        var cut = Open("/");
        cut.WaitForAssertion(() => Assert.Contains("/login", cut.Markup));
        Assert.NotEmpty(cut.FindAll("footer"));
    }

    [Fact]
    public void AdminPage_SignedOut_GoesToError401()
    {
        var cut = Open("/admin");
        var navigation = Services.GetRequiredService<NavigationManager>();
        // The guard redirects rather than rendering, so the test checks the final Uri instead of
        // the markup.
        cut.WaitForAssertion(() => Assert.EndsWith("/error/401", navigation.Uri));
    }

    /// <summary>
    /// A member gets 403 on the photo gallery but 401 on notifications, so the two admin pages are
    /// guarded differently.
    /// </summary>
    [Theory]
    [InlineData("/admin/photo-gallery", "/error/403")]
    [InlineData("/admin/notifications", "/error/401")]
    public async Task AdminPage_ForAMember_GoesToTheError(string page, string error)
    {
        await SignInAsync("member", "Member@123");
        var cut = Open(page);
        var navigation = Services.GetRequiredService<NavigationManager>();
        cut.WaitForAssertion(() => Assert.EndsWith(error, navigation.Uri));
    }

    [Fact]
    public void LoginForm_WrongPassword_ShowsTheErrorAndStaysSignedOut()
    {
        var cut = Open("/login");
        cut.WaitForAssertion(() => cut.Find("input[type=password]"));
        cut.Find("input[type=text]").Input("admin");
        cut.Find("input[type=password]").Input("wrong");
        cut.Find("form").Submit();
        cut.WaitForAssertion(() => Assert.Contains("The user name or password is incorrect.", cut.Markup));
        // The login failed, so the provider must still report no authenticated user.
        Assert.False(IsSignedInAsync().Result);
    }

    [Theory]
    [InlineData("admin", "Admin@123", "/admin")]
    [InlineData("member", "Member@123", "/member")]
    public async Task SignedIn_ReachesTheirArea_AndLogoutSignsOut(string user, string password, string area)
    {
        await SignInAsync(user, password);
        var cut = Open(area);
        var navigation = Services.GetRequiredService<NavigationManager>();
        cut.WaitForAssertion(() => Assert.Contains("/logout", cut.Markup));
        Assert.EndsWith(area, navigation.Uri);

        // Navigating to /logout is itself what signs the user out; the wait retries until the
        // state provider reports it.
        navigation.NavigateTo("/logout");
        cut.WaitForAssertion(() => Assert.False(IsSignedInAsync().Result));
    }
}
