/*
 * Handles the login form's submit and captcha callback, with editContext created over userAccount
 * on init so the form's validation checks the same object that is sent to
 * AccountsSrvice.LoginAsync. A non-null login result is passed to LoginService.Login and then
 * OnLoggedIn is raised. A null result resets the captcha state, refreshes the widget and stops the
 * button's progress. ValidateCaptcha supplies the token that SignInUser sends.
 */
using ObraZo.Orca.UI.Components.Button;
using ObraZo.Orca.UI.Components.Captcha;
using ObraZo.Orca.Client.Services.Auth;
using ObraZo.Orca.Client.Infrastructure.Auth;
using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.Translation;
using ObraZo.Orca.ViewModels.Auth.General;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;

namespace ObraZo.Orca.Client.Component.Auth.Login;
public partial class LoginForm2
{
    #region Injection
    [Inject]
    private AccountService AccountsSrvice { get; set; }
    [Inject]
    private ILoginService LoginService { get; set; }
    [Inject]
    private Infrastructure.Setting.WebAppSetting WebAppSetting { get; set; }


    #endregion

    #region Variable
    [Parameter]
    public EventCallback OnLoggedIn { get; set; }
    private EditContext editContext { get; set; }
    UserAccount userAccount = new UserAccount();


    AvButton SigninButton;
    AvGoogleReCaptchaV2 googleReCaptcha;
    string recaptcha;
    bool captchasucceed;
    #endregion
    #region OnInit
    protected override Task OnInitializedAsync()
    {

        // SignInUser needs this context, so it must exist before the first submit.
        editContext = new EditContext(userAccount);
        return base.OnInitializedAsync();
    }
    #endregion
    #region MyRegion
    private async Task SignInUser()
    {
        if (editContext.Validate())
        {
            // If ValidateCaptcha has not fired yet, recaptcha is still null and null is sent.
            userAccount.CaptchaResponse = recaptcha;
            var resultLogin =await  AccountsSrvice.LoginAsync(userAccount);

            // A null result counts as a failed login.
            if (resultLogin != null)
            {
                // OnLoggedIn is raised only after LoginService.Login completes.
                await LoginService.Login(resultLogin);
                await OnLoggedIn.InvokeAsync();
            }
            else
            {
                // A reCAPTCHA response verifies only once, so the old token is cleared and the
                // widget refreshed before another try.
                recaptcha = null;
                captchasucceed = false;
                await googleReCaptcha.Refresh();
                // No button before the captcha is passed, yet Enter still submits the form.
                SigninButton?.StopProgress(true);
            }
    
        }
        else
        {
            SigninButton?.StopProgress(true);

        }
    }
    #endregion
    #region Capatcha
    void ValidateCaptcha(string response)
    {
        recaptcha = response;
        // Any non-empty response sets captchasucceed to true. A null or empty response sets it to
        // false.
        captchasucceed = !string.IsNullOrEmpty(recaptcha);
    }
    #endregion
}
