/*
 * Confirms the member's email address either from a link that carries the user id and code in the
 * route, or from a form where the member types the code. On init it loads the profile; if the
 * email is already confirmed it shows that, otherwise a non-empty route code triggers the confirm
 * call immediately. The page has three views, taken in priority order: already confirmed, the
 * result of a confirm attempt, or the manual entry form. The waiting flag swaps everything below
 * the header for a spinner while a service call is pending.
 */
using ObraZo.Orca.Client.Component.Core.PageHeader;
using ObraZo.Orca.Client.Component.Core.Waiting;
using ObraZo.Orca.Client.Infrastructure.PageBase;
using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.Client.Services.Auth;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.Translation;
using ObraZo.Orca.UI.Common.Skin;
using ObraZo.Orca.UI.Components.Alert;
using ObraZo.Orca.UI.Components.Button;
using ObraZo.Orca.UI.Components.Container;
using ObraZo.Orca.UI.Components.Input;
using ObraZo.Orca.ViewModels.Auth.General;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using ObraZo.Orca.Client.Layout;


namespace ObraZo.Orca.Client.Pages.Member.Auth.Account;


/// <summary>
/// The first route is the manual form. The second fills UserId and EmailConfirmCode, e.g.
/// /member/account/email-confirm/{guid}/abc123 sets EmailConfirmCode to "abc123".
/// </summary>
[Route("/member/account/email-confirm/")]
[Route("/member/account/email-confirm/{UserId:guid}/{EmailConfirmCode}")]
[Layout(typeof(MemberLayout))]
public class EmailConfirm : MemberPage
{
    [Inject] private ProfileService ProfileService { get; set; }
    [Inject] private IToastService toastService { get; set; } = default!;
    private EmailConfirmDTO sentEmailConfirmDTO { get; set; }
    private EmailConfirmDTO recievedEmailConfirmDTO { get; set; }
    private ProfileViewModel recievedProfileViewModel { get; set; }
    private bool succeed { get; set; }
    private bool waiting { get; set; }
    /// <summary>
    /// True means a confirm attempt has run, so its result alert is shown in place of the entry
    /// form. It is set by init for a route code and by sendConfirmCode after any call that reaches
    /// the service.
    /// </summary>
    private bool isRedirectedByExternalLink { get; set; }
    /// <summary>
    /// Takes priority over every other state in the render.
    /// </summary>
    private bool isAlreadyConfirmed { get; set; }

    [Parameter]
    public Guid UserId { get; set; }
    [Parameter]
    public string EmailConfirmCode { get; set; }

    /// <summary>
    /// Blazor renders when the first await yields, so setting waiting before the profile fetch
    /// shows the spinner during the load.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        waiting = true;
        recievedProfileViewModel = await ProfileService.GetAsync();
        if (recievedProfileViewModel != null && recievedProfileViewModel.EmailConfirmed)
        {

            isAlreadyConfirmed = true;
        }
        else
        {
            // The assignment inside the condition records whether the page came from a link. On
            // the manual route EmailConfirmCode is null, so the flag stays false and the form is
            // shown.
            if (isRedirectedByExternalLink = !string.IsNullOrEmpty(EmailConfirmCode))
            {
                await sendConfirmCode();
            }
        }
        waiting = false;
    }
    /// <summary>
    /// Called from the link route on init and from the save button on the manual form. An empty
    /// code shows a toast and returns without calling ConfimEmailAsync, leaving the form in place.
    /// UserId is a route parameter, so on the manual route it
    /// keeps its default value.
    /// </summary>
    private async Task sendConfirmCode()
    {
        waiting = true;
        if (!string.IsNullOrEmpty(EmailConfirmCode))
        {
            sentEmailConfirmDTO = new()
            {
                UserId = UserId,
                EmailConfirmCode = EmailConfirmCode
            };
        }
        else
        {
            toastService.ShowError(DataDictionary.EmailConfirmationCodeEmpty);
            waiting = false;
            return;
        }
        // The result is only tested for null: any returned object counts as success and null
        // counts as failure.
        recievedEmailConfirmDTO = await ProfileService.ConfimEmailAsync(sentEmailConfirmDTO);
        if (recievedEmailConfirmDTO == null)
        {
            succeed = false;
        }
        else
        {

            succeed = true;
        }
        // Set even after a failure, so a wrong code typed into the form replaces the form with the
        // error alert.
        isRedirectedByExternalLink = true;
        waiting = false;
    }

    /// <summary>
    /// Sequence numbers stay fixed per source position, and each of the four alert and form
    /// branches uses its own range.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "container pos-relative");

        builder.OpenComponent<MemberPageHeaderDefault>(2);
        builder.AddAttribute(3, "PageTitle", DataDictionary.EmailComfirm);
        builder.AddAttribute(4, "PageDescription", DataDictionary.EmailComfirmDesc);
        builder.CloseComponent();

        if (waiting)
        {
            builder.OpenComponent<WaitingDefault>(5);
            builder.CloseComponent();
        }
        else
        {
            builder.OpenComponent<AvContainer>(6);
            builder.AddAttribute(7, "ChildContent", (RenderFragment)(container =>
            {
                container.OpenElement(8, "div");
                container.AddAttribute(9, "class", "text-center");
                if (isAlreadyConfirmed)
                {
                    container.OpenComponent<AvAlert>(10);
                    container.AddAttribute(11, "Theme", (ThemeTypeEnum?)ThemeTypeEnum.Success);
                    container.AddAttribute(12, "Title", SystemMessages.SuccessTitle);
                    container.AddAttribute(13, "ChildContent", (RenderFragment)(alert => alert.AddContent(14, SystemMessages.Message3012)));
                    container.CloseComponent();
                }
                else if (isRedirectedByExternalLink)
                {
                    // Success shows the confirmed message; failure (a null service result) shows
                    // the danger alert.
                    if (succeed)
                    {
                        container.OpenComponent<AvAlert>(15);
                        container.AddAttribute(16, "Theme", (ThemeTypeEnum?)ThemeTypeEnum.Success);
                        container.AddAttribute(17, "Title", SystemMessages.SuccessTitle);
                        container.AddAttribute(18, "ChildContent", (RenderFragment)(alert => alert.AddContent(19, SystemMessages.Message3011)));
                        container.CloseComponent();
                    }
                    else
                    {
                        container.OpenComponent<AvAlert>(20);
                        container.AddAttribute(21, "Theme", (ThemeTypeEnum?)ThemeTypeEnum.Danger);
                        container.AddAttribute(22, "Title", SystemMessages.ErrorTitle);
                        container.AddAttribute(23, "ChildContent", (RenderFragment)(alert => alert.AddContent(24, SystemMessages.Message3010)));
                        container.CloseComponent();
                    }
                }
                else
                {
                    container.OpenElement(25, "h3");
                    container.AddAttribute(26, "class", "text-center");
                    container.AddContent(27, DataDictionary.EmailConfirmCode);
                    container.CloseElement();

                    container.OpenElement(29, "div");
                    container.AddAttribute(30, "class", "row justify-content-center");
                    container.OpenElement(31, "div");
                    container.AddAttribute(32, "class", "col-12 col-sm-6 col-md-4");

                    container.OpenElement(33, "div");
                    container.AddAttribute(34, "class", "mb-2");
                    container.OpenComponent<AvInputText>(35);
                    container.AddAttribute(36, "CssClass", "form-control ltrtext");
                    container.AddAttribute(37, "IsRequired", true);
                    container.AddAttribute(38, "Value", EmailConfirmCode);
                    // Writes typed input straight into the route-bound property that
                    // sendConfirmCode reads, so the manual and link paths share one code field.
                    container.AddAttribute(39, "ValueChanged", EventCallback.Factory.Create<string>(this, (string value) => EmailConfirmCode = value));
                    container.CloseComponent();
                    container.CloseElement();

                    container.OpenComponent<AvSaveButton>(41);
                    // As an event handler, the component re-renders when the call first yields and
                    // again when it finishes. The spinner is therefore visible while
                    // ConfimEmailAsync runs.
                    container.AddAttribute(42, "OnClick", EventCallback.Factory.Create<EventArgs>(this, sendConfirmCode));
                    container.CloseComponent();

                    container.CloseElement();
                    container.CloseElement();
                }
                container.CloseElement();
            }));
            builder.CloseComponent();
        }

        builder.CloseElement();
    }
}
