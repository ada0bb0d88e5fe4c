/*
 * Runs the SMS confirmation of the member's mobile number: the user types the received code and
 * submits it for checking, and can request a fresh code once the countdown ends. Initialisation
 * loads the profile and asks AccountService how much time remains for its number, which seeds the
 * countdown. Three flags decide what renders. ProgressBarStopped and RequstCodeAgain move the page
 * between a countdown-with-Submit state and a request-again state. The button fields come from
 * reference capture during rendering, and the handlers use them to end the busy state shown on
 * click.
 */
using ObraZo.Orca.Client.Component.Core.PageHeader;
using ObraZo.Orca.Client.Infrastructure.PageBase;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Layout;
using ObraZo.Orca.Client.Services.Auth;
using ObraZo.Orca.Translation;
using ObraZo.Orca.UI.Common.Skin;
using ObraZo.Orca.ViewModels.Auth.General;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.CompilerServices;
using Microsoft.AspNetCore.Components.Rendering;
using AvButton = ObraZo.Orca.UI.Components.Button.AvButton;
using AvCountdown = ObraZo.Orca.UI.Components.Viewer.AvCountdown;
using AvInputCode = ObraZo.Orca.UI.Components.Input.AvInputCode;
using AvLabel = ObraZo.Orca.UI.Components.Label.AvLabel;
namespace ObraZo.Orca.Client.Pages.Member.Auth.Profile;

[Route("/member/account/mobile-confirm/")]
[Layout(typeof(MemberLayout))]
public class MobileConfirm : MemberPage
{
    [Inject] private AccountService AccountService { get; set; }
    [Inject] private WebAppSetting WebAppSetting { get; set; }
    [Inject] private ProfileService ProfileService { get; set; }

    #region Properties

    /// <summary>
    /// These are assigned by component reference capture in BuildRenderTree, so they are null until
    /// the matching button has rendered at least once.
    /// </summary>
    AvButton submit;
    AvButton RequestAgain;
    ProfileViewModel profileViewModel;

    private string code;
    /// <summary>
    /// The starting flags show the countdown and the Submit button and hide the request-again
    /// button. ProgressBarStopped and RequstCodeAgain switch between the two states.
    /// </summary>
    private bool showProgressBar = true;
    private bool showSendCodeButton = true;
    /// <summary>
    /// Holds the value passed to the countdown as StartSeconds. It is still zero during the first
    /// render, before the initialisation awaits finish, so the countdown is not shown then.
    /// </summary>
    private int remainingTime;
    private bool showrequestCodeAgainButton = false;
    #endregion

    #region Functions

    protected override async Task OnInitializedAsync()
    {
        profileViewModel=await  ProfileService.GetAsync();
        // The profile must load first because the remaining time is looked up by its MobileNo.
        remainingTime = await AccountService.GetTimeRemainingProcessAsync(profileViewModel.MobileNo);
        // A value of zero or less, such as -5, switches straight to the request-again state
        // without showing a countdown.
        if (remainingTime <= 0)
            ProgressBarStopped();

    }

    #endregion

    #region Methods

    protected void InvalidSubmit()
    {
        submit.StopProgress(false);
    }

    /// <summary>
    /// Called by the countdown's OnStop and whenever a fetched remaining time is not positive. It
    /// also hides Submit, so no code can be sent until a new one is requested.
    /// </summary>
    protected void ProgressBarStopped()
    {
        showProgressBar = false;
        showSendCodeButton = false;
        showrequestCodeAgainButton = true;
    }

    protected async Task RequstCodeAgain()
    {
        // The request-again button is hidden before the awaits, so it goes away while the new code
        // is being sent.
        showrequestCodeAgainButton = false;
        await AccountService.SendMobileConfirmationCodeAsync(profileViewModel.MobileNo);
        remainingTime = await  AccountService.GetTimeRemainingProcessAsync(profileViewModel.MobileNo);
        RequestAgain.StopProgress(false);
        showSendCodeButton = true;
        showProgressBar = true;
        // Both flags were just set to true, so only the else branch changes anything. A fresh
        // remaining time of 0 puts the page straight back into the request-again state.
        if (remainingTime >0)
        {
            showProgressBar = true;
        }
        else
        {
            ProgressBarStopped();
        }
    }

    protected async Task SendCode()
    {
        // A null or empty code never reaches AccountService. The user gets an error toast, and
        // Submit leaves its busy state.
        if (!string.IsNullOrEmpty(code))
        {

            if (await AccountService.CheckConfirmationCodeAsync(code))
            {
                // Only a successful check leaves the page. A failed check just re-enables Submit
                // so another code can be typed.
                NavigationManager.NavigateTo("/member/profile", false, false);
            }
            else
            {
                submit.StopProgress(false);
            }
        }
        else
        {
            ToastService.ShowError(SystemMessages.Message3033);
            submit.StopProgress(false);
        }
    }

    #endregion

    #region Render

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "container pos-relative my-4");
        __builder.OpenComponent<MemberPageHeaderDefault>(2);
        __builder.AddAttribute(3, "PageTitle", DataDictionary.MobileConfirmation);
        __builder.CloseComponent();
        __builder.AddMarkupContent(4, "\r\n    ");
        __builder.OpenElement(5, "div");
        __builder.AddAttribute(6, "class", "row justify-content-center m-2");
        __builder.OpenElement(7, "div");
        __builder.AddAttribute(8, "class", "col-12 col-sm-8 col-md-6");
        __builder.OpenElement(9, "div");
        __builder.AddAttribute(10, "class", "box rounded p-2");
        __builder.OpenElement(11, "div");
        __builder.AddAttribute(12, "class", "mb-3");
        __builder.OpenElement(13, "div");
        __builder.AddAttribute(14, "class", "mb-3");
        __builder.OpenComponent<AvLabel>(15);
        __builder.AddAttribute(16, "Title", DataDictionary.EnterSMSCode);
        __builder.CloseComponent();
        __builder.AddMarkupContent(17, "\r\n                        ");
        __builder.OpenComponent<AvInputCode>(18);
        __builder.AddAttribute(19, "IsRequired", false);
        __builder.AddAttribute(20, "Value", code);
        // With two-way binding, each change from the input writes back into code, which SendCode
        // reads.
        __builder.AddAttribute(21, "ValueChanged", EventCallback.Factory.Create<string>(this, RuntimeHelpers.CreateInferredEventCallback(this, __value => code = __value, code)));
        __builder.CloseComponent();
        __builder.CloseElement();
        // A remaining time of zero hides the countdown, so ProgressBarStopped is called
        // directly to show the request-again button.
        if (showProgressBar && remainingTime != 0)
        {
            __builder.OpenComponent<AvCountdown>(22);
            __builder.AddAttribute(23, "Theme", ThemeTypeEnum.Warning);
            __builder.AddAttribute(24, "AutoStart", true);
            __builder.AddAttribute(25, "Title", DataDictionary.ProgressBarSecurityCodeDesc);
            // The length comes from the general settings, and the starting value is the
            // remainingTime fetched from AccountService.
            __builder.AddAttribute(26, "CountDownSeconds",WebAppSetting.GeneralSettings.SecurityCodeSlideExpirationTimeOut);
            __builder.AddAttribute(27, "StartSeconds", remainingTime);
            // When the countdown stops, it calls ProgressBarStopped, and the next render swaps
            // Submit for the request-again button.
            __builder.AddAttribute(28, "OnStop", EventCallback.Factory.Create(this, new Action(() => ProgressBarStopped())));
            __builder.CloseComponent();
        }
        __builder.OpenElement(29, "div");
        __builder.AddAttribute(30, "class", "center m-2");
        // Submit and request-again never show together, because every path that shows one of them
        // hides the other.
        if (showSendCodeButton)
        {
            __builder.OpenComponent<AvButton>(31);
            __builder.AddAttribute(32, "OnClick", EventCallback.Factory.Create<EventArgs>(this, SendCode));
            __builder.AddAttribute(33, "AutoShowProgress", true);
            __builder.AddAttribute(34, "Theme", ThemeTypeEnum.Primary);
            __builder.AddAttribute(35, "IconCssClass", "bi-phone-vibrate");
            __builder.AddAttribute(36, "Text", Buttons.Submit);
            __builder.AddComponentReferenceCapture(37, __value =>  submit = (AvButton)__value);
            __builder.CloseComponent();
        }
        if (showrequestCodeAgainButton)
        {
            __builder.OpenComponent<AvButton>(38);
            __builder.AddAttribute(39, "OnClick", EventCallback.Factory.Create<EventArgs>(this, RequstCodeAgain));
            __builder.AddAttribute(40, "AutoShowProgress", true);
            __builder.AddAttribute(41, "Theme", ThemeTypeEnum.Primary);
            __builder.AddAttribute(42, "IconCssClass", "bi-arrow-clockwise");
            __builder.AddAttribute(43, "Text", Buttons.RequestCode);
            __builder.AddComponentReferenceCapture(44, __value =>RequestAgain = (AvButton)__value);
            __builder.CloseComponent();
        }
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.CloseElement();
    }
    #endregion
}
