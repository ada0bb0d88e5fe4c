/*
 * A two-step sign-in or sign-up form for a Blazor client. In step one the user enters a user name;
 * the account service answers whether it should be labeled as a sign-in or a sign-up and how many
 * seconds the sent code stays valid. A successful step one renders a second form for that code
 * instead of the first. A valid code logs the user in and moves to the profile page. Both forms
 * edit the same `DataItem`, and the flags `nextStepEnable`, `isLoginOrSignIn` and
 * `remainingSecond` decide what each render shows, so every handler that changes them takes effect
 * on the next render.
 */
using System;
using System.Threading.Tasks;
using ObraZo.Orca.Client.Infrastructure.Auth;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.Client.Services.Auth;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.Translation;
using ObraZo.Orca.UI.Common.Skin;
using ObraZo.Orca.UI.Components.Alert;
using ObraZo.Orca.UI.Components.Button;
using ObraZo.Orca.UI.Components.Container;
using ObraZo.Orca.UI.Components.Input;
using ObraZo.Orca.UI.Components.Label;
using ObraZo.Orca.UI.Components.Viewer;
using ObraZo.Orca.ViewModels.Auth.General;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;

namespace ObraZo.Orca.Client.Component.Auth.Register
{
    /// <summary>
    /// The component is rendered by hand in `BuildRenderTree`, so markup and handlers share the
    /// private fields directly.
    /// </summary>
    public class RegisterForm2 : ComponentBase
    {
        [Inject]
        private IToastService ToastService { get; set; }
        [Inject]
        private ILoginService LoginService { get; set; }
        [Inject]
        private AccountService AccountService { get; set; }
        [Inject]
        private NavigationManager NavigationManager { get; set; }
        [Inject]
        private WebAppSetting WebAppSetting { get; set; }
        [Parameter]
        public string CssClass { get; set; }

        public string Recaptcha { get; set; }
        /// <summary>
        /// One model serves both steps, so the user name typed in step one is still set when the
        /// code is sent in step two.
        /// </summary>
        UserAccount2Step DataItem = new();

        /// <summary>
        /// These are filled by reference capture during rendering and stay null until their button
        /// has rendered; `SignUpButton` is only rendered while the countdown runs.
        /// </summary>
        AvButton SignUpButton;
        AvButton StepOneButton;

        /// <summary>
        /// The starting 300 is overwritten by `HandleStepOne` before step two is first rendered.
        /// </summary>
        int remainingSecond = 300;
        int userNameMaxLength = 64;

        /// <summary>
        /// False renders the user name form, true the code form.
        /// </summary>
        bool nextStepEnable;
        /// <summary>
        /// Only picks labels in step two: true shows sign-in and enter texts, false shows sign-up
        /// texts.
        /// </summary>
        bool isLoginOrSignIn = false;

        /// <summary>
        /// Runs only after the data annotations pass; the two service calls run in order, both
        /// keyed by the user name.
        /// </summary>
        protected async Task HandleStepOne()
        {
            isLoginOrSignIn = await AccountService.AuthenticateStepOneAsync(DataItem.UserName);
            remainingSecond = await AccountService.GetTimeRemainingProcessAsync(DataItem.UserName);
            // Set last, so if either call throws the user stays on step one.
            nextStepEnable = true;

        }
        /// <summary>
        /// Sends the user name and code together; on success the returned token is handed to the
        /// login service before navigating.
        /// </summary>
        protected async Task HandleStepTwo()
        {
            // A null code counts as length 0, so null, "", or "123" all show the error toast and
            // stop the button's progress without calling the service.
            if ((DataItem.Code?.Length ?? 0) < 4) 
            {
                ToastService.ShowError(SystemMessages.Message1013);
                SignUpButton?.StopProgress();
                return;
            }
            RichResponse<ObraZo.Orca.Helpers.DTO.UserToken> result = await AccountService.AuthenticateStepTwoAsync(DataItem);

            if (result != null)
            {
                if (result.Data != null)
                {
                    ToastService.ShowSuccess(result.Message, SystemMessages.Message3013Title);
                    // Awaited before navigating, so the profile page is reached only once the
                    // login call has finished.
                    await LoginService.Login(result.Data);

                    // With `forceLoad` false the move stays inside the client app instead of
                    // reloading the page.
                    NavigationManager.NavigateTo("/member/profile", forceLoad: false);
                }
                else
                {
                    // Only the button's progress is stopped here; no message is shown for a
                    // response without data.
                    SignUpButton.StopProgress();
                }
            }
            else
            {
                SignUpButton.StopProgress();
            }
        }

        /// <summary>
        /// Stores the typed name and adjusts the length limit that the next render passes to the
        /// input.
        /// </summary>
        protected void HandleUserName(string userName) 
        {
            DataItem.UserName = userName;
            // Below two characters the limit keeps its last value. "09…" sets 11 and any other
            // two-or-more-character start sets 64, so "0912" gives 11 and "ab" gives 64.
            if (userName.Length >= 2) 
            {
                if(userName.StartsWith("09"))
                {
                    userNameMaxLength = 11;
                }
                else
                {
                    userNameMaxLength = 64;
                }
            }
        }
        /// <summary>
        /// The submit button shows progress on click, so an invalid submit has to stop it here or
        /// it would keep spinning.
        /// </summary>
        protected void InvalidSubmitStepOne()
        {
            StepOneButton.StopProgress();

        }
        protected void InvalidSubmitStepTwo()
        {
            SignUpButton.StopProgress();

        }
        protected void OnReset() 
        {
            NavigationManager.NavigateTo("/", forceLoad: false);

        }
        /// <summary>
        /// Goes back to the user name form. The step-one button still shows the progress started by
        /// its submit, because `HandleStepOne` never stops it. The code is cleared so an old value
        /// is not carried into the next attempt.
        /// </summary>
        protected void PreviousStep() 
        {
            StepOneButton.StopProgress();
            DataItem.Code = null;
            nextStepEnable = false;
        }
        /// <summary>
        /// Called by the countdown's `OnStop`; zero swaps the countdown and submit button for the
        /// resend button.
        /// </summary>
        protected void TimeEnds() 
        {
            remainingSecond = 0;

        }

        protected void Start() 
        {
            remainingSecond = 0;
        }
        /// <summary>
        /// The new remaining time comes from the service; a positive value brings the countdown and
        /// submit button back on the next render.
        /// </summary>
        protected async Task SendAgain() 
        {
            remainingSecond = await AccountService.SendConfirmationCodeAsync(DataItem.UserName);
        }

        /// <summary>
        /// Wraps whichever step is active in a div that carries the caller's `CssClass`.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", CssClass);
            // The branches use different sequence numbers, so the renderer treats the two
            // `EditForm`s as separate components when the step changes.
            if (!nextStepEnable)
            {
                builder.OpenComponent<EditForm>(2);
                builder.AddAttribute(3, "Model", DataItem);
                builder.AddAttribute(4, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, HandleStepOne));
                builder.AddAttribute(5, "OnInvalidSubmit", EventCallback.Factory.Create<EditContext>(this, InvalidSubmitStepOne));
                // The edit context passed in is not used; the fragments read the component's
                // fields directly.
                builder.AddAttribute(6, "ChildContent", (RenderFragment<EditContext>)(context => RenderStepOneForm));
                builder.CloseComponent();
            }
            else
            {
                builder.OpenComponent<EditForm>(7);
                builder.AddAttribute(8, "Model", DataItem);
                builder.AddAttribute(9, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, HandleStepTwo));
                builder.AddAttribute(10, "OnInvalidSubmit", EventCallback.Factory.Create<EditContext>(this, InvalidSubmitStepTwo));
                builder.AddAttribute(11, "ChildContent", (RenderFragment<EditContext>)(context => RenderStepTwoForm));
                builder.CloseComponent();
            }
            builder.CloseElement();
        }

        /// <summary>
        /// The validator checks `DataItem` against its data annotations on submit. Its result
        /// decides between the valid and invalid submit callbacks and feeds the
        /// `ValidationSummary`.
        /// </summary>
        void RenderStepOneForm(RenderTreeBuilder builder)
        {
            builder.OpenComponent<DataAnnotationsValidator>(0);
            builder.CloseComponent();
            builder.OpenComponent<AvContainer>(1);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)RenderStepOneContent);
            builder.CloseComponent();
        }

        void RenderStepOneContent(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "h3");
            builder.AddAttribute(1, "class", "ctx-brand1");
            builder.AddContent(2, DataDictionary.RegisterOrLoginUser);
            builder.CloseElement();

            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "mt-lg-5");

            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "mb-3");
            builder.OpenComponent<AvLabel>(7);
            builder.AddAttribute(8, "Title", DataDictionary.UserNameInfo);
            builder.CloseComponent();
            builder.OpenComponent<AvInputText>(9);
            builder.AddAttribute(10, "Value", DataItem.UserName);
            // Each keystroke change goes through `HandleUserName` instead of binding straight to
            // the model, so the max length can follow the prefix.
            builder.AddAttribute(11, "ValueChanged", EventCallback.Factory.Create<string>(this, HandleUserName));
            builder.AddAttribute(12, "CssClass", "form-control ltrtext");
            builder.AddAttribute(13, "IsRequired", true);
            builder.AddAttribute(14, "MaxLength", userNameMaxLength);
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(15, "div");
            builder.AddAttribute(16, "class", "form-control-validation box rounded");
            builder.OpenComponent<ValidationSummary>(17);
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(18, "div");
            builder.AddAttribute(19, "class", "row");
            builder.OpenElement(20, "div");
            builder.AddAttribute(21, "class", "col-8 col-md-7");
            builder.OpenComponent<AvButton>(22);
            builder.AddAttribute(23, "Text", DataDictionary.SignIn);
            builder.AddAttribute(24, "Type", ButtonTypeEnum.Submit);
            builder.AddAttribute(25, "Theme", (ThemeTypeEnum?)ThemeTypeEnum.Primary);
            builder.AddAttribute(26, "FullWidth", true);
            builder.AddAttribute(27, "AutoShowProgress", true);
            builder.AddComponentReferenceCapture(28, value => StepOneButton = (AvButton)value);
            builder.CloseComponent();
            builder.CloseElement();
            builder.OpenElement(29, "div");
            builder.AddAttribute(30, "class", "col-4 col-md-5");
            builder.OpenComponent<AvCancelButton>(31);
            builder.AddAttribute(32, "OnClick", EventCallback.Factory.Create<EventArgs>(this, OnReset));
            builder.AddAttribute(33, "FullWidth", true);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(34, "p");
            builder.AddAttribute(35, "class", "mt-5");
            // The format string gets the terms and privacy links as arguments {0} and {1};
            // wrapping the result in `MarkupString` renders those anchors as HTML rather than
            // escaped text.
            builder.AddContent(36, (MarkupString)string.Format(SystemMessages.SingUpMessage,
                $"<a href=\"/terms\">{DataDictionary.Terms}</a>",
                $"<a href=\"/Privacy\">{DataDictionary.Privacy}</a>"));
            builder.CloseElement();

            builder.OpenElement(37, "p");
            builder.AddAttribute(38, "class", "mt-5");
            builder.OpenElement(39, "a");
            builder.AddAttribute(40, "href", "/login");
            builder.AddMarkupContent(41, "<i class=\"bi-arrow-left-circle ms-2\"></i>");
            builder.AddContent(42, DataDictionary.LoginWithPassword);
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
        }

        void RenderStepTwoForm(RenderTreeBuilder builder)
        {
            builder.OpenComponent<DataAnnotationsValidator>(0);
            builder.CloseComponent();
            builder.OpenComponent<AvContainer>(1);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)RenderStepTwoContent);
            builder.CloseComponent();
        }

        void RenderStepTwoContent(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "h3");
            builder.AddAttribute(1, "class", "ctx-brand1");
            // The heading follows the step-one answer held in `isLoginOrSignIn`.
            builder.AddContent(2, isLoginOrSignIn ? DataDictionary.SignIn : DataDictionary.SignUp);
            builder.CloseElement();

            builder.OpenComponent<AvAlert>(3);
            builder.AddAttribute(4, "Theme", (ThemeTypeEnum?)ThemeTypeEnum.Info);
            builder.AddAttribute(5, "ChildContent", (RenderFragment)(alert =>
                alert.AddContent(0, string.Format(SystemMessages.Message3036, DataItem.UserName))));
            builder.CloseComponent();

            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "mt-4");

            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "mb-3");
            builder.OpenComponent<AvLabel>(10);
            builder.AddAttribute(11, "Title", DataDictionary.SecurityCode);
            builder.CloseComponent();
            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "input-group");
            builder.OpenComponent<AvInputCode>(14);
            // The input is not marked required; the minimum of 4 characters is checked in
            // `HandleStepTwo` instead.
            builder.AddAttribute(15, "IsRequired", false);
            builder.AddAttribute(16, "MaxLength", 8);
            builder.AddAttribute(17, "Value", DataItem.Code);
            builder.AddAttribute(18, "ValueChanged", EventCallback.Factory.Create<string>(this, (string value) => { DataItem.Code = value; }));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(19, "div");
            builder.AddAttribute(20, "class", "form-control-validation box rounded");
            builder.OpenComponent<ValidationSummary>(21);
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(22, "div");
            builder.AddAttribute(23, "class", "center mt-lg-5");
            // The countdown and the submit button are shown only while time remains; at zero only
            // the resend button is offered.
            if (remainingSecond > 0)
            {
                builder.OpenComponent<AvCountdown>(24);
                builder.AddAttribute(25, "Theme", ThemeTypeEnum.Warning);
                builder.AddAttribute(26, "AutoStart", true);
                // The total length comes from settings, while `StartSeconds` resumes from the
                // remaining time the service reported.
                builder.AddAttribute(27, "CountDownSeconds", WebAppSetting.GeneralSettings.SecurityCodeSlideExpirationTimeOut);
                builder.AddAttribute(28, "StartSeconds", remainingSecond);
                builder.AddAttribute(29, "OnStop", EventCallback.Factory.Create(this, TimeEnds));
                builder.AddAttribute(30, "Title", DataDictionary.ProgressBarSecurityCodeDesc);
                builder.CloseComponent();
            }

            builder.OpenElement(31, "div");
            builder.AddAttribute(32, "class", "row mt-2");
            builder.OpenElement(33, "div");
            builder.AddAttribute(34, "class", "col-8 col-md-7");
            if (remainingSecond > 0)
            {
                builder.OpenComponent<AvButton>(35);
                builder.AddAttribute(36, "Text", isLoginOrSignIn ? DataDictionary.Enter : DataDictionary.SignUp);
                builder.AddAttribute(37, "Type", ButtonTypeEnum.Submit);
                builder.AddAttribute(38, "IconCssClass", "bi-pencil-square");
                builder.AddAttribute(39, "Theme", (ThemeTypeEnum?)ThemeTypeEnum.Primary);
                builder.AddAttribute(40, "AutoShowProgress", true);
                // The lifted comparison gives false for a null code, so the button is enabled
                // before anything is typed. It is disabled for "12" but enabled again at 4
                // characters.
                builder.AddAttribute(41, "Disabled", DataItem.Code?.Length < 4);
                builder.AddAttribute(42, "FullWidth", true);
                builder.AddComponentReferenceCapture(43, value => SignUpButton = (AvButton)value);
                builder.CloseComponent();
            }
            else
            {
                builder.OpenComponent<AvButton>(44);
                builder.AddAttribute(45, "Text", DataDictionary.SendCodeAgain);
                // A plain button type keeps a resend click from submitting the form.
                builder.AddAttribute(46, "Type", ButtonTypeEnum.Button);
                builder.AddAttribute(47, "OnClick", EventCallback.Factory.Create<EventArgs>(this, SendAgain));
                builder.AddAttribute(48, "IconCssClass", "bi-arrow-clockwise");
                builder.AddAttribute(49, "FullWidth", true);
                builder.CloseComponent();
            }
            builder.CloseElement();

            builder.OpenElement(50, "div");
            builder.AddAttribute(51, "class", "col-8 col-md-5");
            builder.OpenComponent<AvButton>(52);
            builder.AddAttribute(53, "Text", DataDictionary.PreviousStep);
            builder.AddAttribute(54, "IconCssClass", "bi-arrow-return-left");
            builder.AddAttribute(55, "Theme", (ThemeTypeEnum?)ThemeTypeEnum.Secondary);
            builder.AddAttribute(56, "OnClick", EventCallback.Factory.Create<EventArgs>(this, PreviousStep));
            builder.AddAttribute(57, "FullWidth", true);
            builder.CloseComponent();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
