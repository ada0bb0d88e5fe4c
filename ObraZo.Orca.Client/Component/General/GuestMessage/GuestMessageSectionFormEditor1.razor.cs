/*
 * Renders a guest-message form. It first loads the root guest-message categories, and it renders
 * nothing until that list has items. The form is an EditForm bound to the DataItem parameter, with
 * a category dropdown, text inputs and per-field validation messages. The text fields and
 * validation messages are built by two helpers that wrap their output in regions. The reCAPTCHA
 * widget reports its token to ValidateCaptcha, and the send button exists only while a non-empty
 * token is held. On valid submit the token is copied to the model and passed to the parent's
 * OnValidSubmit; the parent can then call the public StopSendButtonProgress and ResetCaptcha.
 */
using System.Linq.Expressions;
using ObraZo.Orca.Assistant;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.Client.Services.General;
using ObraZo.Orca.Helpers.Enum.General;
using ObraZo.Orca.Translation;
using ObraZo.Orca.UI.Common.Skin;
using ObraZo.Orca.UI.Components.Button;
using ObraZo.Orca.UI.Components.Captcha;
using ObraZo.Orca.UI.Components.DropDown;
using ObraZo.Orca.UI.Components.Input;
using ObraZo.Orca.ViewModels.General.Category;
using ObraZo.Orca.ViewModels.General.GuestMessage;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;

namespace ObraZo.Orca.Client.Component.General.GuestMessage;

public class GuestMessageSectionFormEditor1 : ComponentBase
{
    [Inject] public CategoryService CategoryService { get; set; }

    /// <summary>
    /// Null until OnInitializedAsync finishes loading. BuildRenderTree treats null and empty alike
    /// and renders nothing for both.
    /// </summary>
    private IList<CategoryViewModel> categoryList { get; set; }
    [Inject] IToastService ToastService { get; set; }
    [Inject] WebAppSetting WebAppSetting { get; set; }
    private AvButton SendButton;
    private AvGoogleReCaptchaV2 GoogleReCaptcha;
    /// <summary>
    /// Holds the latest token reported by the captcha widget, which may be empty. ResetCaptcha sets
    /// it back to null.
    /// </summary>
    string Recaptcha;
    /// <summary>
    /// True only while Recaptcha is non-empty. It decides whether the send button is rendered at
    /// all.
    /// </summary>
    bool captchasucceed;


    [Parameter] public GuestMessageViewModel DataItem { get; set; }
    [Parameter] public EventCallback<GuestMessageViewModel> OnValidSubmit { get; set; }

    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();
        // While this call is pending the first render still runs with categoryList null and
        // outputs nothing. The component renders again once this await returns.
        categoryList = await CategoryService.GetRootCategoriesAsync(CategoryPartTypeEnum
            .GuestMessage);
    }

    /// <summary>
    /// The captcha token is copied onto the model just before submitting. The invoke is
    /// awaited, so this handler completes after the parent's handling finishes.
    /// </summary>
    protected async Task HandleValidSubmit()
    {
        DataItem.CaptchaResponse = Recaptcha;
        await OnValidSubmit.InvokeAsync(DataItem);
    }

    private void ValidateCaptcha(string response)
    {
        Recaptcha = response;
        // A null or empty response clears the flag, so the send button is removed on the next
        // render. Any non-empty string sets the flag.
        captchasucceed = !string.IsNullOrEmpty(Recaptcha);
    }

    public void StopSendButtonProgress()
    {
        // SendButton is set by the reference capture in BuildFormContent, and that capture runs
        // only while the button is rendered.
        SendButton.StopProgress(false);
    }

    /// <summary>
    /// A captcha token is good for one verification only, so after a refused message the parent
    /// calls this to drop the used token and get a new one.
    /// </summary>
    public async Task ResetCaptcha()
    {
        Recaptcha = null;
        captchasucceed = false;
        // The flag is cleared before the widget refreshes, so the send button stays hidden until
        // the refreshed widget reports a new token.
        await GoogleReCaptcha.Refresh();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The ?. makes a null list compare as not greater than zero, so a null list and an empty
        // list both render nothing.
        if (!(categoryList?.Count > 0))
            return;

        // The template ignores the EditContext it receives, because BuildFormContent reads
        // DataItem directly. The method group converts to a RenderFragment.
        RenderFragment<EditContext> formContent = context => BuildFormContent;

        builder.OpenComponent<EditForm>(0);
        builder.AddAttribute(1, "Model", DataItem);
        builder.AddAttribute(2, "enctype", "multipart/form-data");
        builder.AddAttribute(3, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, HandleValidSubmit));
        // When validation fails, a toast is shown and the parent's callback is not called.
        builder.AddAttribute(4, "OnInvalidSubmit", EventCallback.Factory.Create<EditContext>(this,
            () => ToastService.ShowError(SystemMessages.Message9004, "", null)));
        builder.AddAttribute(5, "ChildContent", formContent);
        builder.CloseComponent();
    }

    private void BuildFormContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<DataAnnotationsValidator>(0);
        builder.CloseComponent();

        builder.OpenElement(1, "div");
        builder.AddAttribute(2, "id", "container-contact");
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "box rounded shadow");

        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "p-2 center");
        builder.OpenElement(7, "p");
        builder.OpenElement(8, "i");
        builder.AddAttribute(9, "class", "bi-chat-left-quote ml-2");
        builder.CloseElement();
        builder.AddContent(10, DataDictionary.GuestMessageHint);
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(11, "div");
        builder.AddAttribute(12, "class", "p-3");

        builder.OpenElement(13, "div");
        builder.AddAttribute(14, "class", "row");

        builder.OpenElement(15, "div");
        builder.AddAttribute(16, "class", "col-12 col-sm-6");
        builder.OpenElement(17, "div");
        builder.AddAttribute(18, "class", "mb-3");
        builder.OpenElement(19, "label");
        builder.AddAttribute(20, "for", "Subject");
        builder.AddContent(21, DataDictionary.MessageSubject);
        builder.CloseElement();
        // The dropdown is keyed by Guid. SelectedValue and SelectedValueChanged together act as a
        // two-way binding to DataItem.CategoryId.
        builder.OpenComponent<AvDropdown<CategoryViewModel, Guid>>(22);
        builder.AddAttribute(23, "Id", "Subject");
        builder.AddAttribute(24, "DataItems", categoryList);
        builder.AddAttribute(25, "IsRequired", true);
        builder.AddAttribute(26, "ShowDefaultFirstItem", true);
        builder.AddAttribute(27, "ShowLoading", true);
        builder.AddAttribute(28, "SelectedValue", DataItem.CategoryId);
        builder.AddAttribute(29, "SelectedValueChanged",
            EventCallback.Factory.Create<Guid>(this, value => DataItem.CategoryId = value));
        // Each category becomes an option whose value is its Id and whose text is its Title.
        RenderFragment<CategoryViewModel> itemTemplate = category => optionBuilder =>
        {
            optionBuilder.OpenElement(0, "option");
            optionBuilder.AddAttribute(1, "value", category.Id);
            optionBuilder.AddContent(2, category.Title);
            optionBuilder.CloseElement();
        };
        builder.AddAttribute(30, "ItemTemplate", itemTemplate);
        builder.CloseComponent();
        // The dropdown is not built through AddTextField, so its validation message is added here
        // separately.
        AddValidation(builder, 31, () => DataItem.CategoryId);
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(32, "div");
        builder.AddAttribute(33, "class", "col-12 col-sm-6");
        builder.OpenElement(34, "div");
        builder.AddAttribute(35, "class", "mb-3");
        AddTextField<AvInputText>(builder, 36, "MessageSubject", DataDictionary.MessageContent, 128, null,
            DataItem.MessageSubject, value => DataItem.MessageSubject = value, () => DataItem.MessageSubject);
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();

        // The message body sits outside the row, so it spans the full width. Its IsRequired value
        // comes from DataAnnotationExtension.GetRequiredFrom for the MessageBody property.
        AddTextField<AvInputTextArea>(builder, 37, "MessageBody", DataDictionary.MessageBody, 1000,
            DataAnnotationExtension.GetRequiredFrom(DataItem, "MessageBody"),
            DataItem.MessageBody, value => DataItem.MessageBody = value, () => DataItem.MessageBody);

        builder.OpenElement(38, "div");
        builder.AddAttribute(39, "class", "row");

        builder.OpenElement(40, "div");
        builder.AddAttribute(41, "class", "col-12 col-sm-4");
        AddTextField<AvInputText>(builder, 42, "PersonalName", DataDictionary.PersonalName, 64,
            DataAnnotationExtension.GetRequiredFrom(DataItem, "PersonalName"),
            DataItem.PersonalName, value => DataItem.PersonalName = value, () => DataItem.PersonalName);
        builder.CloseElement();

        builder.OpenElement(43, "div");
        builder.AddAttribute(44, "class", "col-12 col-sm-4");
        AddTextField<AvInputText>(builder, 45, "MobileNo", DataDictionary.MobileNo, 11, null,
            DataItem.MobileNo, value => DataItem.MobileNo = value, () => DataItem.MobileNo);
        builder.CloseElement();

        builder.OpenElement(46, "div");
        builder.AddAttribute(47, "class", "col-12 col-sm-4");
        AddTextField<AvInputText>(builder, 48, "EmailAddress", DataDictionary.EmailAddress, 64, null,
            DataItem.EmailAddress, value => DataItem.EmailAddress = value, () => DataItem.EmailAddress);
        builder.CloseElement();

        builder.CloseElement();

        // The widget is rendered whether or not a token is held. ResponseChanged feeds
        // ValidateCaptcha, and the captured reference is the one ResetCaptcha refreshes.
        builder.OpenComponent<AvGoogleReCaptchaV2>(49);
        builder.AddAttribute(50, "ResponseChanged", EventCallback.Factory.Create<string>(this, ValidateCaptcha));
        builder.AddAttribute(51, "SiteKey", WebAppSetting.ReCapthchaSettings.SiteKey);
        builder.AddComponentReferenceCapture(60, reference => GoogleReCaptcha = (AvGoogleReCaptchaV2)reference);
        builder.CloseComponent();

        // The send button appears only after a non-empty captcha token. Its frames use fixed
        // sequence numbers 52–59, so diffing stays aligned whether or not the block is present.
        if (captchasucceed)
        {
            builder.OpenElement(52, "div");
            builder.AddAttribute(53, "class", "box-command");
            builder.OpenComponent<AvButton>(54);
            builder.AddAttribute(55, "Text", Buttons.Send);
            // A submit button: sending goes through the form's validation and OnValidSubmit.
            builder.AddAttribute(56, "Type", ButtonTypeEnum.Submit);
            builder.AddAttribute(57, "IconCssClass", "bi-cloud-arrow-up");
            builder.AddAttribute(58, "AutoShowProgress", true);
            builder.AddComponentReferenceCapture(59, reference => SendButton = (AvButton)reference);
            builder.CloseComponent();
            builder.CloseElement();
        }

        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Emits a labelled input of type TInput followed by its validation message. OpenRegion gives
    /// the helper its own sequence space, so the 0–11 numbers inside do not clash with the
    /// caller's, and each call site passes its own sequence. A null isRequired omits the IsRequired
    /// attribute, so the input keeps its own default. Value and setValue form the binding, and
    /// field points the validation message at the same property.
    /// </summary>
    private void AddTextField<TInput>(RenderTreeBuilder builder, int sequence, string id, string label,
        int maxLength, bool? isRequired, string value, Action<string> setValue, Expression<Func<string>> field)
        where TInput : IComponent
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "mb-3");
        builder.OpenElement(2, "label");
        builder.AddAttribute(3, "for", id);
        builder.AddContent(4, label);
        builder.CloseElement();
        builder.OpenComponent<TInput>(5);
        builder.AddAttribute(6, "Id", id);
        if (isRequired.HasValue)
            builder.AddAttribute(7, "IsRequired", isRequired.Value);
        builder.AddAttribute(8, "MaxLength", maxLength);
        builder.AddAttribute(9, "Value", value);
        builder.AddAttribute(10, "ValueChanged", EventCallback.Factory.Create<string>(this, setValue));
        builder.CloseComponent();
        AddValidation(builder, 11, field);
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// Wraps a ValidationMessage for field in a styled div, inside its own region for the same
    /// reason as AddTextField. The TValue parameter lets it serve both the Guid category field and
    /// the string fields.
    /// </summary>
    private static void AddValidation<TValue>(RenderTreeBuilder builder, int sequence, Expression<Func<TValue>> field)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "form-control-validation");
        builder.OpenComponent<ValidationMessage<TValue>>(2);
        builder.AddAttribute(3, "For", field);
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseRegion();
    }
}
