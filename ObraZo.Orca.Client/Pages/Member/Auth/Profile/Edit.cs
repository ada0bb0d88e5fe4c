/*
 * Lets a signed-in member edit their own profile. The editable copy is fetched from ProfileService
 * whenever parameters are set and is handed to ProfileFormEditor1 as its DataItem. When the form
 * submits validly, Submit sends that same object to EditAsync and then asks the login service to
 * renew the token. It navigates back to the profile page only when the edit returns a result.
 */
namespace ObraZo.Orca.Client.Pages.Member.Auth.Profile {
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

    [Route("/member/profile/edit")]
    [Layout(typeof(MemberLayout))]
    public class Edit :MemberPage{
        #region [- Inject -]

        [Inject]
        public ProfileService ProfileService { get; set; } = default!;

        [Inject]
        private ILoginService LoginService { get; set; } = default!;

        private ProfileViewModel profileViewModel { get;  set; } = default!;
        #endregion [- Inject -]

        private ProfileViewModel Model { get; set; } = new();

        /// <summary>
        /// Gives the form a non-null, empty model to bind to during the first render, before the
        /// awaited fetch in OnParametersSetAsync completes.
        /// </summary>
        protected override void OnInitialized() {
            this.profileViewModel = new();
        }

        protected override async Task OnParametersSetAsync() {

            // This runs on every parameter set, not only once, so each time it replaces whatever
            // the form currently holds with the stored profile.
            this.profileViewModel = await this.ProfileService.GetAsync();

        }

        /// <summary>
        /// The ProfileViewModel argument passed by the form callback is not used; the body sends
        /// the profileViewModel field, which is the object given to the form as DataItem.
        /// </summary>
        protected async Task Submit() {

            this.Model = await this.ProfileService.EditAsync(this.profileViewModel);

            // The token renewal runs whether or not EditAsync returned a result, and it finishes
            // before any navigation.
            await this.LoginService.ForceRenewToken();
            // A null result from the edit keeps the user on this page.
            if (this.Model != null) {
                NavigationManager.NavigateTo("/member/profile", false);
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder) {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "container");

            builder.OpenComponent<MemberPageHeaderDefault>(2);
            builder.AddAttribute(3, "PageTitle", DataDictionary.Profile);
            builder.AddAttribute(4, "PageDescription", DataDictionary.ProfileDesc);
            builder.CloseComponent();

            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "mb-4");
            builder.OpenComponent<ProfileFormEditor1>(7);
            builder.AddAttribute(8, "DataItem", this.profileViewModel);
            builder.AddAttribute(9, "IndexNavigateUrl", "/member/profile");
            builder.AddAttribute(10, "OnValidSubmit", EventCallback.Factory.Create<ProfileViewModel>(this, this.Submit));
            builder.CloseComponent();
            builder.CloseElement();

            builder.CloseElement();
        }
    }
}
