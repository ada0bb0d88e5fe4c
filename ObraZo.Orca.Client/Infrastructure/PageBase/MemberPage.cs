/*
 * Gives member pages a shared start-up check and helpers. OnInitializedAsync awaits the cascaded
 * authentication state and applies ordered tests to the user. Failing users go to the 401 page.
 * Otherwise CurrentUserRoleType is set for derived pages. RedirectTo maps HTTP status codes to
 * error routes, and ShowSuccessInsert raises the standard success toast.
 */
using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.Helpers.Enum.Auth;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using System;
using System.Linq;
using System.Net;
using System.Security.Claims;
using System.Threading.Tasks;
using ObraZo.Orca.Translation;

namespace ObraZo.Orca.Client.Infrastructure.PageBase
{
    /// <summary>
    /// Base for member pages: signed-out users, or users whose role claims hold neither MemberRole
    /// nor TalvoVia, go to the 401 page with a forced reload.
    /// </summary>
    public class MemberPage : ComponentBase
    {
        #region Properties

        /// <summary>
        /// Keeps the enum's default value unless the MemberRole branch below assigns People.
        /// </summary>
        private RoleTypeEnum currentUserRoleType;

        [Inject] public NavigationManager NavigationManager { get; set; }

        [Inject] public IToastService ToastService { get; set; }
        protected RoleTypeEnum CurrentUserRoleType => currentUserRoleType;

        #endregion

        /// <summary>
        /// Must be cascaded by an ancestor; if none does, awaiting it fails.
        /// </summary>
        [CascadingParameter] private Task<AuthenticationState> AuthenticationState { get; set; }

        #region Methods

        /// <summary>
        /// The role type is set to People only for MemberRole. A user with only TalvoVia passes the
        /// check but keeps the enum's default value.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            var authState = await AuthenticationState;
            var user = authState.User;

            // Unlike AdminPage, these checks are not in a try block, so a null Identity throws out
            // of initialization.
            if (!user.Identity.IsAuthenticated)
            {
                // Navigation does not end the method, so base initialization still runs after
                // either redirect.
                NavigationManager.NavigateTo("/error/401",true);
            }
            else if (user
                 .Claims
                 .Where(x => x.Type == ClaimTypes.Role)
                 .Any(x => x.Value == "MemberRole" || x.Value == "TalvoVia") == false)
            {
                NavigationManager.NavigateTo("/error/401",true);
            }
            else if (user
                 .Claims
                 .Where(x => x.Type == ClaimTypes.Role)
                 .Any(x => x.Value == "MemberRole" ))
            {
                currentUserRoleType = RoleTypeEnum.People;
            }




            await base.OnInitializedAsync();
        }

        /// <summary>
        /// NoContent and NotFound both go to 404. Any unlisted code, such as 500, goes to
        /// /error/999. These calls neither force a reload nor replace the history entry.
        /// </summary>
        protected void RedirectTo(HttpStatusCode statusCode)
        {
            switch (statusCode)
            {
                case HttpStatusCode.NoContent:
                case HttpStatusCode.NotFound:
                    NavigationManager.NavigateTo("/error/404", false, false);
                    break;

                case HttpStatusCode.Unauthorized:
                    NavigationManager.NavigateTo("/error/401", false, false);
                    break;

                case HttpStatusCode.Forbidden:
                    NavigationManager.NavigateTo("/error/403", false, false);
                    break;

                default:
                    NavigationManager.NavigateTo("/error/999", false, false);
                    break;
            }
        }

        /// <summary>
        /// Uses the title and message texts of SystemMessages entry 4001.
        /// </summary>
        protected void ShowSuccessInsert()
        {
            ToastService.ShowSuccess(SystemMessages.Message4001, SystemMessages.Message4001Title);
        }

        #endregion
    }
}
