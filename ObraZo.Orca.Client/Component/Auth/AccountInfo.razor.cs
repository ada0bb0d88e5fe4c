/*
 * Shows a signed-in user a localized greeting with their identity name and a sign-out link by
 * wrapping an AuthorizeView and supplying only its Authorized fragment.
 */
using ObraZo.Orca.Translation;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;

namespace ObraZo.Orca.Client.Component.Auth
{
    public class AccountInfo : ComponentBase
    {
        [Parameter]
        public bool ShowSignIn { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<AuthorizeView>(0);
            // No NotAuthorized fragment is given, so anonymous visitors see nothing. Signed-in
            // users see content only when ShowSignIn is true.
            builder.AddAttribute(1, "Authorized", (RenderFragment<AuthenticationState>)(context => content =>
            {
                if (!ShowSignIn)
                {
                    return;
                }

                content.OpenElement(2, "span");
                content.AddContent(3, DataDictionary.HelloUser);
                content.AddContent(4, ", ");
                // context is the AuthenticationState that AuthorizeView passes in, so the name
                // comes from the current user's identity.
                content.AddContent(5, context.User.Identity.Name);
                content.CloseElement();
                content.AddMarkupContent(6, "\n");
                content.OpenElement(7, "a");
                content.AddAttribute(8, "href", "Logout");
                content.AddAttribute(9, "class", "nav-link btn btn-link");
                content.AddContent(10, DataDictionary.SignOut);
                content.CloseElement();
            }));
            builder.CloseComponent();
        }
    }
}
