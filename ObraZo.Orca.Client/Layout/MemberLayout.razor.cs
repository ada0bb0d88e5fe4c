/*
 * Builds the member area frame inside OrcaBaseLayout: a side menu column next to a column that
 * renders the routed page Body. OnInitializedAsync runs the base setup first. It then reads the
 * authentication state, and for a signed-in user it loads the avatar URL and collects role claims
 * before asking for a re-render. BuildRenderTree writes the markup by hand, so its sequence
 * numbers and its Open/Close pairs must stay matched and in order.
 */
using System.Security.Claims;
using ObraZo.Orca.Client.Component.Auth;
using ObraZo.Orca.UI.Common.Skin;
using ObraZo.Orca.UI.Components.Button;
using ObraZo.Orca.UI.Components.Input;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using ObraZo.Orca.Translation;
using ObraZo.Orca.UI.Components.Link;

namespace ObraZo.Orca.Client.Layout;

[Layout(typeof(OrcaBaseLayout))]
public class MemberLayout : OrcaBaseLayout
{
    [Inject] NavigationManager NavigationManager { get; set; } = default!;

    /// <summary>
    /// Holds the role claims of the signed-in user, filled in OnInitializedAsync; it stays null
    /// when the user is not authenticated.
    /// </summary>
    private List<Claim>? roleClamis;

    protected override async Task OnInitializedAsync()
    {
        // Awaited before anything else so the base class finishes its own setup before this layout
        // reads inherited members.
        await base.OnInitializedAsync();

        var authstate = await authenticationState;
        var user = authstate.User;
        // Identity is asserted non-null. An anonymous user skips the avatar lookup and leaves
        // roleClamis null, so LoggedInAvatarUrl keeps whatever it already holds.
        if (user.Identity!.IsAuthenticated)
        {
            LoggedInAvatarUrl = await GetLoggedInAvatarUrl();
            // Only claims of type ClaimTypes.Role are kept; a user with no roles yields an empty
            // list, not null.
            roleClamis = user.Claims.Where(x =>
                x.Type == ClaimTypes.Role).ToList();
        }

        // Requests a re-render so the avatar URL fetched asynchronously above reaches
        // ProfileAvatar.
        StateHasChanged();
    }

    /// <summary>
    /// Sequence numbers are fixed literals that rise through the method, and Blazor's diff matches
    /// frames by them, so a new frame needs its own number in order. Every Open call needs its
    /// Close, in reverse order.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Emits the menu stylesheet link on every render, ahead of the grid.
        builder.AddMarkupContent(0, "<link href=\"css/obrazo.accomenu.min.css\" rel=\"stylesheet\">\r\n");

        builder.OpenElement(1, "div");
        builder.AddAttribute(2, "class", "container-fluid");

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "row");

        // Side menu column
        builder.OpenElement(5, "div");
        // These widths pair with the content column so each breakpoint sums to 12. At md the menu
        // takes 4 and the page takes 8; on small screens both take 12 and stack.
        builder.AddAttribute(6, "class", "col-sm-12 col-md-4 col-lg-3 col-xl-2 px-2");

        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "member-menu");

        builder.OpenElement(9, "div");
        builder.AddAttribute(10, "class", "member-menu-title");

        // The avatar links back to the member dashboard. LoggedInAvatarUrl may still be unset on
        // the first render, before OnInitializedAsync completes.
        builder.OpenComponent<ProfileAvatar>(11);
        builder.AddAttribute(12, "AvatarUrl", LoggedInAvatarUrl);
        builder.AddAttribute(13, "PersonalName", LoggedInPersonalName);
        builder.AddAttribute(14, "DashboardNavigateUrl", "/member");
        builder.AddAttribute(15, "DefaultAvatarCssClass", "w-25 rounded-circle shadow");
        builder.CloseComponent();

        // This whitespace markup keeps the template spacing between the avatar and the name.
        builder.AddMarkupContent(16, "\r\n                    ");

        builder.OpenElement(17, "div");
        builder.AddAttribute(18, "class", "mt-2");
        builder.AddContent(19, LoggedInPersonalName);
        builder.CloseElement();

        builder.CloseElement();

        builder.AddMarkupContent(20, "\r\n                ");

        builder.OpenElement(21, "ul");
        builder.AddAttribute(22, "class", "nav flex-column");

        builder.OpenElement(23, "li");
        builder.OpenElement(24, "div");
        builder.AddAttribute(25, "class", "m-1");

        // Three small icon-only buttons for account, profile and notifications share one li and
        // div, which are closed together after the third button.
        builder.OpenComponent<AvLinkButton>(26);
        builder.AddAttribute(27, "Theme", (ThemeTypeEnum?)ThemeTypeEnum.Secondary);
        builder.AddAttribute(28, "Size", SizeEnum.Small);
        builder.AddAttribute(29, "IconCssClass", "bi-key");
        builder.AddAttribute(30, "NavigateUrl", "/member/account");
        builder.CloseComponent();

        builder.AddMarkupContent(31, "\r\n                            ");

        builder.OpenComponent<AvLinkButton>(32);
        builder.AddAttribute(33, "Theme", (ThemeTypeEnum?)ThemeTypeEnum.Secondary);
        builder.AddAttribute(34, "Size", SizeEnum.Small);
        builder.AddAttribute(35, "IconCssClass", "bi-person-circle");
        builder.AddAttribute(36, "NavigateUrl", "/member/profile");
        builder.CloseComponent();

        builder.AddMarkupContent(37, "\r\n                            ");

        builder.OpenComponent<AvLinkButton>(38);
        builder.AddAttribute(39, "Theme", (ThemeTypeEnum?)ThemeTypeEnum.Secondary);
        builder.AddAttribute(40, "Size", SizeEnum.Small);
        builder.AddAttribute(41, "IconCssClass", "bi-bell");
        builder.AddAttribute(42, "NavigateUrl", "/member/notifications");
        builder.CloseComponent();

        // Closes the m-1 div, then its li.
        builder.CloseElement();
        builder.CloseElement();

        builder.AddMarkupContent(43, "\r\n                    ");

        builder.OpenElement(44, "li");
        builder.OpenComponent<AvHyperLink>(45);
        builder.AddAttribute(46, "NavigationUrl", "/member/intern");
        builder.AddAttribute(47, "CssClass", "nav-link");
        builder.AddAttribute(48, "IconCssClass", "bi-person-square");
        // Titles come from DataDictionary, imported from the Translation namespace, while the
        // routes stay literal strings.
        builder.AddAttribute(49, "Title", DataDictionary.Intern);
        builder.CloseComponent();
        builder.CloseElement();

        builder.AddMarkupContent(50, "\r\n                    ");

        builder.OpenElement(51, "li");
        builder.OpenComponent<AvHyperLink>(52);
        builder.AddAttribute(53, "NavigationUrl", "/member/quota");
        builder.AddAttribute(54, "CssClass", "nav-link");
        builder.AddAttribute(55, "IconCssClass", "bi-file-earmark-bar-graph");
        builder.AddAttribute(56, "Title", DataDictionary.Quota);
        builder.CloseComponent();
        builder.CloseElement();

        builder.AddMarkupContent(57, "\r\n                    ");

        builder.OpenElement(58, "li");
        builder.OpenComponent<AvHyperLink>(59);
        builder.AddAttribute(60, "NavigationUrl", "/member/quota-capacity");
        builder.AddAttribute(61, "CssClass", "nav-link");
        builder.AddAttribute(62, "IconCssClass", "bi-person-fill-up");
        builder.AddAttribute(63, "Title", DataDictionary.AvailableCapacitiesCount);
        builder.CloseComponent();
        builder.CloseElement();

        // The separator li is raw markup with no sequence numbers of its own, and it divides the
        // quota links from the university link.
        builder.AddMarkupContent(64, "\r\n                    <li class=\"nav-separator\"></li>\r\n                    ");

        builder.OpenElement(65, "li");
        builder.OpenComponent<AvHyperLink>(66);
        builder.AddAttribute(67, "NavigationUrl", "/member/university");
        builder.AddAttribute(68, "CssClass", "nav-link");
        builder.AddAttribute(69, "IconCssClass", "bi-building-fill");
        builder.AddAttribute(70, "Title", DataDictionary.UniversityInformation);
        builder.CloseComponent();
        builder.CloseElement();

        // Closes the ul, the member-menu div and the menu column, in that order.
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        builder.AddMarkupContent(71, "\r\n        ");

        // Page content column
        builder.OpenElement(72, "div");
        builder.AddAttribute(73, "class", "col-sm-12 col-md-8 col-lg-9 col-xl-10 px-2");
        // Body is the routed page content, placed in the column beside the menu.
        builder.AddContent(74, Body);
        builder.CloseElement();

        // Closes the row, then the container-fluid div.
        builder.CloseElement();
        builder.CloseElement();
    }
}
