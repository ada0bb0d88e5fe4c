/*
 * Gives admin pages a shared start-up check and helpers. OnInitializedAsync reads the cascaded
 * authentication state and passes the user's role claims to RoleHelper.IsPortalUser. If that check
 * fails or throws, it redirects. It then stores the user's role type for derived pages. RedirectTo
 * maps HTTP status codes to error routes, and ShowSuccessInsert raises the standard success toast.
 */
using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.Helpers.Enum.Auth;
using ObraZo.Orca.Helpers.Utility.Auth;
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
    /// Base for admin pages: on start it sends users who are not portal users (signed out, no role
    /// claims, or only member roles) to the 401 page and records the user's role type.
    /// </summary>
    public class AdminPage : ComponentBase
    {
        #region Properties

        /// <summary>
        /// Set once in OnInitializedAsync from the user's claims; derived pages read it through
        /// CurrentUserRoleType.
        /// </summary>
        private RoleTypeEnum currentUserRoleType;

        [Inject] public NavigationManager NavigationManager { get; set; }

        [Inject] public IToastService ToastService { get; set; }
        protected RoleTypeEnum CurrentUserRoleType => currentUserRoleType;

        
        /// <summary>
        /// Supplied by an ancestor that cascades AuthenticationState; if none does, awaiting it in
        /// OnInitializedAsync fails.
        /// </summary>
        [CascadingParameter] private Task<AuthenticationState> authenticationState { get; set; }

        #endregion

        #region Methods

        protected override async Task OnInitializedAsync()
        {
            var authState = await authenticationState;
            var user = authState.User;

            
            // Starts as true, and only the innermost success branch clears it. Any exception in
            // the checks, such as a null Identity, is swallowed and leaves the redirect on.
            var redirectToUnauthorized = true;
            try
            {
                if (user.Identity.IsAuthenticated)
                {
                    // Users with no role claims at all are redirected without calling RoleHelper.
                    if (user.Claims.Where(x => x.Type == ClaimTypes.Role).Count() > 0)
                    {
                        if (RoleHelper.IsPortalUser(user.Claims.Where(x => x.Type == ClaimTypes.Role)))
                        {
                            redirectToUnauthorized = false;
                        }
                    }

                }
            }
            catch (Exception)
            {
            }
            if (redirectToUnauthorized)
            {
                // The second argument forces a full page load. The method does not stop here, so
                // the role type is still computed and base initialization still runs.
                NavigationManager.NavigateTo("/error/401",true);
            }
            // Runs for every user, redirected or not, and sits outside the try, so an exception
            // here is not swallowed.
            currentUserRoleType = RoleHelper.GetRoleTypeByClaims(user.Claims);
           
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
