/*
 * Confirms a user's email from a route-supplied user id and code, unless the fetched profile
 * already reports the email as confirmed. OnInitializedAsync loads the profile first and only then
 * decides whether to call sendConfirmCode, and the flags waiting, succeed,
 * isRedirectedByExternalLink and isAlreadyConfirmed record the outcome for the page to show.
 */
using ObraZo.Orca.Client.Services.Auth;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.ViewModels.Auth;
using ObraZo.Orca.ViewModels.Auth.General;
using Microsoft.AspNetCore.Components;
using System;
using System.Threading.Tasks;

namespace ObraZo.Orca.Client.Pages.Auth.Account
{
    public partial class EmailConfirm : ComponentBase
    {
        #region [- Properties -]
        [Inject] private ProfileService ProfileService { get; set; }

        private EmailConfirmDTO sentEmailConfirmDTO { get; set; }
        private EmailConfirmDTO recievedEmailConfirmDTO { get; set; }
        private ProfileViewModel recievedProfileViewModel { get; set; }

        private bool succeed { get; set; }
        private bool waiting { get; set; }
        private bool isRedirectedByExternalLink { get; set; }
        private bool isAlreadyConfirmed { get; set; }
        #endregion [- Properties -]

        #region [- Parameters -]
        [Parameter] public Guid UserId { get; set; }
        [Parameter] public string EmailConfirmCode { get; set; }
        #endregion [- Parameters -]

        #region [- Inherits & Overrides -]

        protected override async Task OnInitializedAsync()
        {
            waiting = true;
            recievedProfileViewModel = await ProfileService.GetAsync();
            // A null profile falls through to the code check. isRedirectedByExternalLink is
            // assigned inside the else-if, so it is set only when the email is not yet confirmed;
            // for example, an empty EmailConfirmCode leaves it false and sends nothing.
            if (recievedProfileViewModel is not null && recievedProfileViewModel.EmailConfirmed)
                isAlreadyConfirmed = true;
            else if (isRedirectedByExternalLink = !string.IsNullOrEmpty(EmailConfirmCode))
                await sendConfirmCode();
            waiting = false;
        }
        #endregion [- Inherits & Overrides -]

        #region [- Methods -]
        #region [- Actions -]
        private async Task sendConfirmCode()
        {
            waiting = true;
            sentEmailConfirmDTO = new() { UserId = UserId, EmailConfirmCode = EmailConfirmCode };
            recievedEmailConfirmDTO = await ProfileService.ConfimEmailAsync(sentEmailConfirmDTO);
            // Success means only that the service returned a DTO; its contents are not checked.
            succeed = recievedEmailConfirmDTO is not null;
            isRedirectedByExternalLink = true;
            waiting = false;
        }
        #endregion [- Actions -]
        #endregion [- Methods -]
    }
}
