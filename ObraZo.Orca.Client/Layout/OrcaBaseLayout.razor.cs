/*
 * Builds the site-wide frame around each routed page. It renders an optional portal landing
 * banner, a header whose sign-in area depends on who is logged in, and the page Body. Below that
 * come a footer with portal links and publish details, and a toast list. OnInitializedAsync loads
 * the landing item and portal links once. OnAfterRenderAsync reads the authentication state into
 * UserType, LoggedInPersonalName and LoggedInAvatarUrl. BuildRenderTree and its helpers read those
 * fields to emit the markup by hand through RenderTreeBuilder.
 */
using System.Security.Claims;
using ObraZo.Orca.Assistant;
using ObraZo.Orca.Client.Component.Auth;
using ObraZo.Orca.Client.Component.Core.Toast;
using ObraZo.Orca.Client.Component.General.PortalLanding;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Infrastructure.Toast.Configuration;
using ObraZo.Orca.Client.Services.Custom;
using ObraZo.Orca.Client.Services.General;
using ObraZo.Orca.Helpers.Enum.Auth;
using ObraZo.Orca.Helpers.Utility.Auth;
using ObraZo.Orca.Translation;
using ObraZo.Orca.ViewModels.Custom.PortalLink;
using ObraZo.Orca.ViewModels.General.PortalLanding;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;

namespace ObraZo.Orca.Client.Layout;

public class OrcaBaseLayout : LayoutComponentBase
{
    /// <summary>
    /// Set in OnAfterRenderAsync and switched on in BuildRenderTree to choose the admin panel, the
    /// member panel or the sign-in menu.
    /// </summary>
    protected GeneralUserTypeEnum UserType;
    protected string LoggedInPersonalName = "";
    protected string LoggedInAvatarUrl;
    /// <summary>
    /// Filled once in OnInitializedAsync and null until then; RenderPortalLinks treats null as an
    /// empty list.
    /// </summary>
    private IList<PortalLinkViewModel> portalLink;


    #region Inject

    [Inject] private WebAppSetting WebAppSetting { get; set; }
    [Inject] private PortalLinkService PortalLinkService { get; set; }
    [Inject] private PortalLandingService PortalLandingService { get; set; }

    #endregion
    
    /// <summary>
    /// Awaited in both OnAfterRenderAsync and GetLoggedInAvatarUrl, and both apply the
    /// null-forgiving operator to the result, so they expect an authentication state to be cascaded
    /// from above this layout.
    /// </summary>
    [CascadingParameter] protected Task<AuthenticationState>? authenticationState { get; set; }
    private PortalLandingViewModel portalLandingData { get; set; }

    /// <summary>
    /// Runs after every render, not just the first, so auth state, avatar and name are re-read each
    /// time. It requests a render only when one of those fields changed; BuildRenderTree reads the
    /// new values on that render.
    /// </summary>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // Snapshot the old values so the end of the method can tell whether anything actually
        // changed.
        var previousUserType = UserType;
        var previousName = LoggedInPersonalName;
        var previousAvatarUrl = LoggedInAvatarUrl;
        var authState = await authenticationState;
        var user = authState!.User;
        if (!user.Identity!.IsAuthenticated)
        {
            // An anonymous user only switches the header to the sign-in menu; name and avatar are
            // not read on this path.
            UserType = GeneralUserTypeEnum.None;
        }
        else
        {
            LoggedInAvatarUrl = await GetLoggedInAvatarUrl();
            // Joins given name and surname with one space, and a missing claim contributes an
            // empty string. Claims "A" and "B" give "A B", and no such claims give " ".
            LoggedInPersonalName = user.Claims?.Where(x => x.Type == ClaimTypes.GivenName)?.FirstOrDefault()?.Value + " " +
                                   authState.User.Claims?.Where(x =>
                                       x.Type == ClaimTypes.Surname)?.FirstOrDefault()?.Value;
            // Any authenticated user whose claims do not pass IsPortalUser is treated as a
            // student.
            if (user.Claims.IsPortalUser())
                UserType = GeneralUserTypeEnum.Admin;
            else
                UserType = GeneralUserTypeEnum.Student;
        }

        // StateHasChanged causes another render, which runs this method again. On that pass the
        // values match the snapshot, so the cycle stops after one extra render instead of
        // re-rendering forever.
        if (previousUserType != UserType || previousName != LoggedInPersonalName ||
            previousAvatarUrl != LoggedInAvatarUrl)
            StateHasChanged();
    }

    /// <summary>
    /// Blazor may render once while these awaits are still pending, so BuildRenderTree can see
    /// portalLandingData and portalLink still null and must tolerate it.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        await GetPortalLanding();
        portalLink = await PortalLinkService.GetAsync();
    }
    
    protected async Task<string> GetLoggedInAvatarUrl()
    {
        // Returns an empty string for an anonymous user and null for an authenticated user without
        // a ProfilePhoto claim.
        string? retVal = "";
        var authState = await authenticationState;
        if (authState!.User.Identity!.IsAuthenticated)
        {
            // SingleOrDefault throws if the user carries more than one ProfilePhoto claim.
            retVal = authState.User?.Claims?.SingleOrDefault(x => x.Type == "ProfilePhoto")?.Value;
        }

        return retVal;
    }

    private async Task GetPortalLanding()
    {
        // Only the first returned entry is kept; a null response leaves portalLandingData unset,
        // so no banner renders.
        var response = await PortalLandingService.GetActiveAsync();
        if (response != null)
        {
            portalLandingData = response.FirstOrDefault();
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Skips the banner until GetPortalLanding has produced an item.
        if (portalLandingData != null)
        {
            builder.OpenComponent<PortalLandingView1>(0);
            builder.AddAttribute(1, "DataItem", portalLandingData);
            builder.AddAttribute(2, "RepeatBackground", true);
            builder.CloseComponent();
        }

        builder.OpenElement(3, "header");
        builder.AddAttribute(4, "class", "header");
        builder.OpenElement(5, "section");
        builder.AddAttribute(6, "class", "container-lg pos-relative");

        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "signin-container");
        // Each branch wraps its helper in a region so the helper's sequence numbers, which restart
        // at 0, do not collide with this method's own numbers.
        switch (UserType)
        {
            case GeneralUserTypeEnum.Admin:
                builder.OpenRegion(9);
                RenderPanelMenu(builder, "/admin", DataDictionary.SiteMenuManagementPanel);
                builder.CloseRegion();
                break;
            case GeneralUserTypeEnum.Student:
                builder.OpenRegion(10);
                RenderPanelMenu(builder, "/member", DataDictionary.SiteMenuUserPanel);
                builder.CloseRegion();
                break;
            default:
                builder.OpenRegion(11);
                RenderSignInMenu(builder);
                builder.CloseRegion();
                break;
        }
        builder.CloseElement();

        builder.AddMarkupContent(12, "\n<a id=\"top\"></a>\n");
        builder.OpenElement(13, "div");
        builder.AddAttribute(14, "class", "av-tp-nav");
        builder.OpenElement(15, "a");
        builder.AddAttribute(16, "href", "/");
        builder.AddAttribute(17, "title", "Home Page");
        builder.OpenElement(18, "img");
        builder.AddAttribute(19, "src", "/img/Portal/Logo/internship-logo.png");
        builder.AddAttribute(20, "class", "brand-logo");
        builder.AddAttribute(21, "alt", "Logo");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();

        builder.AddMarkupContent(22, "\n");
        // Body is the routed page content that this layout wraps.
        builder.AddContent(23, Body);
        builder.AddMarkupContent(24, "\n");

        builder.OpenElement(25, "div");
        builder.AddAttribute(26, "class", "main-footer");
        builder.OpenElement(27, "footer");
        builder.AddAttribute(28, "class", "footer");
        builder.AddMarkupContent(29, "<div class=\"my-5 py-5\">\n&nbsp;\n</div>\n<hr>\n");
        builder.OpenRegion(57);
        RenderPortalLinks(builder);
        builder.CloseRegion();
        builder.OpenElement(30, "nav");
        builder.OpenElement(31, "div");
        builder.AddAttribute(32, "class", "txt-sm cbg-light-o50 round-small shadow py-1");

        builder.OpenElement(33, "div");
        builder.AddAttribute(34, "class", "d-inline-block mx-2 pr-2");
        builder.AddMarkupContent(35, "©&nbsp;1403&nbsp;");
        builder.AddContent(36, DataDictionary.AllRightsReserved);
        builder.CloseElement();
        builder.AddMarkupContent(37, "\n");

        builder.OpenRegion(38);
        // Version and publish date both come from WebAppSetting.OrcaInfo and share the same
        // label-and-value helper.
        RenderFooterInfo(builder, DataDictionary.Version, WebAppSetting.OrcaInfo.Version);
        builder.CloseRegion();
        builder.AddMarkupContent(39, "\n");

        builder.OpenRegion(40);
        RenderFooterInfo(builder, DataDictionary.Date, WebAppSetting.OrcaInfo.PublishDatePersian);
        builder.CloseRegion();
        builder.AddMarkupContent(41, "\n");

        builder.OpenElement(42, "div");
        builder.AddAttribute(43, "class", "d-inline-block mx-2 px-2");
        builder.AddContent(44, DataDictionary.AVPortalDevelopment);
        builder.AddMarkupContent(45, ":\n");
        builder.OpenElement(46, "img");
        builder.AddAttribute(47, "src", "/img/general/Logo/vendor-weblogo.gif");
        builder.AddAttribute(48, "alt", "Vendor");
        builder.CloseElement();
        builder.OpenElement(49, "a");
        builder.AddAttribute(50, "href", "https://vendor.example");
        builder.AddContent(51, DataDictionary.AVTalvoVia);
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        builder.AddMarkupContent(52, "\n");
        // The toast container is rendered last and pinned top-left; its timeout is the configured
        // show time cast to int.
        builder.OpenComponent<ToastList>(53);
        builder.AddAttribute(54, "Position", ToastPosition.TopLeft);
        builder.AddAttribute(55, "Timeout", (int)WebAppSetting.GeneralSettings.ToastShowTime);
        builder.AddAttribute(56, "ShowProgressBar", true);
        builder.CloseComponent();
    }

    /// <summary>
    /// Shared by the admin and member branches, which differ only in link target and caption. The
    /// dropdown hands the current name and avatar fields to LoginLinks, so it shows whatever
    /// OnAfterRenderAsync last stored.
    /// </summary>
    private void RenderPanelMenu(RenderTreeBuilder builder, string href, string title)
    {
        builder.OpenElement(0, "a");
        builder.AddAttribute(1, "href", href);
        builder.AddAttribute(2, "class", "btn btn-brand signin-item");
        builder.OpenElement(3, "i");
        builder.AddAttribute(4, "class", "bi-person-circle valign-mid me-2");
        builder.CloseElement();
        builder.AddMarkupContent(5, "\n");
        builder.OpenElement(6, "span");
        builder.AddContent(7, title);
        builder.CloseElement();
        builder.AddMarkupContent(8, "\n");
        builder.OpenElement(9, "i");
        builder.AddAttribute(10, "class", "bi-chevron-down valign-mid ms-2");
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(11, "\n");

        builder.OpenElement(12, "div");
        builder.AddAttribute(13, "class", "signin-details");
        builder.OpenElement(14, "div");
        builder.AddAttribute(15, "class", "box box-round shadow-out-small");
        builder.OpenComponent<LoginLinks>(16);
        builder.AddAttribute(17, "AvatarUrl", LoggedInAvatarUrl);
        builder.AddAttribute(18, "PersonalName", LoggedInPersonalName);
        builder.AddAttribute(19, "ShowSignUp", false);
        builder.AddAttribute(20, "ShowSignIn", true);
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Static because the anonymous menu needs no instance state. The visible button goes to
    /// /login, and the dropdown offers sign-up at /university-request above sign-in at /login.
    /// </summary>
    private static void RenderSignInMenu(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "span");
        builder.AddAttribute(1, "class", "btn btn-dark signin-item");
        builder.OpenElement(2, "i");
        builder.AddAttribute(3, "class", "bi-person-circle me-2 valign-mid");
        builder.CloseElement();
        builder.AddMarkupContent(4, "\n");
        builder.OpenElement(5, "a");
        builder.AddAttribute(6, "href", "/login");
        builder.AddAttribute(7, "class", "text-white");
        builder.AddContent(8, DataDictionary.SiteMenuSignUpSignIn);
        builder.CloseElement();
        builder.AddMarkupContent(9, "\n");
        builder.OpenElement(10, "i");
        builder.AddAttribute(11, "class", "bi-chevron-down valign-mid ms-2");
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(12, "\n");

        builder.OpenElement(13, "div");
        builder.AddAttribute(14, "class", "signin-details");
        builder.OpenElement(15, "div");
        builder.AddAttribute(16, "class", "box box-round shadow-out-small");

        builder.OpenRegion(17);
        RenderSignInOption(builder, DataDictionary.SiteMenuSignUpDesc, "/university-request",
            "btn d-block btn-success", DataDictionary.SignUp);
        builder.CloseRegion();
        builder.AddMarkupContent(18, "\n<hr>\n");

        builder.OpenRegion(19);
        RenderSignInOption(builder, DataDictionary.SiteMenuSignInDesc, "/login",
            "btn d-block btn-primary", DataDictionary.SignIn);
        builder.CloseRegion();
        builder.AddMarkupContent(20, "\n<hr>");

        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Renders one description paragraph followed by a button link. The caller's regions keep the
    /// numbering of its two calls apart.
    /// </summary>
    private static void RenderSignInOption(RenderTreeBuilder builder, string description, string href,
        string buttonClass, string buttonText)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "row");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "col");
        builder.OpenElement(4, "p");
        builder.AddAttribute(5, "class", "text-muted text-justify");
        builder.AddContent(6, description);
        builder.AddMarkupContent(7, "\n");
        builder.OpenElement(8, "a");
        builder.AddAttribute(9, "href", href);
        builder.AddAttribute(10, "class", buttonClass);
        builder.AddContent(11, buttonText);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// The active portal links, each with its logo when it has one.
    /// </summary>
    private void RenderPortalLinks(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "nav");
        builder.AddAttribute(1, "class", "portal-links mb-3");
        // Inactive links are filtered out. Each iteration reuses sequence numbers 2 to 11, which
        // Blazor accepts for elements emitted in a loop.
        foreach (var link in portalLink?.Where(x => x.IsActive) ?? Enumerable.Empty<PortalLinkViewModel>())
        {
            builder.OpenElement(2, "a");
            builder.AddAttribute(3, "href", link.Url);
            builder.AddAttribute(4, "target", "_blank");
            builder.AddAttribute(5, "class", "d-inline-block mx-3");
            // The attachment's Data goes straight into the img src, so it has to be something the
            // browser can load as an image source.
            if (link.LogoAttachment?.Data != null)
            {
                builder.OpenElement(6, "img");
                builder.AddAttribute(7, "src", link.LogoAttachment.Data);
                builder.AddAttribute(8, "alt", link.Title);
                builder.AddAttribute(9, "class", "me-1");
                builder.AddAttribute(10, "style", "height:32px");
                builder.CloseElement();
            }
            builder.AddContent(11, link.Title);
            builder.CloseElement();
        }
        builder.CloseElement();
    }

    /// <summary>
    /// Takes value as object so strings, numbers or other types can be passed; AddContent renders
    /// it as text, producing "label: value".
    /// </summary>
    private static void RenderFooterInfo(RenderTreeBuilder builder, string label, object value)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "d-inline-block mx-2 px-2");
        builder.AddContent(2, label);
        builder.AddContent(3, ": ");
        builder.AddContent(4, value);
        builder.CloseElement();
    }

}
