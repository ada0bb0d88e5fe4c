/*
 * Renders a form for posting a comment about one source item and sends it to the server. The
 * inputs write straight into DataItem. The save button appears once the captcha widget reports a
 * non-empty response, and its click validates the EditContext captured from EditForm before
 * HandleValidSubmit inserts the comment. A successful insert raises OnInserted and swaps the form
 * for a success alert, while a failed one resets the captcha. The form is drawn only while
 * WebAppSetting.ContentSettings.EnableComment is true, and WebAppSetting also decides whether the
 * name, mobile, email and website fields are required.
 */
using System.Linq.Expressions;
using ObraZo.Orca.Assistant;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.Client.Services.General;
using ObraZo.Orca.Helpers.Enum.General;
using ObraZo.Orca.Translation;
using ObraZo.Orca.UI.Common.EnumDefintion;
using ObraZo.Orca.UI.Common.Skin;
using ObraZo.Orca.UI.Components.Alert;
using ObraZo.Orca.UI.Components.Button;
using ObraZo.Orca.UI.Components.Captcha;
using ObraZo.Orca.UI.Components.Input;
using ObraZo.Orca.ViewModels.General.FreeComment;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
#pragma warning disable S4487
#pragma warning disable S2437
#pragma warning disable CS8618
#pragma warning disable CS1998
#pragma warning disable S1481
#pragma warning disable S1144

namespace ObraZo.Orca.Client.Component.General.FreeComment;

public class FreeCommentRegister1 : ComponentBase
{
    #region Properties

    /// <summary>
    /// سنویس
    /// </summary>
    [Inject] private IToastService ToastService { get; set; }

    /// <summary>
    /// سنویس
    /// </summary>
    [Inject] private FreeCommentService FreeCommentService { get; set; }

    /// <summary>
    /// کلاس
    /// </summary>
    [Inject] private WebAppSetting WebAppSetting { set; get; }

    /// <summary>
    /// متغیر
    /// </summary>
    private string Recaptcha;

    /// <summary>
    /// متغیر
    /// </summary>
    private bool captchasucceed;

    /// <summary>
    /// نمای کنترل رمز امنیتی
    /// </summary>
    private AvGoogleReCaptchaV2 GoogleReCaptcha;

    /// <summary>
    /// کانتکست فرم
    /// </summary>
    private EditContext FormEditContext;

    #endregion

    #region Parameter

    /// <summary>
    /// متغیر
    /// </summary>
    [Parameter] public FormEditorModeEnum FormMode { set; get; } = FormEditorModeEnum.Insert;

    /// <summary>
    /// متغیر
    /// </summary>
    [Parameter] public Guid SourceId { set; get; }

    /// <summary>
    /// متغیر
    /// </summary>
    [Parameter] public FreeCommentPartTypeEnum PartType { set; get; }

    /// <summary>
    /// متغیر
    /// </summary>
    [Parameter] public FreeCommentViewModel DataItem { set; get; }

    /// <summary>
    /// رویداد
    /// </summary>
    [Parameter] public EventCallback OnInserted { set; get; }

    /// <summary>
    ///  می باشد insert متغیر بررسی وضعیت
    /// </summary>
    private bool InsertedStatus { get; set; }

    #endregion

    #region Real Event

    /// <summary>
    /// DataItem is replaced with an empty model when the component starts, and the form binds to
    /// that one instance from then on. HandleValidSubmit later fills in the values the user does
    /// not type.
    /// </summary>
    protected override void OnInitialized()
    {
        //Init 
        DataItem = new FreeCommentViewModel();
    }

    #endregion

    #region Event Methods

    /// <summary>
    /// Fills the fields the form does not show, sends the model through
    /// FreeCommentService.InsertAsync and treats a null result as failure. On success, OnInserted
    /// is raised before InsertedStatus is set, so the parent reacts first; on the next render the
    /// form gives way to the success alert. On failure, the stored response is dropped, the save
    /// button is hidden and the captcha widget is refreshed, so a new response is needed before the
    /// button shows again.
    /// </summary>
    protected async Task HandleValidSubmit()
    {
        //ست کردن فیلدهای اصلی
        DataItem.SourceID = SourceId;
        DataItem.PartType = PartType;
        // New comments are always sent as waiting for confirmation. CaptchaResponse carries the
        // last response received through ValidateCaptcha.
        DataItem.ConfirmStatus = FreeCommentConfirmStatus.WaitToConfrim;
        DataItem.CaptchaResponse = Recaptcha;


        //insert
        var retVal = await FreeCommentService.InsertAsync(DataItem);

        //فراخوانی رویداد
        if (retVal != null)
            await OnInserted.InvokeAsync();
        else
        {
            Recaptcha = null;
            captchasucceed = false;
            // GoogleReCaptcha is the reference captured when RenderForm drew the captcha widget.
            await GoogleReCaptcha.Refresh();
        }

        InsertedStatus = retVal != null;
    }

    /// <summary>
    /// Validates the form's EditContext and sends only when it is valid. The save button also
    /// submits the form, whose OnInvalidSubmit shows the error toast.
    /// </summary>
    private async Task SubmitAsync()
    {
        // FormEditContext is null until EditForm has rendered its body, for example while comments
        // are turned off. In that case the click does nothing.
        if (FormEditContext != null && FormEditContext.Validate())
            await HandleValidSubmit();
    }

    /// <summary>
    /// Receives each response from the captcha widget. A null or empty response sets captchasucceed
    /// to false, which removes the save button on the next render.
    /// </summary>
    private void ValidateCaptcha(string response)
    {
        Recaptcha = response;
        captchasucceed = !string.IsNullOrEmpty(Recaptcha);
    }

    #endregion

    #region Render

    /// <summary>
    /// The checks run in order. After a successful insert only the success alert is drawn, even if
    /// EnableComment is false by then. With EnableComment false nothing is drawn. Otherwise the
    /// EditForm is drawn around RenderForm.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (InsertedStatus)
        {
            builder.OpenComponent<AvAlert>(0);
            builder.AddAttribute(1, "Theme", (ThemeTypeEnum?)ThemeTypeEnum.Success);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(alert => alert.AddContent(3, SystemMessages.Message2003)));
            builder.CloseComponent();
            return;
        }

        if (!WebAppSetting.ContentSettings.EnableComment)
            return;

        builder.OpenComponent<EditForm>(4);
        builder.AddAttribute(5, "Model", DataItem);
        builder.AddAttribute(6, "enctype", "multipart/form-data");
        builder.AddAttribute(7, "OnInvalidSubmit", EventCallback.Factory.Create<EditContext>(this, () => ToastService.ShowError(SystemMessages.Message9004, "", null)));
        // The form body keeps the passed EditContext for validation and draws from DataItem directly.
        builder.AddAttribute(8, "ChildContent", (RenderFragment<EditContext>)(context => { FormEditContext = context; return RenderForm; }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Draws the form body: the validators, the comment textarea, four text fields in two rows, the
    /// captcha and, once a captcha response exists, the save button. Each input writes its value
    /// back to DataItem through its ValueChanged callback.
    /// </summary>
    private void RenderForm(RenderTreeBuilder builder)
    {
        builder.OpenComponent<DataAnnotationsValidator>(0);
        builder.CloseComponent();

        builder.OpenComponent<ValidationSummary>(1);
        builder.AddAttribute(2, "Model", DataItem);
        builder.CloseComponent();

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "id", "container-contact");
        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "box ");
        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "p-3");

        // comment text
        builder.OpenElement(9, "div");
        builder.AddAttribute(10, "class", "mb-3");
        builder.OpenElement(11, "label");
        builder.AddAttribute(12, "for", "Comment");
        builder.AddContent(13, DataDictionary.Comment);
        builder.CloseElement();
        builder.OpenComponent<AvInputTextArea>(14);
        builder.AddAttribute(15, "Id", "Comment");
        // The required flag of Comment is read from DataItem, while the other four fields take
        // theirs from the comment field settings in WebAppSetting.
        builder.AddAttribute(16, "IsRequired", DataAnnotationExtension.GetRequiredFrom(DataItem, "Comment"));
        builder.AddAttribute(17, "MaxLength", 1000);
        builder.AddAttribute(18, "Value", DataItem.Comment);
        builder.AddAttribute(19, "ValueChanged", EventCallback.Factory.Create<string>(this, value => DataItem.Comment = value));
        builder.CloseComponent();
        // Each field gets its own ValidationMessage, bound through an expression on the DataItem
        // property, so the DataAnnotationsValidator's messages for that property appear under its
        // input.
        RenderValidationMessage(builder, 20, () => DataItem.Comment);
        builder.CloseElement();

        // name and mobile
        builder.OpenElement(21, "div");
        builder.AddAttribute(22, "class", "row");
        // Sequence numbers 23 and 24 open separate regions inside RenderTextField, so both calls
        // can reuse the same inner numbers without clashing.
        RenderTextField(builder, 23, "PersonalName", DataDictionary.PersonalName, 48,
            WebAppSetting.GeneralSettings.CommentFields.PersonalNameIsRequired,
            DataItem.PersonalName, value => DataItem.PersonalName = value, () => DataItem.PersonalName);
        RenderTextField(builder, 24, "MobileNo", DataDictionary.MobileNo, 11,
            WebAppSetting.GeneralSettings.CommentFields.MobileIsRequired,
            DataItem.MobileNo, value => DataItem.MobileNo = value, () => DataItem.MobileNo);
        builder.CloseElement();

        // email and website
        builder.OpenElement(25, "div");
        builder.AddAttribute(26, "class", "row");
        RenderTextField(builder, 27, "Email", DataDictionary.Email, 64,
            WebAppSetting.GeneralSettings.CommentFields.EmailIsRequired,
            DataItem.Email, value => DataItem.Email = value, () => DataItem.Email);
        RenderTextField(builder, 28, "Website", DataDictionary.Website, 64,
            WebAppSetting.GeneralSettings.CommentFields.WebsiteIsRequired,
            DataItem.Website, value => DataItem.Website = value, () => DataItem.Website);
        builder.CloseElement();

        // captcha
        builder.OpenComponent<AvGoogleReCaptchaV2>(29);
        builder.AddAttribute(30, "SiteKey", WebAppSetting.ReCapthchaSettings.SiteKey);
        builder.AddAttribute(31, "ResponseChanged", EventCallback.Factory.Create<string>(this, ValidateCaptcha));
        // The reference is kept so HandleValidSubmit can refresh the widget after a failed insert.
        builder.AddComponentReferenceCapture(32, reference => GoogleReCaptcha = (AvGoogleReCaptchaV2)reference);
        builder.CloseComponent();

        // The save button validates the form's EditContext from its click, not through EditForm's
        // OnValidSubmit, and calls HandleValidSubmit only when the form is valid.
        if (captchasucceed)
        {
            builder.OpenElement(33, "div");
            builder.AddAttribute(34, "class", "box-command");
            builder.OpenComponent<AvSaveButton>(35);
            builder.AddAttribute(36, "SaveMode", FormMode);
            builder.AddAttribute(37, "OnClick", EventCallback.Factory.Create<EventArgs>(this, SubmitAsync));
            builder.CloseComponent();
            builder.CloseElement();
        }

        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Draws one half-width column with a label, an AvInputText and its validation message. The
    /// region opened at the given sequence numbers the inner frames from 0, so RenderForm can call
    /// this method four times under its parents.
    /// </summary>
    private static void RenderTextField(RenderTreeBuilder builder, int sequence, string id, string label, int maxLength,
        bool isRequired, string value, Action<string> valueChanged, Expression<Func<string>> field)
    {
        builder.OpenRegion(sequence);

        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "col-12 col-sm-6");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "mb-3");

        builder.OpenElement(4, "label");
        builder.AddAttribute(5, "for", id);
        builder.AddContent(6, label);
        builder.CloseElement();

        builder.OpenComponent<AvInputText>(7);
        builder.AddAttribute(8, "Id", id);
        builder.AddAttribute(9, "MaxLength", maxLength);
        builder.AddAttribute(10, "IsRequired", isRequired);
        builder.AddAttribute(11, "Value", value);
        builder.AddAttribute(12, "ValueChanged", EventCallback.Factory.Create<string>(builder, valueChanged));
        builder.CloseComponent();

        RenderValidationMessage(builder, 13, field);

        builder.CloseElement();
        builder.CloseElement();

        builder.CloseRegion();
    }

    /// <summary>
    /// Wraps a ValidationMessage for the given field in a div. Its region lets callers pass any
    /// free sequence number, such as 20 in RenderForm and 13 inside RenderTextField.
    /// </summary>
    private static void RenderValidationMessage(RenderTreeBuilder builder, int sequence, Expression<Func<string>> field)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "form-control-validation");
        builder.OpenComponent<ValidationMessage<string>>(2);
        builder.AddAttribute(3, "For", field);
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseRegion();
    }

    #endregion
}
