/*
 * Base for pages open to anyone. It runs no authentication or role check at start-up and only
 * defers to the base component. It injects navigation, toast and WebAppSetting services for
 * derived pages. RedirectTo sends the user to an error route by HTTP status: NoContent and
 * NotFound go to 404, Unauthorized to 401, Forbidden to 403, and any other code to /error/999,
 * without a forced reload.
 */
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Infrastructure.Toast;
using Microsoft.AspNetCore.Components;
using System.Net;
using System.Threading.Tasks;

namespace ObraZo.Orca.Client.Infrastructure.PageBase
{
    public class GuestPage : ComponentBase
    {
        #region Properties

        [Inject] public NavigationManager NavigationManager { get; set; }

        [Inject] public IToastService ToastService { get; set; }

        [Inject] public WebAppSetting WebAppSetting { get; set; }

        #endregion

        #region Methods

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
        }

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

        #endregion
    }
}
