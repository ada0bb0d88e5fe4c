/*
 * Renders a link to DashboardNavigateUrl around the user's avatar image. It uses a thumbnail of
 * AvatarUrl when one is given and a bundled default picture otherwise.
 */
using ObraZo.Orca.UI.Common.Utility;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ObraZo.Orca.Client.Component.Auth
{
    public class ProfileAvatar : ComponentBase
    {
        [Parameter]
        public string AvatarUrl { get; set; }

        [Parameter]
        public string PersonalName { get; set; }

        [Parameter]
        public string DashboardNavigateUrl { get; set; }

        /// <summary>
        /// Applied only to the default picture. An uploaded avatar gets the fixed class list in the
        /// first branch instead.
        /// </summary>
        [Parameter]
        public string DefaultAvatarCssClass { get; set; } = "w-50 rounded-circle shadow";

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "a");
            builder.AddAttribute(1, "href", DashboardNavigateUrl);

            // A null or empty AvatarUrl falls to the default image. PersonalName is the alt text
            // in both cases.
            if (!string.IsNullOrEmpty(AvatarUrl))
            {
                builder.OpenElement(2, "img");
                builder.AddAttribute(3, "class", "w-50 rounded-circle shadow");
                // The src is whatever WebAssistant.GetThumbnailUrl returns for AvatarUrl, not
                // AvatarUrl itself.
                builder.AddAttribute(4, "src", WebAssistant.GetThumbnailUrl(AvatarUrl));
                builder.AddAttribute(5, "alt", PersonalName);
                builder.CloseElement();
            }
            else
            {
                builder.OpenElement(6, "img");
                builder.AddAttribute(7, "class", DefaultAvatarCssClass);
                builder.AddAttribute(8, "src", "/img/general/Auth/avatar-default.png");
                builder.AddAttribute(9, "alt", PersonalName);
                builder.CloseElement();
            }

            builder.CloseElement();
        }
    }
}
