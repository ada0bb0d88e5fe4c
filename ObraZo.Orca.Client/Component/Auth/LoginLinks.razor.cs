/*
 * Renders the site's sign-in area: a loading placeholder while the authentication state is read,
 * then either a personal panel for signed-in users or sign-up, sign-in and register links for
 * anonymous ones. OnInitializedAsync resolves the cascaded state and uses the user's role claims
 * to set isCustomer. isCustomer picks between the member and management panel links. ShowSignIn
 * and ShowSignUp then decide which links appear.
 */
using ObraZo.Orca.Client.Component.Core.Waiting;
using ObraZo.Orca.Helpers.Utility.Auth;
using ObraZo.Orca.Translation;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using System.Security.Claims;

namespace ObraZo.Orca.Client.Component.Auth;

public class LoginLinks : ComponentBase
{
    [CascadingParameter]
    private Task<AuthenticationState> authenticationState { get; set; }

    [Parameter]
    public bool ShowSignUp { get; set; }

    [Parameter]
    public bool ShowSignIn { get; set; }

    [Parameter]
    public string AvatarUrl { get; set; }

    [Parameter]
    public string PersonalName { get; set; }

    /// <summary>
    /// Starts true, so anonymous users, and signed-in users whose claims cannot be read, are
    /// treated as members. Only the RoleHelper.IsMemberUser result can clear it.
    /// </summary>
    private bool isCustomer = true;
    private bool isWaiting = true;

    protected override async Task OnInitializedAsync()
    {
        isWaiting = true;

        // If this await yields, Blazor renders while isWaiting is still true, so the placeholder
        // is shown instead of links chosen with the default isCustomer.
        var authState = await authenticationState;

        if (authState.User.Identity.IsAuthenticated)
        {
            // Only claims of type ClaimTypes.Role are passed on. The null-conditional chain gives
            // null only when User or its Claims is null, and the next check skips that case.
            var roles = authState.User?.Claims?.Where(x => x.Type == ClaimTypes.Role);

            if (roles is not null)
            {
                isCustomer = RoleHelper.IsMemberUser(roles);
            }
        }

        isWaiting = false;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (isWaiting)
        {
            builder.OpenComponent<WaitingDefault>(40);
            builder.CloseComponent();
            return;
        }

        builder.OpenComponent<AuthorizeView>(0);
        // Inside Authorized, ShowSignIn false renders nothing at all. Otherwise a row holds two
        // columns: the name and links on the left, and the avatar on the right.
        builder.AddAttribute(1, "Authorized", (RenderFragment<AuthenticationState>)(context => content =>
        {
            if (!ShowSignIn)
            {
                return;
            }

            content.OpenElement(2, "div");
            content.AddAttribute(3, "class", "row");

            content.OpenElement(4, "div");
            content.AddAttribute(5, "class", "col");

            content.OpenElement(6, "div");
            content.AddAttribute(7, "class", "mb-2");
            content.AddContent(8, PersonalName);
            content.CloseElement();

            // Members get the /member panel link and everyone else gets the /admin one. Each
            // branch uses its own sequence numbers, so the render diff can tell them apart.
            if (isCustomer)
            {
                content.OpenElement(9, "a");
                content.AddAttribute(10, "href", "/member");
                content.AddMarkupContent(11, "<i class=\"bi-person-badge me-2\"></i>\n");
                content.AddContent(12, DataDictionary.SiteMenuMemberPanel);
                content.CloseElement();
                content.AddMarkupContent(13, "\n<br>");
            }
            else
            {
                content.OpenElement(14, "a");
                content.AddAttribute(15, "href", "/admin");
                content.AddMarkupContent(16, "<i class=\"bi-person-badge me-2\"></i>\n");
                content.AddContent(17, DataDictionary.SiteMenuManagementPanel);
                content.CloseElement();
                content.AddMarkupContent(18, "\n<br>");
            }

            content.OpenElement(19, "a");
            content.AddAttribute(20, "href", "/logout");
            content.AddMarkupContent(21, "<i class=\"bi-door-closed me-2\"></i>\n");
            content.AddContent(22, DataDictionary.SignOut);
            content.CloseElement();

            content.CloseElement();
            content.AddMarkupContent(23, "\n");

            content.OpenElement(24, "div");
            content.AddAttribute(25, "class", "col center");
            content.OpenComponent<ProfileAvatar>(26);
            content.AddAttribute(27, "AvatarUrl", AvatarUrl);
            content.AddAttribute(28, "PersonalName", PersonalName);
            content.CloseComponent();
            content.CloseElement();

            content.CloseElement();
        }));
        // ShowSignUp adds a Register link, and ShowSignIn adds the login link and the
        // /member/user/register link. Each flag adds its links independently of the other.
        builder.AddAttribute(29, "NotAuthorized", (RenderFragment<AuthenticationState>)(context => content =>
        {
            if (ShowSignUp)
            {
                content.OpenElement(30, "a");
                content.AddAttribute(31, "href", "Register");
                content.AddContent(32, DataDictionary.SignUp);
                content.CloseElement();
            }

            if (ShowSignIn)
            {
                content.OpenElement(33, "a");
                content.AddAttribute(34, "href", "/login");
                content.AddContent(35, DataDictionary.SignIn);
                content.CloseElement();
                content.AddMarkupContent(36, "\n");
                content.OpenElement(37, "a");
                content.AddAttribute(38, "href", "/member/user/register");
                content.AddContent(39, DataDictionary.Register);
                content.CloseElement();
            }
        }));
        builder.CloseComponent();
    }
}
