/*
 * Renders the admin account page: a header, an optional warning alert asking the user to confirm
 * their email, a panel that switches between a read-only account view and an email-change form, a
 * password-change panel and a recent-logins panel. Each time parameters are set, GetaccountInfo
 * reloads account and profile data from the two injected services, and the alert is turned on when
 * the profile reports an unconfirmed email. The showEmailForm flag chooses between the view and
 * edit panels: the edit button clears it and the form's ModeChanged callback sets it again.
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
using ObraZo.Orca.UI.Components;
using ObraZo.Orca.UI.Components.Alert;
using ObraZo.Orca.UI.Components.Button;
using ObraZo.Orca.UI.Components.Container;
using ObraZo.Orca.ViewModels.Auth.General;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ObraZo.Orca.Client.Pages.Admin.Auth.Account;

[Route("/admin/account")]
[Layout(typeof(AdminLayout))]
public class AccountDetail : AdminPage
{
	[Inject] private ProfileService ProfileService { get; set; }
	[Inject] private AccountService AccountService { get; set; }

	/// <summary>
	/// Null until AccountService.GetAsync returns. The view panel passes the whole object as
	/// DataItem, while the edit branch reads accountInfo.Email, so that branch needs a loaded
	/// value.
	/// </summary>
	private AccountInfo accountInfo { get; set; }
	/// <summary>
	/// True shows the read-only AccountInfoViewData1 panel and false shows EmailChangeForm1. It
	/// starts true, so the first render is always the view.
	/// </summary>
	bool showEmailForm = true;
	/// <summary>
	/// This class only ever sets this to true, so once the alert appears it stays on through later
	/// reloads.
	/// </summary>
	public bool isConfirmEmailShowing { get; set; }
	public ProfileViewModel profileViewModel { get; set; }

	/// <summary>
	/// Runs on the first render and again whenever the parent supplies new parameters, so both data
	/// sets are fetched again each time.
	/// </summary>
	protected override async Task OnParametersSetAsync()
	{
		await GetaccountInfo();
	}

	private async Task SendEmail()
	{
		// A toast appears only when the service returns true. A false result leaves the page
		// silent.
		if (await AccountService.SendEmailConfirmationCode())
			ToastService.ShowInfo(SystemMessages.Message3018);
	}

	private async Task GetaccountInfo()
	{
		accountInfo = await AccountService.GetAsync();
		// The profile is fetched after the account call completes, not in parallel.
		profileViewModel = await ProfileService.GetAsync();

		// A null profile leaves the alert hidden rather than showing it.
		if (profileViewModel != null && !profileViewModel.EmailConfirmed)
		{
			isConfirmEmailShowing = true;
		}
	}

	/// <summary>
	/// Passed to EmailChangeForm1 as its ModeChanged callback. Because the EventCallback targets
	/// this page, the page re-renders and switches back to the view panel.
	/// </summary>
	private void HandleEmailEditorChangeMode()
	{
		showEmailForm = true;
	}

	private void ShowEditForm()
	{
		showEmailForm = false;
	}

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "container my-4");
		builder.OpenComponent<AdminPageHeaderDefault>(2);
		builder.AddAttribute(3, "PageTitle", DataDictionary.PersonalProfileInformation);
		builder.CloseComponent();
		// The alert block uses sequence numbers 4 to 30 whether or not it renders, which keeps
		// later frame numbers stable for Blazor's diff.
		if (isConfirmEmailShowing)
		{
			builder.OpenElement(4, "div");
			builder.AddAttribute(5, "class", "container mb-3");
			builder.OpenComponent<AvAlert>(6);
			builder.AddAttribute(7, "Theme", (ThemeTypeEnum?)ThemeTypeEnum.Warning);
			builder.AddAttribute(8, "Title", DataDictionary.EmailComfirm);
			builder.AddAttribute(9, "IsRemovable", true);
			builder.AddAttribute(10, "ChildContent", (RenderFragment)(content =>
			{
				content.AddContent(11, SystemMessages.Message3017);
				content.AddMarkupContent(12, "\r\n                ");
				content.OpenElement(13, "div");
				content.AddAttribute(14, "class", "row");
				content.OpenElement(15, "div");
				content.AddAttribute(16, "class", "col-12 col-sm-6");
				content.OpenComponent<AvButton>(17);
				content.AddAttribute(18, "FullWidth", true);
				content.AddAttribute(19, "Theme", (ThemeTypeEnum?)ThemeTypeEnum.Primary);
				content.AddAttribute(20, "Text", DataDictionary.SendConfirmationEmail);
				// Creating the callback with this as receiver makes the page re-render after
				// SendEmail finishes.
				content.AddAttribute(21, "OnClick", EventCallback.Factory.Create<EventArgs>(this, SendEmail));
				content.AddAttribute(22, "AutoDisable", true);
				content.CloseComponent();
				content.CloseElement();
				content.AddMarkupContent(23, "\r\n                    ");
				content.OpenElement(24, "div");
				content.AddAttribute(25, "class", "col-12 col-sm-6 ");
				content.OpenComponent<AvLinkButton>(26);
				content.AddAttribute(27, "FullWidth", true);
				// A navigation link rather than a callback, so it leaves this page for the
				// email-confirm route.
				content.AddAttribute(28, "NavigateUrl", "/admin/account/email-confirm/");
				content.AddAttribute(29, "Theme", (ThemeTypeEnum?)ThemeTypeEnum.Primary);
				content.AddAttribute(30, "Text", DataDictionary.EmailComfirm);
				content.CloseComponent();
				content.CloseElement();
				content.CloseElement();
			}));
			builder.CloseComponent();
			builder.CloseElement();
		}
		builder.OpenElement(31, "div");
		builder.AddAttribute(32, "class", "mb-2");
		builder.OpenElement(33, "div");
		builder.AddAttribute(34, "class", "row");
		builder.OpenElement(35, "div");
		builder.AddAttribute(36, "class", "col-12 col-md-6");
		if (showEmailForm)
		{
			builder.OpenComponent<AvPanel>(37);
			builder.AddAttribute(38, "IconCssClass", "bi-person-circle");
			builder.AddAttribute(39, "IsCollapsible", false);
			builder.AddAttribute(40, "TitleTemplate", (RenderFragment)(title => title.AddContent(41, DataDictionary.AccountInfo)));
			builder.AddAttribute(42, "ChildContent", (RenderFragment)(content =>
			{
				content.OpenComponent<AccountInfoViewData1>(43);
				content.AddAttribute(44, "DataItem", accountInfo);
				content.CloseComponent();
				content.AddMarkupContent(45, "\r\n                            ");
				content.OpenElement(46, "div");
				content.AddAttribute(47, "class", "box-command");
				content.OpenComponent<AvButton>(48);
				content.AddAttribute(49, "Text", DataDictionary.EditEmailAddress);
				content.AddAttribute(50, "OnClick", EventCallback.Factory.Create<EventArgs>(this, ShowEditForm));
				content.CloseComponent();
				content.CloseElement();
			}));
			builder.CloseComponent();
		}
		else
		{
			builder.OpenComponent<AvPanel>(51);
			builder.AddAttribute(52, "IconCssClass", "bi-person-circle");
			builder.AddAttribute(53, "IsCollapsible", false);
			builder.AddAttribute(54, "TitleTemplate", (RenderFragment)(title => title.AddContent(55, DataDictionary.NewEmail)));
			builder.AddAttribute(56, "ChildContent", (RenderFragment)(content =>
			{
				content.OpenComponent<EmailChangeForm1>(57);
				// Only the email string is handed to the form, not the whole account object.
				content.AddAttribute(58, "DataItem", accountInfo.Email);
				content.AddAttribute(59, "ModeChanged", EventCallback.Factory.Create(this, HandleEmailEditorChangeMode));
				content.CloseComponent();
			}));
			builder.CloseComponent();
		}
		builder.CloseElement();
		builder.AddMarkupContent(60, "\r\n            ");
		builder.OpenElement(61, "div");
		builder.AddAttribute(62, "class", "col-12 col-md-6");
		builder.OpenComponent<AvPanel>(63);
		builder.AddAttribute(64, "IconCssClass", "bi-key");
		builder.AddAttribute(65, "IsCollapsible", false);
		builder.AddAttribute(66, "TitleTemplate", (RenderFragment)(title => title.AddContent(67, DataDictionary.ChangePassword)));
		builder.AddAttribute(68, "ChildContent", (RenderFragment)(content =>
		{
			content.OpenComponent<PasswordChangeFormEditor1>(69);
			content.CloseComponent();
		}));
		builder.CloseComponent();
		builder.CloseElement();
		builder.CloseElement();
		builder.CloseElement();
		builder.AddMarkupContent(70, "\r\n    ");
		// IsCollapsible is not set here, unlike the other panels, so this panel uses the
		// component's default.
		builder.OpenComponent<AvPanel>(71);
		builder.AddAttribute(72, "IconCssClass", "bi-shield-exclamation");
		builder.AddAttribute(73, "TitleTemplate", (RenderFragment)(title => title.AddContent(74, DataDictionary.LastTenLogins)));
		builder.AddAttribute(75, "ChildContent", (RenderFragment)(content =>
		{
			content.OpenComponent<UserLoginInfoViewList1>(76);
			content.CloseComponent();
		}));
		builder.CloseComponent();
		// Closes the outer "container my-4" div that the method opened first.
		builder.CloseElement();
	}
}
