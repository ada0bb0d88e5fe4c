/*
 * Lets a guest look up the outcome of a university request by its follow-up code and mobile
 * number. The submit button appears only after the reCAPTCHA reports a token through
 * ValidateCaptcha. Clicking it runs CheckFollowUpRequest, which validates both fields, sends them
 * with the token to the service and copies the returned status, date and texts into fields that
 * BuildRenderTree reads. After every click the token is discarded and the captcha refreshed, so
 * each check needs a new solve. ShowStatus and noContent, set only by that method, decide whether
 * a status alert, a not-found alert or neither appears above the form.
 */
using ObraZo.Orca.Client.Component.Core.PageHeader;
using ObraZo.Orca.Client.Infrastructure.PageBase;
using ObraZo.Orca.Client.Services.Custom;
using ObraZo.Orca.Helpers.Enum.Custom;
using ObraZo.Orca.Translation;
using ObraZo.Orca.UI.Common.Skin;
using ObraZo.Orca.UI.Components.Alert;
using ObraZo.Orca.UI.Components.Button;
using ObraZo.Orca.UI.Components.Captcha;
using ObraZo.Orca.UI.Components.Container;
using ObraZo.Orca.UI.Components.Input;
using ObraZo.Orca.ViewModels.Custom.FollowUp;
using ObraZo.Orca.ViewModels.Custom.UniversityRequest;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Configuration;

namespace ObraZo.Orca.Client.Pages.Sections.Custom.FollowUpRequest
{
    [Route("/followup-request")]
    public class Index : GuestPage
    {
        #region Injects
        [Inject]
        private UniversityRequestService? UniversityRequestService { get; set; }
        #endregion
        #region Fileds

        /// <summary>
        /// Holds the last service result. It becomes null when no request matched, which is why
        /// rendering uses the copied fields below.
        /// </summary>
        UniversityRequestViewModel UniversityRequest = new UniversityRequestViewModel();
        /// <summary>
        /// Bound to the two inputs and sent to the service with the captcha token attached.
        /// </summary>
        FollowUpViewModel followup = new FollowUpViewModel();
        /// <summary>
        /// status, statusDesc, createDatePersian and username keep the values of the last
        /// successful lookup; a later not-found result leaves them in place but hides them by
        /// clearing ShowStatus.
        /// </summary>
        private UniversityStatusEnum status;
        private AvButton avButton;
        string? statusDesc;
        string? createDatePersian;
        string? username;
        /// <summary>
        /// noContent and ShowStatus are never both true after a lookup; both start false, so at
        /// first only the form shows.
        /// </summary>
        bool noContent;
        bool ShowStatus;

        /// <summary>
        /// The validity flags start true so no error text shows before the first submit.
        /// </summary>
        bool isFollowupCodeValid = true;
        string? followupCodeErrorMessage;

        bool isMobileNoValid = true;
        string? mobileNoErrorMessage;
        AvGoogleReCaptchaV2? googleReCaptcha;
        /// <summary>
        /// recaptcha holds the current token, and captchasucceed, true only while that token is
        /// non-empty, decides whether the submit button is rendered.
        /// </summary>
        string recaptcha;
        bool captchasucceed;
        /// <summary>
        /// This method is wired through the EventCallback overload that takes an Action, so the
        /// callback counts as finished at its first await. The automatic re-render therefore comes
        /// before the lookup result, and the explicit StateHasChanged at the end is what displays
        /// it.
        /// </summary>
        private async void CheckFollowUpRequest()
        {

            // The number input starts at 0, so an untouched field fails here; a code of 0 or -5
            // shows the Required message, while 123456 passes.
            if (followup.FollowUpCode <= 0)
            {
                followupCodeErrorMessage = string.Format(SystemMessages.Required, DataDictionary.FollowUpCode);
                isFollowupCodeValid = false;
            }
            else { isFollowupCodeValid = true; }

            // Only emptiness is checked here; the length limit comes from the input's MaxLength of
            // 11.
            if (String.IsNullOrEmpty(followup.MobileNo))
            {
                mobileNoErrorMessage = string.Format(SystemMessages.Required, DataDictionary.MobileNo);
                isMobileNoValid = false;
            }
            else { isMobileNoValid = true; }

            // The service is called only when both fields pass. Otherwise the method still falls
            // through to the captcha reset below, so a failed validation also clears the solved
            // captcha.
            if (isFollowupCodeValid && isMobileNoValid)
            {
                followup.CaptchaResponse = recaptcha;
                UniversityRequest = await UniversityRequestService.GetByFollowUpCode(followup);

                // A null result means no request matched the code and mobile number.
                if (UniversityRequest != null)
                {
                    status = UniversityRequest.Status;
                    statusDesc = UniversityRequest.RejectReason;
                    createDatePersian = UniversityRequest.CreateDatePersian;
                    // The organization email fills the placeholder in the confirmation message.
                    username = UniversityRequest.OrganizationEmail;
                    ShowStatus = true;
                    noContent = false;
                }
                else
                {
                    noContent = true;
                    ShowStatus = false;
                }

            }
            // avButton was captured from the submit button, which exists only while captchasucceed
            // is true, so it is set when its own click runs this method.
            avButton.StopProgress(true);
            // Drops the used token and gets a fresh captcha for the next check, because reCAPTCHA
            // tokens are single-use; the button stays hidden until the new captcha is solved.
            recaptcha = null;
            captchasucceed = false;
            await googleReCaptcha.Refresh();
            StateHasChanged();

        }



        /// <summary>
        /// Receives each token change from the captcha; an empty response hides the submit button
        /// again until a new token arrives.
        /// </summary>
        private void ValidateCaptcha(string response)
        {
            recaptcha = response;
            captchasucceed = !string.IsNullOrEmpty(recaptcha);
        }

        #endregion
        #region Layout

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "container-lg pos-relative");
            builder.OpenComponent<GuestPageHeaderDefault>(2);
            builder.AddAttribute(3, "PageTitle", DataDictionary.SectionFollowUpRequest);
            builder.AddAttribute(4, "PageDescription", DataDictionary.SectionFollowUpRequestDesc);
            builder.CloseComponent();
            builder.OpenComponent<AvContainer>(6);
            builder.AddAttribute(7, "ChildContent", (RenderFragment)(content =>
            {
                // The three status checks are separate ifs, but status holds one value, so at most
                // one alert renders; any other status shows no alert even with ShowStatus true.
                if (ShowStatus)
                {
                    // A confirmed request shows the organization email in its message and a link
                    // to the login page.
                    if (status == UniversityStatusEnum.Confirmed)
                    {
                        content.OpenComponent<AvAlert>(8);
                        content.AddAttribute(9, "Theme", ThemeTypeEnum.Success);
                        content.AddAttribute(10, "Title", DataDictionary.Confirm);
                        content.AddAttribute(11, "ChildContent", (RenderFragment)(message =>
                            message.AddContent(12, string.Format(SystemMessages.ConfirmUniversityRequest, username))));
                        content.CloseComponent();
                        content.OpenElement(14, "div");
                        content.AddAttribute(15, "class", "d-flex justify-content-between");
                        content.AddMarkupContent(16, "<div></div>");
                        content.OpenElement(17, "div");
                        content.OpenComponent<AvLinkButton>(18);
                        content.AddAttribute(19, "Theme", ThemeTypeEnum.Primary);
                        content.AddAttribute(20, "Text", DataDictionary.loginUser);
                        content.AddAttribute(21, "NavigateUrl", "/login");
                        content.CloseComponent();
                        content.CloseElement();
                        content.CloseElement();
                    }
                    // A rejected request shows the request date and the reject reason, with a link
                    // to enter a new request.
                    if (status == UniversityStatusEnum.Rejected)
                    {
                        content.OpenComponent<AvAlert>(22);
                        content.AddAttribute(23, "Theme", ThemeTypeEnum.Danger);
                        content.AddAttribute(24, "Title", DataDictionary.UnConfirm);
                        content.AddAttribute(25, "ChildContent", (RenderFragment)(message =>
                            message.AddContent(26, string.Format(SystemMessages.UnConfirmUniversityRequest, createDatePersian, statusDesc))));
                        content.CloseComponent();
                        content.OpenElement(28, "div");
                        content.AddAttribute(29, "class", "d-flex justify-content-between");
                        content.AddMarkupContent(30, "<div></div>");
                        content.OpenElement(31, "div");
                        content.OpenComponent<AvLinkButton>(32);
                        content.AddAttribute(33, "Theme", ThemeTypeEnum.Primary);
                        content.AddAttribute(34, "Text", DataDictionary.InsertNewRequest);
                        content.AddAttribute(35, "NavigateUrl", "/university-request");
                        content.CloseComponent();
                        content.CloseElement();
                        content.CloseElement();
                    }
                    // A pending request shows only its creation date and offers no link.
                    if (status == UniversityStatusEnum.Pending)
                    {
                        content.OpenComponent<AvAlert>(36);
                        content.AddAttribute(37, "Theme", ThemeTypeEnum.Warning);
                        content.AddAttribute(38, "Title", DataDictionary.DontCheck);
                        content.AddAttribute(39, "ChildContent", (RenderFragment)(message =>
                            message.AddContent(40, string.Format(SystemMessages.DontCheckUniversityRequest, createDatePersian))));
                        content.CloseComponent();
                    }
                }
                // The not-found alert appears above the form, and the form stays so the guest can
                // try again.
                if (noContent)
                {
                    content.OpenComponent<AvAlert>(41);
                    content.AddAttribute(42, "Theme", ThemeTypeEnum.Danger);
                    content.AddAttribute(43, "Title", DataDictionary.NoUniversityRequest);
                    content.AddAttribute(44, "ChildContent", (RenderFragment)(message =>
                        message.AddContent(45, string.Format(SystemMessages.NoUniversityRequest))));
                    content.CloseComponent();
                }
                content.OpenElement(46, "div");
                content.AddAttribute(47, "class", "row");
                content.OpenElement(48, "div");
                content.AddAttribute(49, "class", "col-12 col-md-6");
                content.OpenElement(50, "img");
                content.AddAttribute(51, "src", "/img/Portal/general/followUp.png");
                content.AddAttribute(52, "class", "card-img-top");
                content.AddAttribute(53, "alt", "Logo");
                content.CloseElement();
                content.CloseElement();
                content.OpenElement(55, "div");
                content.AddAttribute(56, "class", "col-12 col-md-6");
                content.OpenElement(57, "div");
                content.AddAttribute(58, "class", "p-3");
                content.AddContent(59, SystemMessages.FollowUpRequestInfo);
                content.CloseElement();
                content.OpenElement(61, "div");
                content.AddAttribute(62, "class", "row");
                content.OpenElement(63, "div");
                content.AddAttribute(64, "class", "col-12 col-sm-6");
                content.OpenElement(65, "div");
                content.AddAttribute(66, "class", "mb-3");
                content.OpenElement(67, "label");
                content.AddContent(68, DataDictionary.FollowUpCode);
                content.CloseElement();
                // Value and ValueChanged bind the field by hand: each change writes into followup,
                // and the next render reads it back.
                content.OpenComponent<AvInputNumber<int>>(70);
                content.AddAttribute(71, "CssClass", "form-control ltrtext");
                content.AddAttribute(72, "MaxLength", (byte)6);
                content.AddAttribute(73, "IsRequired", true);
                content.AddAttribute(74, "Value", followup.FollowUpCode);
                content.AddAttribute(75, "ValueChanged", EventCallback.Factory.Create<int>(this, value => followup.FollowUpCode = value));
                content.CloseComponent();
                if (!isFollowupCodeValid)
                {
                    content.OpenElement(76, "div");
                    content.AddAttribute(77, "class", "form-control-validation");
                    content.OpenElement(78, "div");
                    content.AddAttribute(79, "class", "validation-message");
                    content.AddContent(80, followupCodeErrorMessage);
                    content.CloseElement();
                    content.CloseElement();
                }
                content.CloseElement();
                content.CloseElement();
                content.OpenElement(82, "div");
                content.AddAttribute(83, "class", "col-12 col-sm-6");
                content.OpenElement(84, "div");
                content.AddAttribute(85, "class", "mb-3");
                content.OpenElement(86, "label");
                content.AddContent(87, DataDictionary.MobileNo);
                content.CloseElement();
                content.OpenComponent<AvInputText>(89);
                content.AddAttribute(90, "Id", "MobileNo");
                content.AddAttribute(91, "CssClass", "form-control ltrtext");
                content.AddAttribute(92, "IsRequired", true);
                content.AddAttribute(93, "MaxLength", 11);
                content.AddAttribute(94, "Value", followup.MobileNo);
                content.AddAttribute(95, "ValueChanged", EventCallback.Factory.Create<string>(this, value => followup.MobileNo = value));
                content.CloseComponent();
                if (!isMobileNoValid)
                {
                    content.OpenElement(96, "div");
                    content.AddAttribute(97, "class", "form-control-validation");
                    content.OpenElement(98, "div");
                    content.AddAttribute(99, "class", "validation-message");
                    content.AddContent(100, mobileNoErrorMessage);
                    content.CloseElement();
                    content.CloseElement();
                }
                content.CloseElement();
                content.CloseElement();
                content.CloseElement();
                // The reference is captured so CheckFollowUpRequest can call Refresh after each
                // submit.
                content.OpenComponent<AvGoogleReCaptchaV2>(102);
                content.AddAttribute(103, "ResponseChanged", EventCallback.Factory.Create<string>(this, ValidateCaptcha));
                content.AddAttribute(104, "SiteKey", WebAppSetting.ReCapthchaSettings.SiteKey);
                content.AddComponentReferenceCapture(105, reference => googleReCaptcha = (AvGoogleReCaptchaV2)reference);
                content.CloseComponent();
                // The submit button exists only while a captcha token is held; clearing
                // captchasucceed after a check removes it until the next solve.
                if (captchasucceed)
                {
                    content.OpenElement(106, "div");
                    content.AddAttribute(107, "class", "box-command");
                    content.OpenComponent<AvButton>(108);
                    content.AddAttribute(109, "Text", DataDictionary.CheckRequestResult);
                    content.AddAttribute(110, "Type", ButtonTypeEnum.Submit);
                    // CheckFollowUpRequest calls StopProgress on this button when it finishes,
                    // whether or not validation passed.
                    content.AddAttribute(111, "AutoShowProgress", true);
                    content.AddAttribute(112, "AutoDisable", true);
                    content.AddAttribute(113, "OnClick", EventCallback.Factory.Create<EventArgs>(this, CheckFollowUpRequest));
                    content.AddComponentReferenceCapture(114, reference => avButton = (AvButton)reference);
                    content.CloseComponent();
                    content.CloseElement();
                }
                content.CloseElement();
                content.CloseElement();
            }));
            builder.CloseComponent();
            builder.CloseElement();
        }

        #endregion

    }
}
