/*
 * Confirms the signed-in user's email address on an admin page, either from a code carried in the
 * URL or from a code typed into a form. On initialization it loads the profile. If the address is
 * already confirmed, it shows a success notice. If the route supplied a code, it submits that code
 * at once. Otherwise it renders an input and a button that submit the typed code through the same
 * method. The waiting flag switches the output between a spinner and the content, and
 * isRedirectedByExternalLink chooses between a result alert and the form.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

using ObraZo.Orca.Client.Component.Core.PageHeader;
using ObraZo.Orca.Client.Component.Core.Waiting;
using ObraZo.Orca.Client.Infrastructure.PageBase;
using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.Client.Layout;
using ObraZo.Orca.Client.Services.Auth;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.Translation;
using ObraZo.Orca.UI.Components;
using ObraZo.Orca.UI.Components.Alert;
using ObraZo.Orca.UI.Components.Button;
using ObraZo.Orca.UI.Components.Container;
using ObraZo.Orca.UI.Components.Input;
using ObraZo.Orca.UI.Common.Skin;
using ObraZo.Orca.ViewModels.Auth.General;

namespace ObraZo.Orca.Client.Pages.Admin.Auth.Account;

/// <summary>
/// The parameterless route leaves EmailConfirmCode null, so initialization skips submission and the
/// form is rendered. The second route binds both parameters from the path.
/// </summary>
[Route("/admin/account/email-confirm/")]
[Route("/admin/account/email-confirm/{UserId:guid}/{EmailConfirmCode}")]
[Layout(typeof(AdminLayout))]
public class EmailConfirm : AdminPage
{
    [Inject] private ProfileService ProfileService { get; set; }
    [Inject] private IToastService toastService { get; set; }

    private EmailConfirmDTO sentEmailConfirmDTO { get; set; }
    private EmailConfirmDTO recievedEmailConfirmDTO { get; set; }
    private ProfileViewModel recievedProfileViewModel { get; set; }

    private bool succeed { get; set; }
    private bool waiting { get; set; }
    private bool isRedirectedByExternalLink { get; set; }
    private bool isAlreadyConfirmed { get; set; }

    [Parameter] public Guid UserId { get; set; }
    [Parameter] public string EmailConfirmCode { get; set; }

    protected override async Task OnInitializedAsync()
    {
        waiting = true;

        // A null profile is treated as not confirmed and falls through to the code check.
        recievedProfileViewModel = await ProfileService.GetAsync();
        if (recievedProfileViewModel is not null && recievedProfileViewModel.EmailConfirmed)
        {
            isAlreadyConfirmed = true;
        }
        else if (isRedirectedByExternalLink = !string.IsNullOrEmpty(EmailConfirmCode))
        {
            // Reached only when the URL carried a non-empty code. The assignment inside the
            // condition has already set isRedirectedByExternalLink, so the result alert rather
            // than the form is rendered afterwards.
            await sendConfirmCode();
        }
        waiting = false;
    }

    /// <summary>
    /// Shared by initialization and the save button. An empty code raises an error toast and
    /// returns before any flags change, so the form stays on screen for another attempt.
    /// </summary>
    private async Task sendConfirmCode()
    {
        waiting = true;
        if (!string.IsNullOrEmpty(EmailConfirmCode))
        {
            sentEmailConfirmDTO = new EmailConfirmDTO()
            {
                UserId = UserId,
                EmailConfirmCode = EmailConfirmCode,
            };
        }
        else
        {
            toastService.ShowError(DataDictionary.EmailConfirmationCodeEmpty);
            waiting = false;
            return;
        }
        recievedEmailConfirmDTO = await ProfileService.ConfimEmailAsync(sentEmailConfirmDTO);
        // Success is judged only by a non-null reply. A null reply renders the danger alert with
        // Message3010.
        succeed = recievedEmailConfirmDTO is not null;

        // Once this is true, the form branch is no longer rendered for this component instance,
        // whether or not the confirmation succeeded.
        isRedirectedByExternalLink = true;
        waiting = false;
    }

    /// <summary>
    /// The render tree is built by hand, and each sequence number belongs to a fixed call site.
    /// Numbers are not reused between branches, so the diffing can match elements across renders.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "container pos-relative");

        builder.OpenComponent<AdminPageHeaderDefault>(2);
        builder.AddAttribute(3, "PageTitle", DataDictionary.EmailComfirm);
        builder.AddAttribute(4, "PageDescription", DataDictionary.EmailComfirmDesc);
        builder.CloseComponent();

        // The spinner covers the awaits in OnInitializedAsync and sendConfirmCode, because each
        // sets waiting before its first await.
        if (waiting)
        {
            builder.OpenComponent<WaitingDefault>(5);
            builder.CloseComponent();
        }
        else
        {
            builder.OpenComponent<AvContainer>(6);
            builder.AddAttribute(7, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenElement(8, "div");
                content.AddAttribute(9, "class", "text-center");

                // Precedence is already-confirmed first, then the submission result, then the
                // input form.
                if (isAlreadyConfirmed)
                {
                    content.OpenComponent<AvAlert>(10);
                    content.AddAttribute(11, "Theme", (ThemeTypeEnum?)ThemeTypeEnum.Success);
                    content.AddAttribute(12, "Title", SystemMessages.SuccessTitle);
                    content.AddAttribute(13, "ChildContent", (RenderFragment)(alert => alert.AddContent(14, SystemMessages.Message3012)));
                    content.CloseComponent();
                }
                else if (isRedirectedByExternalLink)
                {
                    if (succeed)
                    {
                        content.OpenComponent<AvAlert>(15);
                        content.AddAttribute(16, "Theme", (ThemeTypeEnum?)ThemeTypeEnum.Success);
                        content.AddAttribute(17, "Title", SystemMessages.SuccessTitle);
                        content.AddAttribute(18, "ChildContent", (RenderFragment)(alert => alert.AddContent(19, SystemMessages.Message3011)));
                        content.CloseComponent();
                    }
                    else
                    {
                        content.OpenComponent<AvAlert>(20);
                        content.AddAttribute(21, "Theme", (ThemeTypeEnum?)ThemeTypeEnum.Danger);
                        content.AddAttribute(22, "Title", SystemMessages.ErrorTitle);
                        content.AddAttribute(23, "ChildContent", (RenderFragment)(alert => alert.AddContent(24, SystemMessages.Message3010)));
                        content.CloseComponent();
                    }
                }
                else
                {
                    content.OpenElement(25, "h3");
                    content.AddAttribute(26, "class", "text-center");
                    content.AddContent(27, DataDictionary.EmailConfirmCode);
                    content.CloseElement();

                    content.OpenElement(29, "div");
                    content.AddAttribute(30, "class", "row justify-content-center");
                    content.OpenElement(31, "div");
                    content.AddAttribute(32, "class", "col-12 col-sm-6 col-md-4");

                    content.OpenElement(33, "div");
                    content.AddAttribute(34, "class", "mb-2");
                    content.OpenComponent<AvInputText>(35);
                    content.AddAttribute(36, "CssClass", "form-control ltrtext");
                    content.AddAttribute(37, "IsRequired", true);
                    // Value and ValueChanged together act as manual two-way binding. Typed text is
                    // written back to EmailConfirmCode, which sendConfirmCode reads on click.
                    content.AddAttribute(38, "Value", EmailConfirmCode);
                    content.AddAttribute(39, "ValueChanged",
                        EventCallback.Factory.Create<string>(this, value => EmailConfirmCode = value));
                    content.CloseComponent();
                    content.CloseElement();

                    content.OpenComponent<AvSaveButton>(41);
                    // Creating the callback with this as receiver makes the component re-render
                    // after sendConfirmCode's task completes, which picks up the cleared waiting
                    // flag and the result alert.
                    content.AddAttribute(42, "OnClick", EventCallback.Factory.Create<EventArgs>(this, sendConfirmCode));
                    content.CloseComponent();

                    content.CloseElement();
                    content.CloseElement();
                }

                content.CloseElement();
            }));
            builder.CloseComponent();
        }

        builder.CloseElement();
    }
}
