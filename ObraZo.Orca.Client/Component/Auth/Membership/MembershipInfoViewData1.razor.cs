/*
 * Shows one member's profile and account details read-only, with commands to force a password
 * reset, edit roles, disable or enable the account, deactivate it and change the member's office.
 * Each time parameters arrive, OnParametersSetAsync turns the member's country, province and city
 * ids into view models and rebuilds the role title text from RoleList. BuildRenderTree then lays
 * out panels and four dialogs; the component references for those dialogs are captured during
 * rendering and used by the handlers to show and hide them. Account state changes go through
 * MembershipService and then reload DataItem by UserId. The password reset is handed to the parent
 * through OnSelectedPasswordChanged. Role edits are written into DataItem.Roles directly, then
 * committed by ChangeRoles or rolled back by Cancel from a snapshot.
 */
using ObraZo.Orca.Assistant;
using ObraZo.Orca.Client.Component.Auth.Role;
using ObraZo.Orca.Client.Component.Core.Waiting;
using ObraZo.Orca.Client.Services.Auth;
using ObraZo.Orca.Client.Services.General;
using ObraZo.Orca.Client.Services.Lookup;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.Helpers.Enum.General;
using ObraZo.Orca.Translation;
using ObraZo.Orca.UI.Common.Skin;
using ObraZo.Orca.UI.Components.Alert;
using ObraZo.Orca.UI.Components.Button;
using ObraZo.Orca.UI.Components.Container;
using ObraZo.Orca.UI.Components.Dialog;
using ObraZo.Orca.UI.Components.DropDown;
using ObraZo.Orca.UI.Components.Input;
using ObraZo.Orca.UI.Components.Label;
using ObraZo.Orca.UI.Components.Link;
using ObraZo.Orca.UI.Components.Tag;
using ObraZo.Orca.UI.Components.Viewer;
using ObraZo.Orca.ViewModels.Auth;
using ObraZo.Orca.ViewModels.Auth.General;
using ObraZo.Orca.ViewModels.General.Category;
using ObraZo.Orca.ViewModels.Lookup.City;
using ObraZo.Orca.ViewModels.Lookup.Country;
using ObraZo.Orca.ViewModels.Lookup.Province;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System.ComponentModel.DataAnnotations;

namespace ObraZo.Orca.Client.Component.Auth.Membership
{
    /// <summary>
    /// The render tree is written by hand in C#. DataItem together with DataItemChanged follows the
    /// Blazor two-way binding convention, so a parent can bind DataItem.
    /// </summary>
    public class MembershipInfoViewData1 : ComponentBase
    {
        #region ctor
        [Inject]
        public CategoryService CategoryService { get; set; }
        [Inject]
        public ProfileService ProfileService { get; set; }
        [Inject]
        public CountryService CountryService { get; set; }
        [Inject]
        public ProvinceService ProvinceService { get; set; }
        [Inject]
        public CityService CityService { get; set; }
        [Inject]
        public RoleService RoleService { get; set; }
        [Inject]
        public MembershipService MembershipService { get; set; }
        #endregion

        #region fields
        /// <summary>
        /// Whether the new password should also go out by SMS. It is bound to the toggle in the
        /// password modal and copied into the DTO by ChangePassword. It is not reset after a
        /// request is sent.
        /// </summary>
        private bool sendSMS = false;
        /// <summary>
        /// Maps role name to role title. GetRoles fills it once from RoleList during
        /// initialization, and it serves as the option list of the role check list. It is not
        /// rebuilt if RoleList changes later.
        /// </summary>
        private Dictionary<string, string> roleDictionary = new();
        /// <summary>
        /// Location records resolved from DataItem's ids in OnParametersSetAsync. Each is null when
        /// its id is Guid.Empty, and then the matching row shows its caption without a value.
        /// </summary>
        private CountryViewModel Country { get; set; }
        private ProvinceViewModel Province { get; set; }
        private CityViewModel City { get; set; }
        /// <summary>
        /// Comma-joined titles of the member's roles, built by ShowRoles and shown in the tag view.
        /// </summary>
        private string dataItemRoles { get; set; }
        /// <summary>
        /// True while the role check list is shown. It also hides the command bar, so Save and
        /// Cancel in the role panel are the only actions while editing.
        /// </summary>
        private bool isEditRole { get; set; } = false;
        /// <summary>
        /// Copy of DataItem.Roles taken when Edit roles is clicked. Cancel puts it back after the
        /// check list has replaced DataItem.Roles.
        /// </summary>
        private Dictionary<string, string> originalRoles;

        /// <summary>
        /// These component references are filled by AddComponentReferenceCapture during rendering.
        /// They stay null until the first render that includes their component.
        /// </summary>
        private AvModalDialog modalChangedPassword { get; set; }
        private AvButton changePasswordButton { get; set; }
        private AvConfirmationDialog avDeleteConfirmationDisable { get; set; }
        private AvConfirmationDialog avDeleteConfirmationDeactive { get; set; }
        /// <summary>
        /// Text of the new password field. GeneratePassword overwrites it, and the field's
        /// ValueChanged writes the user's edits back into it.
        /// </summary>
        private string passwordValue = string.Empty;
        private AvModalDialog avModalOffice;
        private IList<CategoryViewModel> officeList { get; set; }
        /// <summary>
        /// Office picked in the office dialog; HandleChangeCategory sends it on Save.
        /// </summary>
        private Guid useroOfficeId;
        #endregion

        #region parameters
        [Parameter]
        public MembershipDetailViewModel DataItem { get; set; }
        [Parameter]
        public bool ShowAreaRole { get; set; }
        [Parameter]
        public IList<OrcaRoleViewModel> RoleList { get; set; }
        [Parameter]
        public EventCallback<Guid> OnItemDeleting { get; set; }
        [Parameter]
        public EventCallback<MembershipDetailViewModel> DataItemChanged { get; set; }
        [Parameter]
        public EventCallback<CustomResetPasswordDTO> OnSelectedPasswordChanged { get; set; }
        [Parameter]
        public EventCallback OnDeactive{ get; set; }
        #endregion

        #region overrid
        /// <summary>
        /// Blazor calls this after initialization and again whenever the parent passes parameters,
        /// so all three location lookups repeat on every parameter set. The lookups are awaited one
        /// after another. When DataItem is null, the earlier Country, Province and City are kept;
        /// the form shows only the waiting indicator then, so they are not displayed.
        /// </summary>
        protected override async Task OnParametersSetAsync()
        {
            if (DataItem != null)
            {
                // Guid.Empty marks an unset location. Clearing to null here stops a previous
                // member's country from showing for a member without one.
                if (DataItem.CountryId != Guid.Empty)
                {
                    Country = await CountryService.GetByIdAsync(DataItem.CountryId);
                }
                else
                {
                    Country = null;
                }

                if (DataItem.ProvinceId != Guid.Empty)
                {
                    Province = await ProvinceService.GetByIdAsync(DataItem.ProvinceId);
                }
                else
                {
                    Province = null;
                }


                if (DataItem.CityId != Guid.Empty)
                {
                    City = await CityService.GetByIdAsync(DataItem.CityId);
                }
                else
                {
                    City = null;
                }
            }

            // This call sits outside the null check because ShowRoles does its own checks on
            // RoleList and DataItem.Roles.
            ShowRoles();
        }
        /// <summary>
        /// Initialization runs before the first OnParametersSetAsync, so roleDictionary is built
        /// from the RoleList passed when the component is created.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            GetRoles();
        }
        #endregion

        #region methods
        /// <summary>
        /// The reset request is handed to the parent instead of calling a service here. Because the
        /// callback is awaited, the button's progress stops and the modal closes only after the
        /// parent's handler finishes. StopProgress is needed because the submit button was rendered
        /// with AutoShowProgress.
        /// </summary>
        protected async Task ChangePassword()
        {
            var dataItem = new CustomResetPasswordDTO()
            {
                Email = DataItem.Email,
                Password = passwordValue,
                SendSMS = sendSMS
            };
            await OnSelectedPasswordChanged.InvokeAsync(dataItem);
            changePasswordButton.StopProgress(false);
            modalChangedPassword.Hide();
        }
        protected async Task ShowResetPasswordModal()
        {
            await modalChangedPassword.Show();
        }
        /// <summary>
        /// Clears the viewed member and tells the parent through DataItemChanged. With DataItem
        /// null, the form shows WaitingDefault in place of the panels.
        /// </summary>
        protected async Task ResetDataItem()
        {
            DataItem = null;
            await DataItemChanged.InvokeAsync(DataItem);
        }
        /// <summary>
        /// Only opens the confirmation dialog. The service call happens in DeactiveConfirmedAsync
        /// once the user confirms.
        /// </summary>
        protected async Task HandleDeactivate()
        {
            await avDeleteConfirmationDeactive.Show();
        }
        /// <summary>
        /// Only opens the confirmation dialog. DeleteDisableConfirmedAsync performs the disable
        /// once the user confirms.
        /// </summary>
        protected async Task HandleDisable()
        {
            await avDeleteConfirmationDisable.Show();
        }
        /// <summary>
        /// Enabling needs no confirmation. The service is called with DataItem.Id, but the fresh
        /// record is fetched by DataItem.UserId. Replacing DataItem re-renders the alert and swaps
        /// the Enable button back to Disable.
        /// </summary>
        protected async Task HandleEnable()
        {
            await MembershipService.EnableAsync(DataItem.Id);
            DataItem = await MembershipService.GetByIdAsync(DataItem.UserId);
        }
        protected async Task ChangeRoles()
        {
            // Sends the Roles dictionary as edited in the check list, since SelectedDataChanged
            // writes straight into DataItem.Roles. Cancel restores the roles held before editing.
            await MembershipService.ChangeRolesAsync(new UserRolesDTO
            {
                Roles = DataItem.Roles,
                UserId = DataItem.UserId
            });
            isEditRole = false;
            // The reload replaces DataItem.Roles with the stored roles. ShowRoles then rebuilds
            // the tag text, which would otherwise still list the roles from before editing.
            DataItem = await MembershipService.GetByIdAsync(DataItem.UserId);
            ShowRoles();
        }
        protected void Cancel()
        {
            // originalRoles is a separate copy, so edits made through SelectedDataChanged never
            // reached it, and restoring it undoes them in DataItem. dataItemRoles was not touched
            // during editing, so the tag view needs no rebuild.
            DataItem.Roles = originalRoles;
            isEditRole = false;
        }
        protected void GeneratePassword()
        {
            // Replaces the field's text with a password from RandomUtility, called with four fixed
            // arguments.
            passwordValue = RandomUtility.GetRandomPassword(3, 2, 2, 1);
        }
        protected void CancelDeactiveDialog()
        {
            avDeleteConfirmationDeactive.Hide();
        }
        protected void CancelDisableDialog()
        {
            avDeleteConfirmationDisable.Hide();
        }
        /// <summary>
        /// Runs from the disable confirmation's OnConfirm. The record is then reloaded by UserId,
        /// so the Disabled flag, the warning alert and the Enable button reflect the result.
        /// </summary>
        protected async Task DeleteDisableConfirmedAsync()
        {
            await MembershipService.DisabeAsync(DataItem.Id);
            DataItem = await MembershipService.GetByIdAsync(DataItem.UserId);
            avDeleteConfirmationDisable.Hide();
        }
        /// <summary>
        /// Deactivation clears DataItem locally, so the form falls back to the waiting indicator.
        /// It then raises OnDeactive so the parent can react.
        /// </summary>
        protected async Task DeactiveConfirmedAsync()
        {
            await MembershipService.DeactivateAsync(DataItem.Id);
            DataItem = null;
            await OnDeactive.InvokeAsync();
            avDeleteConfirmationDeactive.Hide();
        }
        protected async Task HandleOpenOfficeModal()
        {
            // The dialog opens before the offices are loaded. BuildOfficeContent renders nothing
            // while officeList is null, and the list appears when the call returns and the
            // component re-renders after the handler. The list is fetched again on every opening.
            await avModalOffice.Show();
            officeList = await CategoryService.GetRootCategoriesAsync(CategoryPartTypeEnum.Office);
            // Preselects the member's current office if it is among the root offices, otherwise
            // Guid.Empty. For example, if DataItem.CategoryId matches no loaded office, Save sends
            // Guid.Empty unless the user picks one.
            useroOfficeId = officeList?.FirstOrDefault(o => o.Id == DataItem.CategoryId)?.Id ?? Guid.Empty;
        }
        protected void HandleOfficeChanged(Guid e)
        {
            // Holds the chosen office until Save. It is reset to the preselected office each time
            // the dialog opens.
            useroOfficeId = e;
        }
        /// <summary>
        /// Sends useroOfficeId as it stands, which is Guid.Empty if no office is selected.
        /// DataItem takes the sent office, so the dialog preselects it when opened again.
        /// </summary>
        protected async Task HandleChangeCategory()
        {
            // The office change is keyed by UserId, while the enable, disable and deactivate calls
            // use Id.
            await ProfileService.ChangeCategoryId(DataItem.UserId, useroOfficeId);
            DataItem.CategoryId = useroOfficeId;
            avModalOffice.Hide();
        }
        /// <summary>
        /// Dictionary.Add throws ArgumentException if two roles in RoleList share a Name. This runs
        /// only once, so a null RoleList at initialization leaves the dictionary empty for the
        /// component's lifetime.
        /// </summary>
        private void GetRoles()
        {
            if (RoleList != null)
            {
                foreach (var item in RoleList)
                {
                    roleDictionary.Add(item.Name, item.Title);
                }
            }
        }
        private void ShowRoles()
        {
            // If either is missing, dataItemRoles keeps its previous text.
            if (RoleList == null || DataItem?.Roles == null)
            {
                return;
            }

            // Titles come out in RoleList order, and role names in DataItem.Roles that are not in
            // RoleList are dropped. For example, with RoleList Admin→Administrator and
            // Editor→Writer, keys {Editor} give "Writer" and keys {Admin, Editor} give
            // "Administrator,Writer".
            dataItemRoles = string.Join(",", RoleList.Where(x => DataItem.Roles.Keys.Contains(x.Name))
                    .Select(s => s.Title));
        }
        #endregion

        #region render
        /// <summary>
        /// The container's content, including the password modal, comes from BuildFormContent. The
        /// office modal and the two confirmation dialogs are rendered here on every pass, even when
        /// DataItem is null, so their references exist from the first render onward.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<AvContainer>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)BuildFormContent);
            builder.CloseComponent();

            builder.OpenComponent<AvModalDialog>(2);
            builder.AddAttribute(3, "IsShowClose", true);
            // The close icon only hides the dialog. useroOfficeId keeps the pending choice until
            // HandleOpenOfficeModal resets it on the next opening.
            builder.AddAttribute(4, "OnClose", EventCallback.Factory.Create(this, () => { avModalOffice.Hide(); }));
            builder.AddAttribute(5, "Title", DataDictionary.ChangeOffice);
            builder.AddAttribute(6, "ChildContent", (RenderFragment)BuildOfficeContent);
            builder.AddComponentReferenceCapture(7, value => avModalOffice = (AvModalDialog)value);
            builder.CloseComponent();

            builder.OpenComponent<AvConfirmationDialog>(8);
            builder.AddAttribute(9, "OnConfirm", EventCallback.Factory.Create(this, DeleteDisableConfirmedAsync));
            builder.AddAttribute(10, "OnCancel", EventCallback.Factory.Create(this, CancelDisableDialog));
            builder.AddAttribute(11, "Title", DataDictionary.Delete);
            // The message is chosen from DataItem.Disabled at render time.
            builder.AddAttribute(12, "ChildContent", (RenderFragment)(content =>
                content.AddContent(0, DataItem.Disabled ? SystemMessages.Message2014 : SystemMessages.Message2030)));
            builder.AddComponentReferenceCapture(13, value => avDeleteConfirmationDisable = (AvConfirmationDialog)value);
            builder.CloseComponent();

            builder.OpenComponent<AvConfirmationDialog>(14);
            builder.AddAttribute(15, "OnConfirm", EventCallback.Factory.Create(this, DeactiveConfirmedAsync));
            builder.AddAttribute(16, "OnCancel", EventCallback.Factory.Create(this, CancelDeactiveDialog));
            builder.AddAttribute(17, "Title", DataDictionary.Delete);
            builder.AddAttribute(18, "ChildContent", (RenderFragment)(content =>
                content.AddContent(0, SystemMessages.Message2031)));
            builder.AddComponentReferenceCapture(19, value => avDeleteConfirmationDeactive = (AvConfirmationDialog)value);
            builder.CloseComponent();
        }
        private void BuildFormContent(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "av-form-content");
            if (DataItem != null)
            {
                // Deactive takes precedence: a member who is both deactivated and disabled gets
                // only the danger alert.
                if (DataItem.Deactive)
                {
                    AddAlert(builder, ThemeTypeEnum.Danger, DataDictionary.Deactive,
                        string.Format(DataDictionary.DeactiveDesc, DataItem.DeactiveDatePersian));
                }
                else if (DataItem.Disabled)
                {
                    AddAlert(builder, ThemeTypeEnum.Warning, DataDictionary.Disabled,
                        string.Format(DataDictionary.DisabledDesc, DataItem.DisabledDatePersian));
                }

                AddPanel(builder, "bi-person-fill", TextFragment(DataDictionary.Profile), BuildProfileContent);
                AddPanel(builder, "bi-person", TextFragment(DataDictionary.AccountInfo), BuildAccountContent);
                if (ShowAreaRole)
                {
                    AddPanel(builder, "bi-person-square", BuildRoleTitle, BuildRoleContent);
                }
                // The command bar is left out in role edit mode, so none of its actions can start
                // while role edits are pending.
                if (!isEditRole)
                {
                    BuildCommands(builder);
                }
            }
            else
            {
                builder.OpenComponent<WaitingDefault>(2);
                builder.CloseComponent();
            }
            // The password modal is rendered even when DataItem is null, so modalChangedPassword
            // stays captured.
            BuildPasswordModal(builder);
            builder.CloseElement();
        }
        /// <summary>
        /// Wraps a plain string as a RenderFragment for parameters that take templates, such as
        /// panel titles and alert bodies.
        /// </summary>
        private static RenderFragment TextFragment(string text)
        {
            return builder => builder.AddContent(0, text);
        }
        private static void AddAlert(RenderTreeBuilder builder, ThemeTypeEnum theme, string title, string text)
        {
            builder.OpenComponent<AvAlert>(0);
            builder.AddAttribute(1, "Theme", (ThemeTypeEnum?)theme);
            builder.AddAttribute(2, "Title", title);
            builder.AddAttribute(3, "ChildContent", TextFragment(text));
            builder.CloseComponent();
        }
        /// <summary>
        /// Every panel is rendered non-collapsible with a bottom margin; only the icon, title and
        /// body differ.
        /// </summary>
        private static void AddPanel(RenderTreeBuilder builder, string iconCssClass, RenderFragment titleTemplate, RenderFragment childContent)
        {
            builder.OpenComponent<AvPanel>(0);
            builder.AddAttribute(1, "IconCssClass", iconCssClass);
            builder.AddAttribute(2, "IsCollapsible", false);
            builder.AddAttribute(3, "CssClassAdditional", "mb-3");
            builder.AddAttribute(4, "TitleTemplate", titleTemplate);
            builder.AddAttribute(5, "ChildContent", childContent);
            builder.CloseComponent();
        }
        /// <summary>
        /// With hasValue false, the value column is omitted rather than rendered empty. Callers use
        /// this for caption-only rows and for locations that did not resolve.
        /// </summary>
        private static void AddInfoRow(RenderTreeBuilder builder, string caption, string value, bool hasValue = true)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row mb-2");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "col-6");
            builder.AddContent(4, caption);
            builder.CloseElement();
            if (hasValue)
            {
                builder.OpenElement(5, "div");
                builder.AddAttribute(6, "class", "col-6");
                builder.AddContent(7, value);
                builder.CloseElement();
            }
            builder.CloseElement();
        }
        /// <summary>
        /// Reached only through the Profile panel, which BuildFormContent adds only when DataItem
        /// is not null.
        /// </summary>
        private void BuildProfileContent(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row p-2");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "col-12 col-sm-6 col-md-8");
            AddInfoRow(builder, DataDictionary.FirstName, DataItem.FirstName);
            AddInfoRow(builder, DataDictionary.LastName, DataItem.LastName);
            AddInfoRow(builder, DataDictionary.BirthDate, DataItem.DateOfBirthPersian);
            AddInfoRow(builder, DataDictionary.Gender, EnumUtility.GetDisplayName<GenderEnum>(DataItem.Gender));
            AddInfoRow(builder, DataDictionary.MobileNo, DataItem.MobileNo);
            builder.CloseElement();
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "col-12 col-sm-6 col-md-4");
            // The two img branches use different sequence numbers, so the diff treats the photo
            // and the default avatar as distinct elements when one replaces the other.
            if (DataItem.PhotoAttachment != null)
            {
                builder.OpenElement(6, "img");
                builder.AddAttribute(7, "class", "w-50 rounded-circle shadow-sm");
                builder.AddAttribute(8, "src", DataItem.PhotoAttachment.Data);
                builder.CloseElement();
            }
            else
            {
                builder.OpenElement(9, "img");
                builder.AddAttribute(10, "class", "w-50 rounded-circle shadow");
                builder.AddAttribute(11, "src", "/img/general/Auth/avatar-default.png");
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();

            builder.AddMarkupContent(12, "<hr>");

            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "row p-2");
            builder.OpenElement(15, "div");
            builder.AddAttribute(16, "class", "col-12 col-sm-6 col-md-8");
            // An EducationLevel still at its default value shows a dash instead of an enum display
            // name.
            AddInfoRow(builder, DataDictionary.EducationLevel,
                DataItem.EducationLevel != default
                    ? EnumUtility.GetDisplayName<EducationLevelEnum>(DataItem.EducationLevel)
                    : "-");
            AddInfoRow(builder, DataDictionary.FieldOfStudy, DataItem.FieldOfStudy);
            // A caption-only row: the value is null and its column is omitted.
            AddInfoRow(builder, DataDictionary.IsPrivate, null, false);
            builder.CloseElement();
            builder.OpenElement(17, "div");
            builder.AddAttribute(18, "class", "col-12 col-sm-6 col-md-2");
            // The null check is passed as hasValue, so a location that did not resolve shows its
            // caption alone.
            AddInfoRow(builder, DataDictionary.Country, Country?.Name, Country != null);
            AddInfoRow(builder, DataDictionary.Province, Province?.Name, Province != null);
            AddInfoRow(builder, DataDictionary.City, City?.CityName, City != null);
            builder.CloseElement();
            builder.CloseElement();
        }
        /// <summary>
        /// One four-column row: a caption and date on the left, a caption and a boolean viewer on
        /// the right, with the value columns carrying the ltrtext class.
        /// </summary>
        private static void AddAccountRow(RenderTreeBuilder builder, string dateCaption, string dateValue, string flagCaption, bool flagValue)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "col-6 col-sm-3 mb-2");
            builder.AddContent(4, dateCaption);
            builder.CloseElement();
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "col-6 col-sm-3 ltrtext mb-2");
            builder.AddContent(7, dateValue);
            builder.CloseElement();
            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "col-6 col-sm-3 mb-2");
            builder.AddContent(10, flagCaption);
            builder.CloseElement();
            builder.OpenElement(11, "div");
            builder.AddAttribute(12, "class", "col-6 col-sm-3 ltrtext mb-2");
            builder.OpenComponent<AvBooleanView>(13);
            builder.AddAttribute(14, "Value", flagValue);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
        }
        /// <summary>
        /// Three rows pairing a date with a flag, followed by the free-text description on
        /// full-width rows.
        /// </summary>
        private void BuildAccountContent(RenderTreeBuilder builder)
        {
            AddAccountRow(builder, DataDictionary.CreateDate, DataItem.CreateDatePersian,
                DataDictionary.EmailConfirmationSent, DataItem.EmailConfirmationSent);
            AddAccountRow(builder, DataDictionary.PasswordChangeDate, DataItem.PasswordChangeDatePersian,
                DataDictionary.EmailComfirm, DataItem.EmailConfirmed);
            AddAccountRow(builder, DataDictionary.LastUpdate, DataItem.LastUpdatePersian,
                DataDictionary.AccountDisableStatus, DataItem.Disabled);

            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", " row");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "col-12 mb-2");
            builder.AddContent(4, DataDictionary.Description);
            builder.CloseElement();
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "col-12 mb-2");
            builder.AddContent(7, DataItem.Description);
            builder.CloseElement();
            builder.CloseElement();
        }
        private void BuildRoleTitle(RenderTreeBuilder builder)
        {
            builder.OpenComponent<AvLabel>(0);
            builder.AddAttribute(1, "Title", DataDictionary.Role);
            builder.CloseComponent();
        }
        /// <summary>
        /// In edit mode, the check list offers roleDictionary and binds its selection to
        /// DataItem.Roles. Each change replaces the dictionary on DataItem, which is why the edit
        /// button takes a snapshot first.
        /// </summary>
        private void BuildRoleContent(RenderTreeBuilder builder)
        {
            if (!isEditRole)
            {
                builder.OpenComponent<AvTagView>(0);
                builder.AddAttribute(1, "DataItem", dataItemRoles);
                builder.CloseComponent();
            }
            else
            {
                builder.OpenComponent<RoleCheckList2>(2);
                builder.AddAttribute(3, "DataItems", roleDictionary);
                builder.AddAttribute(4, "QuickSearch", true);
                builder.AddAttribute(5, "ShowLoading", true);
                builder.AddAttribute(6, "SelectedData", DataItem.Roles);
                builder.AddAttribute(7, "SelectedDataChanged",
                    EventCallback.Factory.Create<Dictionary<string, string>>(this, value => DataItem.Roles = value));
                builder.CloseComponent();

                builder.OpenElement(8, "div");
                builder.AddAttribute(9, "class", "box-command");
                builder.OpenComponent<AvSaveButton>(10);
                builder.AddAttribute(11, "OnClick", EventCallback.Factory.Create<EventArgs>(this, ChangeRoles));
                builder.CloseComponent();
                builder.OpenComponent<AvCancelButton>(12);
                builder.AddAttribute(13, "OnClick", EventCallback.Factory.Create<EventArgs>(this, Cancel));
                builder.CloseComponent();
                builder.CloseElement();
            }
        }
        /// <summary>
        /// A null icon or theme leaves that parameter unset on AvButton, instead of passing null to
        /// it.
        /// </summary>
        private static void AddButton(RenderTreeBuilder builder, string iconCssClass, ThemeTypeEnum? theme, string text, EventCallback<EventArgs> onClick)
        {
            builder.OpenComponent<AvButton>(0);
            if (iconCssClass != null)
            {
                builder.AddAttribute(1, "IconCssClass", iconCssClass);
            }
            if (theme.HasValue)
            {
                builder.AddAttribute(2, "Theme", theme);
            }
            builder.AddAttribute(3, "Text", text);
            builder.AddAttribute(4, "OnClick", onClick);
            builder.CloseComponent();
        }
        /// <summary>
        /// A deactivated member gets only the cancel button. Otherwise the bar offers reset
        /// password, edit roles when ShowAreaRole is set, Disable or Enable depending on Disabled,
        /// Deactivate and Change office.
        /// </summary>
        private void BuildCommands(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "box-command");
            if (!DataItem.Deactive)
            {
                AddButton(builder, "bi-arrow-clockwise", ThemeTypeEnum.Primary, DataDictionary.ForceResetPassword,
                    EventCallback.Factory.Create<EventArgs>(this, ShowResetPasswordModal));
                if (ShowAreaRole)
                {
                    // The copy is taken before edit mode starts; a null Roles stays null.
                    AddButton(builder, "bi-person-plus-fill", null, DataDictionary.EditRoles,
                        EventCallback.Factory.Create<EventArgs>(this, () => { originalRoles = DataItem.Roles == null ? null : new Dictionary<string, string>(DataItem.Roles); isEditRole = true; }));
                }
                if (!DataItem.Disabled)
                {
                    AddButton(builder, "bi-lock", ThemeTypeEnum.Warning, DataDictionary.Disable,
                        EventCallback.Factory.Create<EventArgs>(this, HandleDisable));
                }
                else
                {
                    AddButton(builder, "bi-check", ThemeTypeEnum.Success, DataDictionary.Enable,
                        EventCallback.Factory.Create<EventArgs>(this, HandleEnable));
                }
                AddButton(builder, "bi-person-x-fill", ThemeTypeEnum.Danger, DataDictionary.Deactivate,
                    EventCallback.Factory.Create<EventArgs>(this, HandleDeactivate));
                AddButton(builder, null, null, Buttons.ChangeOffice,
                    EventCallback.Factory.Create<EventArgs>(this, HandleOpenOfficeModal));
            }
            // This cancel clears the view through ResetDataItem and appears in every account
            // state.
            builder.OpenComponent<AvCancelButton>(2);
            builder.AddAttribute(3, "OnClick", EventCallback.Factory.Create<EventArgs>(this, ResetDataItem));
            builder.CloseComponent();
            builder.CloseElement();
        }
        /// <summary>
        /// Closing through the icon or the cancel button only hides the modal. The typed password
        /// and the SMS flag are kept for the next opening.
        /// </summary>
        private void BuildPasswordModal(RenderTreeBuilder builder)
        {
            builder.OpenComponent<AvModalDialog>(0);
            builder.AddAttribute(1, "IsShowClose", true);
            builder.AddAttribute(2, "OnClose", EventCallback.Factory.Create(this, () => { modalChangedPassword.Hide(); }));
            builder.AddAttribute(3, "Title", DataDictionary.ForceResetPassword);
            builder.AddAttribute(4, "ChildContent", (RenderFragment)BuildPasswordContent);
            builder.AddComponentReferenceCapture(5, value => modalChangedPassword = (AvModalDialog)value);
            builder.CloseComponent();
        }
        private void BuildPasswordContent(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "p");
            builder.AddContent(1, SystemMessages.Message3039);
            builder.AddMarkupContent(2, "<br>");
            builder.CloseElement();

            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "mb-3");
            builder.OpenElement(5, "label");
            builder.AddAttribute(6, "for", "NewPassword");
            builder.AddContent(7, DataDictionary.NewPassword);
            builder.CloseElement();
            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "input-group");
            builder.OpenComponent<AvInputText>(10);
            builder.AddAttribute(11, "Id", "NewPassword");
            builder.AddAttribute(12, "CssClass", "form-control ltrtext");
            builder.AddAttribute(13, "MaxLength", 16);
            builder.AddAttribute(14, "IsRequired", true);
            // Value and ValueChanged bind passwordValue both ways, so a generated password appears
            // in the field and typed edits flow back.
            builder.AddAttribute(15, "Value", passwordValue);
            builder.AddAttribute(16, "ValueChanged",
                EventCallback.Factory.Create<string>(this, value => passwordValue = value));
            builder.CloseComponent();
            builder.OpenComponent<AvHyperLink>(17);
            builder.AddAttribute(18, "CssClass", "btn btn-primary input-group-text");
            builder.AddAttribute(19, "OnLinkClick", EventCallback.Factory.Create(this, GeneratePassword));
            builder.AddAttribute(20, "IconCssClass", "bi-arrow-counterclockwise");
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(21, "div");
            builder.AddAttribute(22, "class", "mb-3");
            builder.OpenElement(23, "label");
            builder.AddContent(24, DataDictionary.SendNewPasswordSMS);
            builder.CloseElement();
            builder.OpenComponent<AvInputCheckToggle>(25);
            builder.AddAttribute(26, "Value", sendSMS);
            builder.AddAttribute(27, "ValueChanged",
                EventCallback.Factory.Create<bool>(this, value => sendSMS = value));
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(28, "div");
            builder.AddAttribute(29, "class", "box-command");
            builder.OpenComponent<AvButton>(30);
            builder.AddAttribute(31, "Text", DataDictionary.ForceResetPassword);
            // ChangePassword ends the progress started by AutoShowProgress through the reference
            // captured below.
            builder.AddAttribute(32, "Type", ButtonTypeEnum.Submit);
            builder.AddAttribute(33, "Theme", (ThemeTypeEnum?)ThemeTypeEnum.Primary);
            builder.AddAttribute(34, "OnClick", EventCallback.Factory.Create<EventArgs>(this, ChangePassword));
            builder.AddAttribute(35, "AutoShowProgress", true);
            builder.AddAttribute(36, "AutoDisable", true);
            builder.AddComponentReferenceCapture(37, value => changePasswordButton = (AvButton)value);
            builder.CloseComponent();
            builder.OpenComponent<AvCancelButton>(38);
            builder.AddAttribute(39, "OnClick", EventCallback.Factory.Create<EventArgs>(this, () => { modalChangedPassword.Hide(); }));
            builder.CloseComponent();
            builder.CloseElement();
        }
        /// <summary>
        /// Renders an empty body until HandleOpenOfficeModal has loaded officeList.
        /// </summary>
        private void BuildOfficeContent(RenderTreeBuilder builder)
        {
            if (officeList == null)
            {
                return;
            }

            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "col-12");
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "mb-3");
            builder.OpenElement(6, "label");
            builder.AddAttribute(7, "for", "Office");
            builder.AddContent(8, DataDictionary.Office);
            builder.CloseElement();
            builder.OpenComponent<AvDropdown<CategoryViewModel, Guid>>(9);
            builder.AddAttribute(10, "Id", "Office");
            builder.AddAttribute(11, "DataItems", officeList);
            builder.AddAttribute(12, "FirstItemText", DataDictionary.Choose);
            // Picking an option only updates useroOfficeId; nothing is sent until Save.
            builder.AddAttribute(13, "SelectedValueChanged", EventCallback.Factory.Create<Guid>(this, HandleOfficeChanged));
            builder.AddAttribute(14, "ItemTemplate", (RenderFragment<CategoryViewModel>)(office => option =>
            {
                option.OpenElement(0, "option");
                option.AddAttribute(1, "value", office.Id);
                // The selected option follows DataItem.CategoryId, which HandleChangeCategory
                // updates after a save, not the pending useroOfficeId.
                option.AddAttribute(2, "selected", DataItem.CategoryId == office.Id);
                option.AddContent(3, office.Title);
                option.CloseElement();
            }));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(15, "div");
            builder.AddAttribute(16, "class", "box-command");
            builder.OpenComponent<AvButton>(17);
            builder.AddAttribute(18, "Text", Buttons.Save);
            builder.AddAttribute(19, "OnClick", EventCallback.Factory.Create<EventArgs>(this, HandleChangeCategory));
            builder.CloseComponent();
            builder.OpenComponent<AvCancelButton>(20);
            // Cancel only hides the dialog. HandleChangeCategory is not called, so
            // DataItem.CategoryId keeps its value.
            builder.AddAttribute(21, "OnClick", EventCallback.Factory.Create<EventArgs>(this, () => { avModalOffice.Hide(); }));
            builder.CloseComponent();
            builder.CloseElement();
        }
        #endregion
    }

}
