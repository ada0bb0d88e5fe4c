/*
 * Renders a profile edit form by building the Blazor render tree in code, and hands the edited
 * ProfileViewModel to the parent through OnValidSubmit. OnParametersSetAsync fills the country,
 * province and city lists from the lookup services. The country and province dropdown handlers
 * reload the next list down and clear the selections beneath it. Most inputs write straight into
 * DataItem through their change callbacks, but the photo waits in photoAttachment until submit,
 * and each mobile number edit also runs a duplicate check whose result the next render shows.
 * Small helpers open and close rows, labelled fields, text inputs and validation messages, and
 * each OpenField must be paired with a later CloseField.
 */
#nullable enable
using System.Linq.Expressions;
using ObraZo.Orca.Assistant;
using ObraZo.Orca.Client.Component.Core.Attachment;
using ObraZo.Orca.Client.Component.Core.Waiting;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.Client.Services.Auth;
using ObraZo.Orca.Client.Services.Lookup;
using ObraZo.Orca.Translation;
using ObraZo.Orca.UI.Components.Button;
using ObraZo.Orca.UI.Components.Container;
using ObraZo.Orca.UI.Components.DatePicker;
using ObraZo.Orca.UI.Components.DropDown;
using ObraZo.Orca.UI.Components.Input;
using ObraZo.Orca.UI.Common.EnumDefintion;
using ObraZo.Orca.ViewModels.Auth.General;
using ObraZo.Orca.ViewModels.Lookup.City;
using ObraZo.Orca.ViewModels.Lookup.Country;
using ObraZo.Orca.ViewModels.Lookup.Province;
using ObraZo.Orca.ViewModels.General.Attachment;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using ObraZo.Orca.Helpers.Enum.General;
using ObraZo.Orca.Client.Infrastructure.Setting.Definitions;
using ObraZo.Orca.Helpers.Enum.Auth;

namespace ObraZo.Orca.Client.Component.Auth.Profile;

public partial class ProfileFormEditor1 : ComponentBase
{
    /// <summary>
    /// Passed unchanged to the cancel button as its NavigateUrl.
    /// </summary>
    [Parameter] public string IndexNavigateUrl { get; set; } = "";
    [Inject] private ProvinceService ProvinceService { get; set; } = null!;

    [Inject] private CountryService CountryService { get; set; } = null!;

    [Inject] private AccountService AccountService { get; set; } = null!;

    [Inject] private WebAppSetting WebAppSetting { get; set; } = null!;
    [Inject] private IToastService ToastService { get; set; } = null!;
    /// <summary>
    /// Set by PhoneChanged and read during rendering to decide whether the duplicate-number message
    /// appears. It starts false, so no message shows before the number is edited.
    /// </summary>
    private bool duplicatePhone = false;

    /// <summary>
    /// While this is null, the component renders only the waiting indicator and
    /// OnParametersSetAsync loads nothing. The form changes this object in place, so the instance
    /// the parent passed in holds every edit before submit.
    /// </summary>
    [Parameter] public ProfileViewModel? DataItem { get; set; }

    [Parameter] public EventCallback<ProfileViewModel> OnValidSubmit { get; set; }

    /// <summary>
    /// Dropdown sources. Each stays null until its loader runs, and provinceList and cityList are
    /// replaced whenever the selection above them changes.
    /// </summary>
    private IList<CityViewModel>? cityList { get; set; }
    private IList<ProvinceViewModel>? provinceList { get; set; }
    private IList<CountryViewModel>? countryList { get; set; }
    /// <summary>
    /// The last attachment reported by the photo control. It is kept apart from DataItem until
    /// HandleValidSubmit decides whether to copy it.
    /// </summary>
    private AttachmentData? photoAttachment { get; set; }

    /// <summary>
    /// Runs each time the parent supplies parameters, so the lookup lists are fetched again on
    /// every such pass, not just once. The country list is always loaded, the province list follows
    /// the country, and cities are fetched only when a province is already set.
    /// </summary>
    protected override async Task OnParametersSetAsync()
    {
        if (DataItem != null)
        {
            //Load with Props
            countryList = await CountryService.GetAsync();
            // The country falls back to the configured default only when the profile arrived
            // without one. The province list is then loaded for that country.
            if (DataItem.CountryId == null || DataItem.CountryId == Guid.Empty)
                DataItem.CountryId = WebAppSetting.GeneralSettings.DefaultCountryId;
            // By this point CountryId has been filled from the profile or from the default
            // setting, and the cast reads that value.
            provinceList = await CountryService.GetCountryProvinces((Guid) DataItem.CountryId)!;

            //Load with Edit mode
            if (DataItem.ProvinceId != null && DataItem.ProvinceId != Guid.Empty)
            {
                // When the profile has no province, cityList keeps whatever it held before, which
                // is null on the first load.
                cityList = await ProvinceService.GetProvinceCites((Guid) DataItem.ProvinceId)!;
            }
        }
    }

    /// <summary>
    /// EditForm calls this only after validation passes. It completes the photo and hands the same
    /// DataItem instance to the parent.
    /// </summary>
    private async Task HandleValidSubmit()
    {
        // The photo is copied only if the attachment control reported a change with a status other
        // than Unchanged. Otherwise the profile keeps its existing PhotoAttachment.
        if (photoAttachment != null && photoAttachment.Status != AttachmentStatusEnum.Unchanged)
            DataItem!.PhotoAttachment = photoAttachment;

        await OnValidSubmit.InvokeAsync(DataItem);
    }


    /// <summary>
    /// The province list is reloaded, and ProvinceId, CityId and cityList are cleared.
    /// </summary>
    private async Task UpdateProvinceList(Guid id)
    {
        // These resets run before the await. Blazor re-renders when an event handler first yields,
        // so the city dropdown empties at once while provinces load, and no province or city from
        // the old country stays selected.
        DataItem!.CountryId = id;
        DataItem.ProvinceId = default;
        DataItem.CityId = default;
        cityList = null;
        provinceList = await CountryService.GetCountryProvinces(id);
    }

    private async Task UpdateCityList(Guid id)
    {
        // A city picked under the previous province would not match the list loaded below, so it
        // is dropped here.
        DataItem!.ProvinceId = id;
        DataItem.CityId = default;

        // Guid.Empty clears the city list, so the city dropdown has no options. CityId is
        // reset.
        if (id != Guid.Empty)
        {
            cityList = await ProvinceService.GetProvinceCites(id);
        }
        else
            cityList = null;
    }

    /// <summary>
    /// Called on each value change from the mobile input. The number is stored first, so it is kept
    /// even when it fails the format check. Only a well-formed number is sent to AccountService, so
    /// partial input never reaches the server. Any other input clears the flag, which hides an old
    /// duplicate warning.
    /// </summary>
    protected async Task PhoneChanged(string e)
    {
        DataItem!.MobileNo = e;
        if (Validation.IsValidMobileFormat(e))
        {
            duplicatePhone = await AccountService.IsExistPhoneAsync(e);
        }
        else
            duplicatePhone = false;
    }

    /// <summary>
    /// The sequence numbers are fixed per code location, and Blazor's diffing relies on this to
    /// match frames between renders. The two branches use different numbers, 0 for the waiting
    /// indicator and 1 for the form, so going from loading to loaded replaces the frame instead of
    /// diffing unrelated components.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (DataItem == null)
        {
            builder.OpenComponent<WaitingDefault>(0);
            builder.CloseComponent();
            return;
        }

        builder.OpenComponent<EditForm>(1);
        builder.AddAttribute(2, "Model", DataItem);
        builder.AddAttribute(3, "enctype", "multipart/form-data");
        // Both submit callbacks are created with this component as receiver, so it re-renders
        // after they run.
        builder.AddAttribute(4, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, HandleValidSubmit));
        builder.AddAttribute(5, "OnInvalidSubmit", EventCallback.Factory.Create<EditContext>(this, () =>
        {
            // Every failed validation, whatever the field, ends in the same generic error toast.
            // Per-field text comes from the ValidationMessage components.
            ToastService.ShowError(SystemMessages.Message9004, "", null);
        }));
        // The EditContext argument is ignored. The lambda returns the BuildFormContent method as
        // the fragment, and that method reads DataItem directly.
        builder.AddAttribute(6, "ChildContent", (RenderFragment<EditContext>)(context => BuildFormContent));
        builder.CloseComponent();
    }

    private void BuildFormContent(RenderTreeBuilder builder)
    {
        // The validator must sit inside the EditForm so it attaches to the form's EditContext and
        // enforces the data-annotation rules on DataItem.
        builder.OpenComponent<DataAnnotationsValidator>(0);
        builder.CloseComponent();
        builder.OpenComponent<AvContainer>(1);
        builder.AddAttribute(2, "ChildContent", (RenderFragment)BuildProfileFields);
        builder.CloseComponent();
    }

    /// <summary>
    /// Each field block uses its own range of sequence numbers, spaced so the helpers' offsets
    /// never overlap. For example, OpenRow at 10 uses 10 and 11, OpenField at 12 uses 12 to 18,
    /// AddTextInput at 20 uses 20 to 25, and AddValidationMessage at 30 uses 30 to 33. Each row is
    /// opened, filled with OpenField/CloseField pairs, then closed by one CloseElement.
    /// </summary>
    private void BuildProfileFields(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "brand-color-set1 p-1");
        builder.OpenElement(2, "h3");
        builder.AddAttribute(3, "class", "h4");
        builder.AddContent(4, DataDictionary.ComponentModeEdit);
        builder.CloseElement();
        builder.CloseElement();

        OpenRow(builder, 10);
        OpenField(builder, 12, "col-12 col-md-6", "FirstName", DataDictionary.FirstName);
        AddTextInput(builder, 20, "FirstName", 64, DataItem!.FirstName,
            EventCallback.Factory.Create<string>(this, value => { DataItem!.FirstName = value; }));
        AddValidationMessage(builder, 30, () => DataItem!.FirstName);
        CloseField(builder);
        OpenField(builder, 40, "col-12 col-md-6", "LastName", DataDictionary.LastName);
        AddTextInput(builder, 50, "LastName", 64, DataItem!.LastName,
            EventCallback.Factory.Create<string>(this, value => { DataItem!.LastName = value; }));
        AddValidationMessage(builder, 60, () => DataItem!.LastName);
        CloseField(builder);
        builder.CloseElement();

        OpenRow(builder, 70);
        OpenField(builder, 72, "col-12 col-md-6", "Gender", DataDictionary.Gender);
        builder.OpenComponent<AvEnumDropdown<GenderEnum, byte>>(80);
        builder.AddAttribute(81, "RemoveValue", (byte?)0);
        builder.AddAttribute(82, "SelectedValue", DataItem!.Gender);
        builder.AddAttribute(83, "SelectedValueChanged",
            EventCallback.Factory.Create<GenderEnum>(this, value => { DataItem!.Gender = value; }));
        builder.CloseComponent();
        AddValidationMessage(builder, 90, () => DataItem!.Gender);
        CloseField(builder);
        OpenField(builder, 100, "col-12 col-md-6", "DateOfBirth", DataDictionary.BirthDate);
        builder.OpenComponent<AvPersianDatePicker>(110);
        builder.AddAttribute(111, "SelectedDate", DataItem!.DateOfBirthPersian);
        builder.AddAttribute(112, "SelectedDateChanged",
            EventCallback.Factory.Create<string>(this, value => { DataItem!.DateOfBirthPersian = value; }));
        builder.CloseComponent();
        AddValidationMessage(builder, 120, () => DataItem!.DateOfBirthPersian);
        CloseField(builder);
        builder.CloseElement();

        OpenRow(builder, 130);
        OpenField(builder, 132, "col-12 col-lg-6", "Country", DataDictionary.Country);
        builder.OpenComponent<AvDropdown<CountryViewModel, Guid>>(140);
        builder.AddAttribute(141, "Id", "Country");
        builder.AddAttribute(142, "DataItems", countryList);
        // Changing country goes through UpdateProvinceList instead of just setting CountryId, so
        // the province and city below are reset.
        builder.AddAttribute(143, "SelectedValueChanged", EventCallback.Factory.Create<Guid>(this, UpdateProvinceList));
        // The shown selection comes from each option's selected attribute, computed against the
        // current DataItem value. No selected value is passed to the dropdown itself.
        builder.AddAttribute(144, "ItemTemplate", (RenderFragment<CountryViewModel>)(country =>
            BuildOption(country.Id, country.Name, country.Id == DataItem!.CountryId)));
        builder.CloseComponent();
        CloseField(builder);
        OpenField(builder, 150, "col-12 col-md-6 col-lg-3", "Province", DataDictionary.Province);
        builder.OpenComponent<AvDropdown<ProvinceViewModel, Guid>>(160);
        builder.AddAttribute(161, "Id", "Province");
        builder.AddAttribute(162, "DataItems", provinceList);
        builder.AddAttribute(163, "SelectedValueChanged", EventCallback.Factory.Create<Guid>(this, UpdateCityList));
        builder.AddAttribute(164, "FirstItemText", DataDictionary.ChooseProvince);
        builder.AddAttribute(165, "ItemTemplate", (RenderFragment<ProvinceViewModel>)(province =>
            BuildOption(province.Id, province.Name, province.Id == DataItem!.ProvinceId)));
        builder.CloseComponent();
        CloseField(builder);
        OpenField(builder, 170, "col-12 col-md-6 col-lg-3", "City", DataDictionary.City);
        builder.OpenComponent<AvDropdown<CityViewModel, Guid>>(180);
        builder.AddAttribute(181, "Id", "City");
        // This may be null, either before a province is picked or after the province is set to
        // Guid.Empty.
        builder.AddAttribute(182, "DataItems", cityList);
        builder.AddAttribute(183, "SelectedValueChanged",
            EventCallback.Factory.Create<Guid>(this, id => { DataItem!.CityId = id; }));
        builder.AddAttribute(184, "FirstItemText", DataDictionary.ChooseCity);
        builder.AddAttribute(185, "ItemTemplate", (RenderFragment<CityViewModel>)(city =>
            BuildOption(city.Id, city.CityName, city.Id == DataItem!.CityId)));
        builder.CloseComponent();
        AddValidationMessage(builder, 190, () => DataItem!.CityId);
        CloseField(builder);
        builder.CloseElement();

        OpenRow(builder, 200);
        OpenField(builder, 202, "col-12 col-lg-6", "MobileNo", DataDictionary.MobileNo);
        // Changes go through PhoneChanged instead of a plain setter, so the duplicate check runs
        // on every edit.
        AddTextInput(builder, 210, "MobileNo", 11, DataItem!.MobileNo,
            EventCallback.Factory.Create<string>(this, PhoneChanged));
        AddValidationMessage(builder, 220, () => DataItem!.MobileNo);
        // Shown next to the data-annotation message, not in place of it, and only while the last
        // check found the number in use. Its numbers 230 to 234 fit between the validation block
        // at 220 to 223 and the next field at 240.
        if (duplicatePhone)
        {
            builder.OpenElement(230, "div");
            builder.AddAttribute(231, "class", "form-control-validation mt-2");
            builder.OpenElement(232, "span");
            builder.AddAttribute(233, "class", "text-danger");
            builder.AddContent(234, string.Format(SystemMessages.DuplicateData, DataItem!.MobileNo));
            builder.CloseElement();
            builder.CloseElement();
        }
        CloseField(builder);
        OpenField(builder, 240, "col-12 col-md-6 col-lg-3", "EducationLevel", DataDictionary.EducationLevel);
        builder.OpenComponent<AvEnumDropdown<EducationLevelEnum, byte>>(250);
        builder.AddAttribute(251, "RemoveValue", (byte?)0);
        builder.AddAttribute(252, "ShowDefaultFirstItem", true);
        builder.AddAttribute(253, "SelectedValue", DataItem!.EducationLevel);
        builder.AddAttribute(254, "SelectedValueChanged",
            EventCallback.Factory.Create<EducationLevelEnum>(this, value => { DataItem!.EducationLevel = value; }));
        builder.CloseComponent();
        AddValidationMessage(builder, 260, () => DataItem!.EducationLevel);
        CloseField(builder);
        OpenField(builder, 270, "col-12 col-md-6 col-lg-3", "FieldOfStudy", DataDictionary.FieldOfStudy);
        AddTextInput(builder, 280, "FieldOfStudy", 256, DataItem!.FieldOfStudy,
            EventCallback.Factory.Create<string>(this, value => { DataItem!.FieldOfStudy = value; }));
        AddValidationMessage(builder, 290, () => DataItem!.FieldOfStudy);
        CloseField(builder);
        builder.CloseElement();

        OpenRow(builder, 300);
        builder.OpenElement(302, "div");
        builder.AddAttribute(303, "class", "col-12 col-lg-6");
        builder.OpenElement(304, "div");
        builder.AddAttribute(305, "class", "mb-3");
        // The current photo is passed in, but changes are only captured into photoAttachment.
        // DataItem.PhotoAttachment changes only at submit.
        builder.OpenComponent<InputItemAttachment>(306);
        builder.AddAttribute(307, "DataItem", DataItem?.PhotoAttachment);
        builder.AddAttribute(308, "SelectMessage", DataDictionary.SelectPhoto);
        builder.AddAttribute(309, "AttachmentSettings", WebAppSetting.ProfileSettings.PhotoAttachment);
        builder.AddAttribute(310, "AttachmentType", AttachmentFileTypeEnum.Image);
        builder.AddAttribute(311, "AttachmentItemChanged",
            EventCallback.Factory.Create<AttachmentData>(this, attachment => { photoAttachment = attachment; }));
        // Keying on the attachment object makes Blazor discard and recreate the control when
        // DataItem gets a different PhotoAttachment instance, so the control keeps no state from
        // the old photo.
        builder.SetKey(DataItem?.PhotoAttachment);
        builder.CloseComponent();
        // Closes the two divs opened by hand just above, the same pair that OpenField would have
        // opened.
        CloseField(builder);
        builder.CloseElement();

        OpenRow(builder, 320);
        OpenField(builder, 322, "col-12 col-md-6 col-lg-3", "EducationLevel", DataDictionary.EmailNotificationRecive);
        builder.OpenComponent<AvEnumDropdown<EmailNotificationSubscriptionEnum, byte>>(330);
        builder.AddAttribute(331, "SelectedValue", DataItem!.EmailNotificationSubscription);
        builder.AddAttribute(332, "SelectedValueChanged",
            EventCallback.Factory.Create<EmailNotificationSubscriptionEnum>(this, value => { DataItem!.EmailNotificationSubscription = value; }));
        builder.CloseComponent();
        CloseField(builder);
        OpenField(builder, 340, "col-12 col-md-6 col-lg-3", "EducationLevel", DataDictionary.SMSNotificationRecive);
        builder.OpenComponent<AvEnumDropdown<SMSNotificationSubscriptionEnum, byte>>(350);
        builder.AddAttribute(351, "SelectedValue", DataItem!.SMSNotificationSubscription);
        builder.AddAttribute(352, "SelectedValueChanged",
            EventCallback.Factory.Create<SMSNotificationSubscriptionEnum>(this, value => { DataItem!.SMSNotificationSubscription = value; }));
        builder.CloseComponent();
        CloseField(builder);
        builder.CloseElement();

        OpenRow(builder, 360);
        // A null labelFor makes OpenField leave the for attribute off the label.
        OpenField(builder, 362, "col-12 col-md-6", null, DataDictionary.IsPrivate);
        builder.OpenElement(370, "div");
        builder.AddAttribute(371, "class", "form-control");
        builder.OpenComponent<AvInputCheckToggle>(372);
        builder.AddAttribute(373, "DataOn", DataDictionary.Private);
        builder.AddAttribute(374, "DataOff", DataDictionary.Public);
        builder.AddAttribute(375, "Value", DataItem!.IsPrivate);
        builder.AddAttribute(376, "ValueChanged",
            EventCallback.Factory.Create<bool>(this, value => { DataItem!.IsPrivate = value; }));
        builder.CloseComponent();
        builder.CloseElement();
        AddValidationMessage(builder, 380, () => DataItem!.IsPrivate);
        CloseField(builder);
        builder.CloseElement();

        builder.OpenElement(390, "div");
        builder.AddAttribute(391, "class", "box-command");
        builder.OpenComponent<AvSaveButton>(392);
        builder.AddAttribute(393, "SaveMode", FormEditorModeEnum.Edit);
        builder.CloseComponent();
        builder.OpenComponent<AvCancelLinkButton>(394);
        builder.AddAttribute(395, "NavigateUrl", IndexNavigateUrl);
        builder.CloseComponent();
        builder.CloseElement();
    }

    /// <summary>
    /// Leaves the row div open; the caller closes it with CloseElement after its fields. Uses
    /// sequence and sequence + 1.
    /// </summary>
    private static void OpenRow(RenderTreeBuilder builder, int sequence)
    {
        builder.OpenElement(sequence, "div");
        builder.AddAttribute(sequence + 1, "class", "row");
    }

    /// <summary>
    /// Opens the column div and its mb-3 wrapper, writes the label, and leaves both divs open for
    /// the field's input and messages. It uses sequence through sequence + 6. When labelFor is
    /// null, sequence + 5 is skipped, which Blazor allows because numbers only need to increase and
    /// stay fixed per location.
    /// </summary>
    private static void OpenField(RenderTreeBuilder builder, int sequence, string columnClass, string? labelFor, string labelText)
    {
        builder.OpenElement(sequence, "div");
        builder.AddAttribute(sequence + 1, "class", columnClass);
        builder.OpenElement(sequence + 2, "div");
        builder.AddAttribute(sequence + 3, "class", "mb-3");
        builder.OpenElement(sequence + 4, "label");
        if (labelFor != null)
            builder.AddAttribute(sequence + 5, "for", labelFor);
        builder.AddContent(sequence + 6, labelText);
        builder.CloseElement();
    }

    /// <summary>
    /// Closes exactly the two divs that OpenField left open. Called without a matching OpenField,
    /// it would close the caller's enclosing elements instead.
    /// </summary>
    private static void CloseField(RenderTreeBuilder builder)
    {
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// The id serves both as the input's Id, matching the label's for attribute, and as the
    /// property name given to GetRequiredFrom, so it must match a property of DataItem. Uses
    /// sequence through sequence + 5.
    /// </summary>
    private void AddTextInput(RenderTreeBuilder builder, int sequence, string id, int maxLength, string? value, EventCallback<string> valueChanged)
    {
        builder.OpenComponent<AvInputText>(sequence);
        builder.AddAttribute(sequence + 1, "Id", id);
        builder.AddAttribute(sequence + 2, "IsRequired", DataAnnotationExtension.GetRequiredFrom(DataItem!, id));
        builder.AddAttribute(sequence + 3, "MaxLength", maxLength);
        builder.AddAttribute(sequence + 4, "Value", value);
        builder.AddAttribute(sequence + 5, "ValueChanged", valueChanged);
        builder.CloseComponent();
    }

    /// <summary>
    /// Must be rendered inside the EditForm, because ValidationMessage finds its EditContext
    /// through the cascade. The expression names the model field whose messages are shown. Uses
    /// sequence through sequence + 3.
    /// </summary>
    private static void AddValidationMessage<TValue>(RenderTreeBuilder builder, int sequence, Expression<Func<TValue>> field)
    {
        builder.OpenElement(sequence, "div");
        builder.AddAttribute(sequence + 1, "class", "form-control-validation");
        builder.OpenComponent<ValidationMessage<TValue>>(sequence + 2);
        builder.AddAttribute(sequence + 3, "For", field);
        builder.CloseComponent();
        builder.CloseElement();
    }

    /// <summary>
    /// Returns a fragment for one option element. Its sequence numbers 0 to 3 are local to that
    /// fragment, so they never collide with the caller's. When selected is false, Blazor leaves the
    /// attribute off, so only the matching option is marked.
    /// </summary>
    private static RenderFragment BuildOption(Guid id, string? text, bool selected) => builder =>
    {
        builder.OpenElement(0, "option");
        builder.AddAttribute(1, "value", id);
        builder.AddAttribute(2, "selected", selected);
        builder.AddContent(3, text);
        builder.CloseElement();
    };
}
