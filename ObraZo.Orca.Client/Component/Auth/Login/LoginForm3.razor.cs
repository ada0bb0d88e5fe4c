/*
 * Handles the login form's submit with no captcha step, validating userAccount through an
 * editContext built on init. A non-null login result is passed to LoginService.Login before
 * OnLoggedIn is raised. A null result or invalid input stops the sign-in button's progress so the
 * user can try again.
 */
using ObraZo.Orca.UI.Components.Container;
using ObraZo.Orca.UI.Components.Captcha;
using ObraZo.Orca.UI.Components.Button;
using ObraZo.Orca.UI.Components.Input;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Services.Auth;
using ObraZo.Orca.Client.Infrastructure.Auth;
using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.Translation;
using ObraZo.Orca.ViewModels.Auth.General;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;

namespace ObraZo.Orca.Client.Component.Auth.Login
{
    public partial class LoginForm3
    {
        #region Injection
        [Inject]
        private AccountService AccountsSrvice { get; set; }
        [Inject]
        private ILoginService LoginService { get; set; }
        [Inject]
        private Infrastructure.Setting.WebAppSetting WebAppSetting { get; set; }
        [Inject]
        private IToastService toastService { get; set; }


        #endregion

        #region Variable
        [Parameter]
        public EventCallback OnLoggedIn { get; set; }
        private EditContext editContext { get; set; }
        UserAccount userAccount = new UserAccount();


        AvButton SigninButton;

        #endregion
        #region OnInit
        protected override Task OnInitializedAsync()
        {

            // Binding the context to userAccount lets Validate check the same instance later
            // posted to LoginAsync.
            editContext = new EditContext(userAccount);
            return base.OnInitializedAsync();
        }
        #endregion
        #region MyRegion
        private async Task SignInUser()
        {
            if (editContext.Validate())
            {

                // userAccount carries whatever the form bound into it; no captcha token is set
                // here.
                var resultLogin =await  AccountsSrvice.LoginAsync(userAccount);

                // A null result means the login failed.
                if (resultLogin != null)
                {
                    // The parent is notified only after the login result has been handed to
                    // LoginService.
                    await LoginService.Login(resultLogin);
                    await OnLoggedIn.InvokeAsync();
                }
                else
                {
                    // Stops the spinner after a failed login.
                    SigninButton.StopProgress(true);
                }
         
            }
            else
            {
                // Validation failed, so no request is made and the button's progress is stopped.
                SigninButton.StopProgress(true);

            }
        }
        #endregion
    }
}
