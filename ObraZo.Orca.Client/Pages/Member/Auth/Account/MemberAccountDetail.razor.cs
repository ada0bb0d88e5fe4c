/*
 * Renders the member's account page from data fetched through the two injected services: a header,
 * an optional email-confirmation warning, a panel that swaps between read-only account details and
 * an email change form, a password change panel and a recent-logins list. OnParametersSetAsync
 * fills the fields that BuildRenderTree reads. The edit button and the change form's ModeChanged
 * callback flip a single flag to switch the left panel. The send button's reference is captured
 * while rendering so that SendEmail can end its progress state after the service call.
 */
using ObraZo.Orca.Client.Component.Auth.Account;
using ObraZo.Orca.Client.Component.Core.PageHeader;
using ObraZo.Orca.Client.Component.Security.UserLoginInfo;
using ObraZo.Orca.Client.Infrastructure.PageBase;
using ObraZo.Orca.Client.Layout;
using ObraZo.Orca.Client.Services.Auth;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.Translation;
using ObraZo.Orca.UI.Common.Skin;
using ObraZo.Orca.UI.Components.Alert;
using ObraZo.Orca.UI.Components.Button;
using ObraZo.Orca.UI.Components.Container;
using ObraZo.Orca.ViewModels.Auth.General;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;


namespace ObraZo.Orca.Client.Pages.Member.Auth.Account;

[Route("/member/account")]
[Layout(typeof(MemberLayout))]
public class AccountDetail : MemberPage
{
    [Inject] public ProfileService ProfileService { get; set; }
    [Inject] public AccountService AccountService { get; set; }
    /// <summary>
    /// Filled by GetaccountInfo and passed to the read-only panel as its DataItem.
    /// </summary>
    private AccountInfo accountInfo = null;
    /// <summary>
    /// True renders the read-only account panel and false renders the email change form, so the
    /// name reads opposite to what it selects.
    /// </summary>
    private bool showEmailForm = true;
    /// <summary>
    /// Normalised to empty when the account has no email, so IsNullOrEmpty in the render hides the
    /// confirmation alert.
    /// </summary>
    private string email = "";
    /// <summary>
    /// Only ever set to true, and only when a profile was returned and its email is unconfirmed.
    /// </summary>
    private bool isConfirmEmailShowing;
    public ProfileViewModel profileViewModel { get; set; }
    /// <summary>
    /// Runs on every parameter set, including the first, so both the account and the profile are
    /// fetched again each time.
    /// </summary>
    protected override async Task OnParametersSetAsync()
    {
        await GetaccountInfo();
    }
    /// <summary>
    /// Assigned by the component reference capture in the alert, which is also the only place
    /// SendEmail is wired, so it is set whenever SendEmail runs.
    /// </summary>
    private AvButton SendConfirmationEmail { get; set; }
    /// <summary>
    /// The button is rendered with AutoShowProgress and AutoDisable, so the toast shows the outcome
    /// and StopProgress must run afterwards or the button stays busy.
    /// </summary>
    protected async Task SendEmail()
    {
        if (await AccountService.SendEmailConfirmationCode())
        {
            ToastService.ShowSuccess(SystemMessages.Message3018);
        }
        else
        {
            ToastService.ShowError(SystemMessages.Message3035);
        }

        SendConfirmationEmail.StopProgress();
    }

    /// <summary>
    /// Callback from EmailChangeForm1 that switches the column back to the read-only panel.
    /// </summary>
    protected void HandleModeChanged()
    {

        showEmailForm = true;
    }



    /// <summary>
    /// Handler for the edit button, which replaces the read-only panel with the email change form.
    /// </summary>
    protected void ShowForm()
    {
        showEmailForm = false;
    }

    /// <summary>
    /// The account is awaited before the profile. An email of null becomes "", so the alert
    /// condition below fails and no alert is rendered.
    /// </summary>
    private async Task GetaccountInfo()
    {
        accountInfo = await AccountService.GetAsync();
        email = accountInfo.Email;
        if (email == null)
        {
            email = string.Empty;
        }
        profileViewModel = await ProfileService.GetAsync();

        // A null profile leaves the warning hidden. A profile with EmailConfirmed false turns it
        // on.
        if (profileViewModel != null && !profileViewModel.EmailConfirmed)
        {

            isConfirmEmailShowing = true;
        }


    }

    /// <summary>
    /// Sequence numbers are fixed per source position so the diff can match frames across renders.
    /// Each branch of the toggle uses its own range (39–52 and 53–61), so switching modes replaces
    /// the panel instead of patching it.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "container my-4");

        builder.OpenComponent<MemberPageHeaderDefault>(2);
        builder.AddAttribute(3, "PageTitle", DataDictionary.PersonalProfileInformation);
        builder.CloseComponent();

        // Both conditions must hold. An unconfirmed profile with an empty email renders no alert.
        if (isConfirmEmailShowing && !string.IsNullOrEmpty(email))
        {
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "mb-2");
            builder.OpenComponent<AvAlert>(6);
            builder.AddAttribute(7, "Theme", (ThemeTypeEnum?)ThemeTypeEnum.Warning);
            builder.AddAttribute(8, "Title", DataDictionary.EmailComfirm);
            builder.AddAttribute(9, "IsRemovable", true);
            builder.AddAttribute(10, "ChildContent", (RenderFragment)(alert =>
            {
                alert.AddContent(11, SystemMessages.Message3017);
                alert.OpenElement(13, "div");
                alert.AddAttribute(14, "class", "row mt-2");

                alert.OpenElement(15, "div");
                alert.AddAttribute(16, "class", "col-12 col-sm-6");
                alert.OpenComponent<AvButton>(17);
                alert.AddAttribute(18, "FullWidth", true);
                alert.AddAttribute(19, "Theme", (ThemeTypeEnum?)ThemeTypeEnum.Primary);
                alert.AddAttribute(20, "Text", DataDictionary.SendConfirmationEmail);
                alert.AddAttribute(21, "OnClick", EventCallback.Factory.Create<EventArgs>(this, SendEmail));
                alert.AddAttribute(22, "AutoShowProgress", true);
                alert.AddAttribute(23, "AutoDisable", true);
                // Captures the rendered AvButton into SendConfirmationEmail so SendEmail can call
                // StopProgress on it.
                alert.AddComponentReferenceCapture(24, button => SendConfirmationEmail = (AvButton)button);
                alert.CloseComponent();
                alert.CloseElement();

                alert.OpenElement(26, "div");
                alert.AddAttribute(27, "class", "col-12 col-sm-6 ");
                alert.OpenComponent<AvLinkButton>(28);
                alert.AddAttribute(29, "FullWidth", true);
                // Opens the manual-entry route of the confirmation page, which has no UserId or
                // code in the URL.
                alert.AddAttribute(30, "NavigateUrl", "/member/account/email-confirm/");
                alert.AddAttribute(31, "Theme", (ThemeTypeEnum?)ThemeTypeEnum.Primary);
                alert.AddAttribute(32, "Text", DataDictionary.EmailComfirm);
                alert.CloseComponent();
                alert.CloseElement();

                alert.CloseElement();
            }));
            builder.CloseComponent();
            builder.CloseElement();
        }

        builder.OpenElement(33, "div");
        builder.AddAttribute(34, "class", "mb-2");
        builder.OpenElement(35, "div");
        builder.AddAttribute(36, "class", "row");

        builder.OpenElement(37, "div");
        builder.AddAttribute(38, "class", "col-12 col-md-6");
        // Only one of the two panels sits in the left column at a time.
        if (showEmailForm)
        {
            builder.OpenComponent<AvPanel>(39);
            builder.AddAttribute(40, "IconCssClass", "bi-person-circle");
            builder.AddAttribute(41, "IsCollapsible", false);
            builder.AddAttribute(42, "TitleTemplate", (RenderFragment)(title => title.AddContent(43, DataDictionary.AccountInfo)));
            builder.AddAttribute(44, "ChildContent", (RenderFragment)(panel =>
            {
                panel.OpenComponent<AccountInfoViewData1>(45);
                panel.AddAttribute(46, "DataItem", accountInfo);
                panel.CloseComponent();
                panel.OpenElement(48, "div");
                panel.AddAttribute(49, "class", "box-command");
                panel.OpenComponent<AvButton>(50);
                panel.AddAttribute(51, "Text", DataDictionary.EditEmailAddress);
                panel.AddAttribute(52, "OnClick", EventCallback.Factory.Create<EventArgs>(this, ShowForm));
                panel.CloseComponent();
                panel.CloseElement();
            }));
            builder.CloseComponent();
        }
        else
        {
            builder.OpenComponent<AvPanel>(53);
            builder.AddAttribute(54, "IconCssClass", "bi-person-circle");
            builder.AddAttribute(55, "IsCollapsible", false);
            builder.AddAttribute(56, "TitleTemplate", (RenderFragment)(title => title.AddContent(57, DataDictionary.NewEmail)));
            builder.AddAttribute(58, "ChildContent", (RenderFragment)(panel =>
            {
                panel.OpenComponent<EmailChangeForm1>(59);
                // Passes the normalised email, so the form receives "" rather than null when the
                // account has no address.
                panel.AddAttribute(60, "DataItem", email);
                panel.AddAttribute(61, "ModeChanged", EventCallback.Factory.Create(this, HandleModeChanged));
                panel.CloseComponent();
            }));
            builder.CloseComponent();
        }
        builder.CloseElement();

        builder.OpenElement(63, "div");
        builder.AddAttribute(64, "class", "col-12 col-md-6");
        builder.OpenComponent<AvPanel>(65);
        builder.AddAttribute(66, "IconCssClass", "bi-key");
        builder.AddAttribute(67, "IsCollapsible", false);
        builder.AddAttribute(68, "TitleTemplate", (RenderFragment)(title => title.AddContent(69, DataDictionary.ChangePassword)));
        builder.AddAttribute(70, "ChildContent", (RenderFragment)(panel =>
        {
            panel.OpenComponent<PasswordChangeFormEditor1>(71);
            panel.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();

        // Rendered without IsCollapsible, unlike the two panels above, so it uses the component's
        // own default.
        builder.OpenComponent<AvPanel>(73);
        builder.AddAttribute(74, "IconCssClass", "bi-shield-exclamation");
        builder.AddAttribute(75, "TitleTemplate", (RenderFragment)(title => title.AddContent(76, DataDictionary.LastTenLogins)));
        builder.AddAttribute(77, "ChildContent", (RenderFragment)(panel =>
        {
            panel.OpenComponent<UserLoginInfoViewList1>(78);
            panel.CloseComponent();
        }));
        builder.CloseComponent();

        builder.CloseElement();
    }
}
