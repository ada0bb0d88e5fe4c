/*
 * Creates an internal user account from the bound DataItem and returns to the user list when the
 * service hands back a created membership.
 */
using ObraZo.Orca.Client.Infrastructure.PageBase;
using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.Client.Layout;
using ObraZo.Orca.Client.Services.Auth;
using ObraZo.Orca.Helpers.Infrastructure.Attributes;
using ObraZo.Orca.Translation;
using ObraZo.Orca.ViewModels.Auth.General;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using System.Threading.Tasks;

namespace ObraZo.Orca.Client.Pages.Auth.Membership
{
    [Route("/admin/user/register")]
    [Roles(true, "UserManagement")]
    [Layout(typeof(AdminLayout))]
    public partial class Register : AdminPage
    {
        /// <summary>
        /// UserInfo starts as an empty object rather than null, so its fields can be set directly.
        /// </summary>
        private InternalMembershipViewModel DataItem = new()
        {
            UserInfo = new UserInfo()
        };

        [Inject] private MembershipService MembershipService { get; set; }
        [Inject] private IToastService toastService { get; set; }

        protected async Task CreateUser()
        {
            // Roles must be non-null before inserting; otherwise an error toast is shown and
            // nothing is sent. A null result from the insert leaves the user on this page.
            if(DataItem.Roles != null)
            {
                var membership = await MembershipService.InsertInternalAsync(DataItem);
                if (membership != null)
                    NavigationManager.NavigateTo("/admin/user");
            }
            else
                toastService.ShowError(SystemMessages.Message3028);
        }
    }
}
