/*
 * Admin page for editing the profile returned by ProfileService.GetAsync. It hands that object to
 * ProfileFormEditor1 as DataItem, and on a valid submit sends the same object back through
 * EditAsync. After each submit it asks the login service to renew the token, and it returns to the
 * profile view only if the edit produced a result.
 */
using ObraZo.Orca.Client.Component.Auth.Profile;
using ObraZo.Orca.Client.Component.Core.PageHeader;
using ObraZo.Orca.Client.Infrastructure.Auth;
using ObraZo.Orca.Client.Infrastructure.PageBase;
using ObraZo.Orca.Client.Layout;
using ObraZo.Orca.Client.Services.Auth;
using ObraZo.Orca.Translation;
using ObraZo.Orca.ViewModels.Auth.General;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ObraZo.Orca.Client.Pages.Admin.Auth.Profile
{
    [Route("/admin/profile/edit")]
    [Layout(typeof(AdminLayout))]
    public class Edit : AdminPage
    {
        #region Injections

        [Inject]
        public ProfileService ProfileService { get; set; }
        [Inject] ILoginService LoginService { get; set; }

        #endregion


        private ProfileViewModel profileViewModel { get; set; }
        private ProfileViewModel Model { get; set; } = new();

        /// <summary>
        /// Sets an empty model so the first render passes a non-null object to the form while the
        /// load in OnParametersSetAsync is still pending.
        /// </summary>
        protected override void OnInitialized()
        {
            profileViewModel = new ProfileViewModel();
        }

        /// <summary>
        /// Runs after OnInitialized and again whenever parameters are set. Each run replaces the
        /// bound model with the object the service returns.
        /// </summary>
        protected override async Task OnParametersSetAsync()
        {
            profileViewModel = await ProfileService.GetAsync();
        }

        protected async Task Submit()
        {
            Model = await ProfileService.EditAsync(profileViewModel);

            // Runs whether or not EditAsync returned a result, so the token is renewed after every
            // submit.
            await LoginService.TryRenewToken();

            if (Model != null)
            {
                NavigationManager.NavigateTo("/admin/profile", false);
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "container pos-relative");

            builder.OpenComponent<AdminPageHeaderDefault>(2);
            builder.AddAttribute(3, "PageTitle", DataDictionary.Profile);
            builder.AddAttribute(4, "PageDescription", DataDictionary.ProfileDesc);
            builder.CloseComponent();

            // The form edits profileViewModel itself. Submit ignores the callback argument and
            // sends that same object to the service.
            builder.OpenComponent<ProfileFormEditor1>(6);
            builder.AddAttribute(7, "DataItem", profileViewModel);
            builder.AddAttribute(8, "IndexNavigateUrl", "/admin/profile");
            builder.AddAttribute(9, "OnValidSubmit", EventCallback.Factory.Create<ProfileViewModel>(this, Submit));
            builder.CloseComponent();

            builder.CloseElement();
        }
    }
}
