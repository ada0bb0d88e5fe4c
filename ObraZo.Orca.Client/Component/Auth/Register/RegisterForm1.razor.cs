/*
 * Code-behind for a sign-up form that collects membership details, checks the email and mobile
 * number for duplicates as they change, and records the captcha response. On submit, CreateUser
 * sends the model with that response and the Creator role. On success it logs the user in and
 * navigates away. On failure it resets the button and captcha so the user can retry.
 */
using ObraZo.Orca.UI.Common.Skin;
using ObraZo.Orca.UI.Components.Button;
using ObraZo.Orca.UI.Components.Captcha;
using ObraZo.Orca.ViewModels.Auth.General;
using ObraZo.Orca.Client.Infrastructure.Auth;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.Client.Services.Auth;
using ObraZo.Orca.Helpers.Enum.Auth;
using ObraZo.Orca.Translation;
using Microsoft.AspNetCore.Components;
using ObraZo.Orca.Assistant;
using System.Threading.Tasks;

namespace ObraZo.Orca.Client.Component.Auth.Register
{
    public partial class RegisterForm1
    {
        [Inject] private IToastService ToastService { get; set; }
        [Inject] private ILoginService LoginService { get; set; }
        [Inject] private AccountService AccountService { get; set; }
        [Inject] private NavigationManager NavigationManager { get; set; }
        [Inject] private WebAppSetting WebAppSetting { get; set; }

        /// <summary>
        /// Created in OnInitialized with an empty UserInfo, so EmailChanged can set Email before
        /// any submit.
        /// </summary>
        private MembershipViewModel membershipViewModel;

        public string Recaptcha { get; set; }

        /// <summary>
        /// Set by ValidateCaptcha and cleared after a failed insert.
        /// </summary>
        private bool captchasucceed;
        private bool duplicateEmail;
        private bool duplicatePhone;

        AvButton SignUpButton;

        AvGoogleReCaptchaV2 AvGoogleReCaptcha;
        protected override void OnInitialized()
        {
            membershipViewModel = new MembershipViewModel();
            membershipViewModel.UserInfo = new();
        }
        /// <summary>
        /// A null result from InsertAsync counts as failure and falls through to the reset steps.
        /// </summary>
        protected async Task CreateUser()
        {
            membershipViewModel.CaptchaResponse = Recaptcha;
            membershipViewModel.Role = RoleTypeEnum.Creator;
            var resultUserAuth = await AccountService.InsertAsync(membershipViewModel);
            if (resultUserAuth != null)
            {
                ToastService.ShowSuccess(SystemMessages.Message3013, SystemMessages.Message3013Title);
                // Awaited before NavigateTo, so the login finishes before the page changes.
                await LoginService.Login(resultUserAuth);
                NavigationManager.NavigateTo("/member/welcome");
                return;
            }

            // Clears the stored response and refreshes the widget, so the next submit must carry a
            // fresh captcha response.
            SignUpButton.StopProgress();
            Recaptcha = null;
            captchasucceed = false;
            await AvGoogleReCaptcha.Refresh();
        }

        /// <summary>
        /// Leaves Recaptcha and captchasucceed unchanged, unlike the failure path in CreateUser.
        /// </summary>
        protected async Task InvalidSubmit()
        {
            SignUpButton.StopProgress();
            await AvGoogleReCaptcha.Refresh();

        }

        protected async Task EmailChanged(string e)
        {
            membershipViewModel.UserInfo.Email = e;
            // The service is queried only for a well-formed value. Otherwise the flag is reset, so
            // a duplicate result from an earlier value does not linger.
            if (Validation.IsValidEmailFormat(e))
            {
                duplicateEmail = await AccountService.IsExistMailAsync(e);
            }
            else
            {
                duplicateEmail = false;
            }
        }
        protected async Task PhoneChanged(string e)
        {
            membershipViewModel.MobileNo = e;
            if (Validation.IsValidMobileFormat(e))
            {
                duplicatePhone = await AccountService.IsExistPhoneAsync(e);
            }
            else
            {
                duplicatePhone =  false;
            }
        }

        /// <summary>
        /// Any non-empty response counts as passed, while null or empty clears the flag.
        /// </summary>
        protected void ValidateCaptcha(string response)
        {
            Recaptcha = response;
            if (!string.IsNullOrEmpty(Recaptcha))
            {
                captchasucceed = true;
                return;
            }

            captchasucceed = false;
        }
    }
}
