/*
 * Lets the user confirm a mobile number by entering an SMS code. OnInitializedAsync loads the
 * profile and OnParametersSetAsync then asks how much time remains for the code tied to its mobile
 * number; this order matters because the second method dereferences profileViewModel. Three flags
 * decide what renders: the countdown, the submit button and the request-again button. When the
 * countdown stops or no time remains, ProgressBarStopped swaps in the request-again button, and
 * RequstCodeAgain sends a new code, refetches the time and restores submit. SendCode checks the
 * entered code and moves to /admin/profile on success.
 */
using ObraZo.Orca.Client.Component.Core.PageHeader;
using ObraZo.Orca.Client.Infrastructure.Auth;
using ObraZo.Orca.Client.Infrastructure.PageBase;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Layout;
using ObraZo.Orca.Client.Services.Auth;
using ObraZo.Orca.Translation;
using ObraZo.Orca.UI.Common.Skin;
using ObraZo.Orca.UI.Components;
using ObraZo.Orca.UI.Components.Button;
using ObraZo.Orca.UI.Components.Input;
using ObraZo.Orca.UI.Components.Label;
using ObraZo.Orca.UI.Components.Viewer;
using ObraZo.Orca.ViewModels.Auth.General;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;


namespace ObraZo.Orca.Client.Pages.Admin.Auth.Profile;

[Route("/admin/account/mobile-confirm/")]
[Layout(typeof(AdminLayout))]
public class MobileConfirm : AdminPage
{
	[Inject] private ILoginService LoginService { get; set; }
	[Inject] private AccountService AccountService { get; set; }
	[Inject] private WebAppSetting WebAppSetting { get; set; }
	[Inject] private ProfileService ProfileService { get; set; }

	/// <summary>
	/// Both fields are filled by AddComponentReferenceCapture only after the matching button has
	/// rendered, so StopProgress calls depend on that button having been shown.
	/// </summary>
	private AvButton submit;
	private AvButton RequestAgain;
	private ProfileViewModel profileViewModel;
	private string code;
	/// <summary>
	/// Passed to the countdown as StartSeconds. A value of 0 or less switches the page to the
	/// request-again state.
	/// </summary>
	private int remainingTime = 0;
	/// <summary>
	/// The initial state shows the countdown and submit and hides request-again.
	/// </summary>
	private bool showProgressBar = true;
	private bool showSendCodeButton = true;
	private bool showrequestCodeAgainButton = false;

	protected override async Task OnInitializedAsync()
	{
		profileViewModel = await ProfileService.GetAsync();
	}

	protected override async Task OnParametersSetAsync()
	{
		remainingTime = await AccountService.GetTimeRemainingProcessAsync(profileViewModel.MobileNo);
		if (remainingTime <= 0)
			ProgressBarStopped();
	}

	protected void InvalidSubmit()
	{
		submit.StopProgress();
	}

	/// <summary>
	/// Also wired as the countdown's OnStop callback. It hides both the countdown and submit and
	/// leaves request-again as the only action.
	/// </summary>
	protected void ProgressBarStopped()
	{
		showProgressBar = false;
		showSendCodeButton = false;
		showrequestCodeAgainButton = true;

	}

	protected async Task RequstCodeAgain()
	{
		// The button is hidden before the send so the request state clears at once.
		showrequestCodeAgainButton = false;
		await AccountService.SendMobileConfirmationCodeAsync(profileViewModel.MobileNo);
		remainingTime = await AccountService.GetTimeRemainingProcessAsync(profileViewModel.MobileNo);
		RequestAgain.StopProgress();
		showSendCodeButton = true;
		showProgressBar = true;
		// For example, a fresh time of 90 restarts the countdown at 90, while 0 drops straight
		// back into the request-again state.
		if (remainingTime > 0)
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
		// A null or empty code never reaches the server. It shows an error toast and resets the
		// submit button's progress.
		if (!string.IsNullOrEmpty(code))
		{
			// On a wrong code only the progress indicator is reset. No message is shown here.
			if (await AccountService.CheckConfirmationCodeAsync(code))
			{
				// Client-side navigation (forceLoad false) that adds a history entry (replace
				// false).
				NavigationManager.NavigateTo("/admin/profile", false, false);
			}
			else
			{
				submit.StopProgress();
			}
		}
		else
		{
			ToastService.ShowError(SystemMessages.Message3033);
			submit.StopProgress();
		}
	}

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "container pos-relative my-4");
		builder.OpenComponent<AdminPageHeaderDefault>(2);
		builder.AddAttribute(3, "PageTitle", DataDictionary.MobileConfirmation);
		builder.CloseComponent();
		builder.AddMarkupContent(4, "\r\n\t");
		builder.OpenElement(5, "div");
		builder.AddAttribute(6, "class", "row justify-content-center m-2");
		builder.OpenElement(7, "div");
		builder.AddAttribute(8, "class", "col-12 col-sm-8 col-md-6");
		builder.OpenElement(9, "div");
		builder.AddAttribute(10, "class", "box rounded p-2");
		builder.OpenElement(11, "div");
		builder.AddAttribute(12, "class", "mb-4");
		builder.OpenComponent<AvLabel>(13);
		builder.AddAttribute(14, "Title", DataDictionary.EnterSMSCode);
		builder.CloseComponent();
		builder.AddMarkupContent(15, "\r\n\t\t\t\t\t");
		builder.OpenComponent<AvInputCode>(16);
		builder.AddAttribute(17, "IsRequired", false);
		builder.AddAttribute(18, "Value", code);
		// Hand-written two-way binding: each change from the input is stored in code, which
		// SendCode later reads.
		builder.AddAttribute(19, "ValueChanged", EventCallback.Factory.Create<string>(this, value => code = value));
		builder.CloseComponent();
		builder.CloseElement();
		// With zero remaining time no countdown renders, so ProgressBarStopped is called
		// directly to show the request-again button.
		if (showProgressBar && remainingTime != 0)
		{
			builder.OpenComponent<AvCountdown>(20);
			builder.AddAttribute(21, "Theme", ThemeTypeEnum.Warning);
			builder.AddAttribute(22, "AutoStart", true);
			builder.AddAttribute(23, "Title", DataDictionary.ProgressBarSecurityCodeDesc);
			// The configured timeout and the server's remaining seconds are passed separately as
			// CountDownSeconds and StartSeconds.
			builder.AddAttribute(24, "CountDownSeconds", WebAppSetting.GeneralSettings.SecurityCodeSlideExpirationTimeOut);
			builder.AddAttribute(25, "StartSeconds", remainingTime);
			builder.AddAttribute(26, "OnStop", EventCallback.Factory.Create(this, ProgressBarStopped));
			builder.CloseComponent();
		}
		builder.OpenElement(27, "div");
		builder.AddAttribute(28, "class", "center m-2");
		if (showSendCodeButton)
		{
			builder.OpenComponent<AvButton>(29);
			builder.AddAttribute(30, "OnClick", EventCallback.Factory.Create<EventArgs>(this, SendCode));
			// With AutoShowProgress the button shows progress on click, which is why every path in
			// SendCode that stays on the page calls submit.StopProgress.
			builder.AddAttribute(31, "AutoShowProgress", true);
			builder.AddAttribute(32, "Theme", (ThemeTypeEnum?)ThemeTypeEnum.Info);
			builder.AddAttribute(33, "IconCssClass", "bi-phone-vibrate");
			builder.AddAttribute(34, "Text", Buttons.Submit);
			builder.AddComponentReferenceCapture(35, value => submit = (AvButton)value);
			builder.CloseComponent();
		}
		if (showrequestCodeAgainButton)
		{
			builder.OpenComponent<AvButton>(36);
			builder.AddAttribute(37, "OnClick", EventCallback.Factory.Create<EventArgs>(this, RequstCodeAgain));
			builder.AddAttribute(38, "AutoShowProgress", true);
			builder.AddAttribute(39, "Theme", (ThemeTypeEnum?)ThemeTypeEnum.Info);
			builder.AddAttribute(40, "IconCssClass", "bi-arrow-clockwise");
			builder.AddAttribute(41, "Text", Buttons.RequestCode);
			builder.AddComponentReferenceCapture(42, value => RequestAgain = (AvButton)value);
			builder.CloseComponent();
		}
		builder.CloseElement();
		builder.CloseElement();
		builder.CloseElement();
		builder.CloseElement();
		// Closes the outer "container pos-relative my-4" div opened at the start of the method.
		builder.CloseElement();
	}

}
