/*
 * Renders a form for registering an internal user against the DataItem the parent passes in, built
 * by hand with RenderTreeBuilder instead of markup. On initialization it writes a generated
 * password into the model, then loads internal roles and root office categories. Until the role
 * list has loaded, only a waiting component is shown. Each input writes straight into DataItem
 * through its change callback, but the e-mail input goes through CheckEmailValidation, which keeps
 * its own error flag and message outside the EditContext. A submit reaches the parent's
 * OnValidSubmit only after DataAnnotations validation and that e-mail check both pass; an invalid
 * submit shows an error toast instead.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using ObraZo.Orca.Assistant;
using ObraZo.Orca.Client.Component.Auth.Role;
using ObraZo.Orca.Client.Component.Core.Waiting;
using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.Client.Services.Auth;
using ObraZo.Orca.Client.Services.General;
using ObraZo.Orca.Helpers.Enum.General;
using ObraZo.Orca.ViewModels.Auth;
using ObraZo.Orca.ViewModels.Auth.General;
using ObraZo.Orca.ViewModels.General.Category;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using ObraZo.Orca.UI.Components.Alert;
using ObraZo.Orca.UI.Components.Button;
using ObraZo.Orca.UI.Components.Container;
using ObraZo.Orca.UI.Components.DropDown;
using ObraZo.Orca.UI.Components.Input;
using ObraZo.Orca.UI.Components.Label;
using ObraZo.Orca.UI.Common.Skin;
using ObraZo.Orca.Translation;

namespace ObraZo.Orca.Client.Component.Auth.Register
{
    public class InternalRegisterForm1 : ComponentBase
    {
        /// <summary>
        /// Message from the last failed e-mail check. It is cleared at the start of each check and
        /// rendered under the e-mail input only while isEmailInvalid is true.
        /// </summary>
        private string EmailErrorMessage = string.Empty;

        /// <summary>
        /// Set by CheckEmailValidation. While true, it stops HandleValidSubmit from calling the
        /// parent and makes the error block render. It starts false, so the first submit runs the
        /// check on the model's current e-mail.
        /// </summary>
        private bool isEmailInvalid;

        [Inject]
        private NavigationManager NavigationManager { get; set; } = default!;

        [Inject]
        private RoleService RoleService { get; set; } = default!;
        
        [Inject]
        private IToastService ToastService { get; set; } = default!;

        [Inject]
        private CategoryService CategoryService { get; set; } = default!;
        
        /// <summary>
        /// List of available roles to add them to user 
        /// </summary>
        private IList<OrcaRoleViewModel> roleList { get; set; } = default!;
        
        /// <summary>
        /// Maps role name to role title, built from roleList in GetRoles and handed to the role
        /// check list. It is never cleared, so GetRoles must run only once per instance, or Add
        /// would meet the same names again and throw.
        /// </summary>
        private Dictionary<string, string> roleDictionary = new Dictionary<string, string>();
        
        /// <summary>
        /// Invoked by HandleValidSubmit with no argument; the parent reads the entered values from
        /// the same DataItem instance it supplied.
        /// </summary>
        [Parameter]
        public EventCallback OnValidSubmit { get; set; }

        /// <summary>
        /// Model that every input writes into and the EditForm validates. UserInfo must already be
        /// non-null when the component initializes, because GeneratePassword writes into it
        /// straight away.
        /// </summary>
        [Parameter] 
        public InternalMembershipViewModel DataItem { get; set; } = default!;

        /// <summary>
        /// Root categories of the office type. While this is null, the office row is left out of
        /// the rendered form.
        /// </summary>
        private IList<CategoryViewModel>? officeList { get; set; } = default!;

        /// <summary>
        /// Runs once, after parameters are set, so DataItem is available here. The password is
        /// written before any await. Blazor renders when the first await yields, which shows the
        /// waiting component because roleList is still null, and renders again when the whole
        /// method completes.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();

            GeneratePassword();
            await GetRoles();
            await GetOffices();
        }

        protected async Task HandleValidSubmit()
        {
            // The check runs only after DataAnnotations validation has passed, so a submit goes
            // through only when both the annotations and the separate e-mail check accept the
            // input. When no error is pending, the model's e-mail is checked here as well, so an
            // e-mail field that was never edited is still checked before submission.
            if (!isEmailInvalid)
            {
                CheckEmailValidation(DataItem.UserInfo.Email);
            }
            if (!isEmailInvalid)
            {
                // The returned task is awaited, so HandleValidSubmit completes after the
                // parent's handler finishes, and any exception from it is observed here.
                await OnValidSubmit.InvokeAsync(null);
            }
        }

        /// <summary>
        /// Stores the chosen office id on the model. The dropdown's option template reads
        /// CategoryId back to mark the matching option as selected.
        /// </summary>
        protected async Task HandleOfficeChanged(Guid e)
        {
            DataItem.CategoryId = e;
        }
        
        /// <summary>
        /// Runs three checks in order and stops at the first failure: null or empty, then longer
        /// than 64 characters, then format. Only an address that passes all three is copied into
        /// DataItem.UserInfo.Email; on a failure the model keeps its previous value and only the
        /// flag and message change. For example, a 65-character address gets the max-length message
        /// and isEmailInvalid becomes true, and the format check is never reached.
        /// </summary>
        protected void CheckEmailValidation(string email)
        {
            // Cleared first so that a passing check leaves no stale message from an earlier
            // failure.
            EmailErrorMessage = string.Empty;
            
            if (string.IsNullOrEmpty(email))
            {
                EmailErrorMessage = string.Format(SystemMessages.Required, DataDictionary.Email);
                isEmailInvalid = true;
                return;
            }

            // This limit of 64 matches the MaxLength given to the e-mail input in BuildRenderTree,
            // so change both together.
            if (email.Length > 64)
            {
                EmailErrorMessage = string.Format(SystemMessages.MaxLength, DataDictionary.Email, 64);
                isEmailInvalid = true;
                return;
            }

            if (!Validation.IsValidEmailFormat(email))
            {
                EmailErrorMessage = string.Format(SystemMessages.InvalidEmail);
                isEmailInvalid = true;
                return;
            }

            DataItem.UserInfo.Email = email;
            isEmailInvalid = false;
        }

        /// <summary>
        /// Loads the roles for internal users and builds roleDictionary from them. If the service
        /// returns null, roleList stays null and BuildRenderTree keeps showing the waiting
        /// component instead of the form.
        /// </summary>
        private async Task GetRoles()
        {
            roleList = await RoleService.GetInternalUserRolesAsync();

            if (roleList != null)
            {
                // Convert List to Dictionary
                foreach (var role in roleList)
                {
                    // Dictionary.Add throws on a role name that is already present, which would
                    // end initialization with an exception.
                    roleDictionary.Add(role.Name, role.Title);
                }
            }
        }

        /// <summary>
        /// Generate a default password
        /// </summary>
        private void GeneratePassword()
        {
            // The arguments go to RandomUtility as they stand. It runs first in OnInitializedAsync
            // and overwrites any password already on DataItem. The password input's Value is bound
            // to this property, and the reset button's callback re-renders the component, so each
            // click shows a newly generated password.
            DataItem!.UserInfo!.Password = RandomUtility.GetRandomPassword(3, 2, 2, 1);
        }

        private void Cancel()
        {
            // Navigates within the app back to the user list. The two false arguments mean no full
            // page reload, and a new history entry is added instead of replacing the current one.
            NavigationManager.NavigateTo("/admin/user", false, false);
        }

        private async Task GetOffices()
        {
            // Asks only for root categories of the office type. The result may be null, and then
            // the office row stays hidden.
            officeList = await CategoryService.GetRootCategoriesAsync(Helpers.Enum.General.CategoryPartTypeEnum.Office);
        }

        /// <summary>
        /// The integer in each builder call is a sequence number that Blazor uses to match frames
        /// between renders. Each one must stay a fixed literal, increasing in source order; gaps do
        /// no harm. When adding elements, pick unused numbers instead of renumbering. Every Open
        /// call must be closed by its matching Close call in nesting order, or the tree is
        /// malformed.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // roleList also serves as the loaded flag: the form is built only after roles have
            // arrived, and the waiting component takes its place until then.
            if (roleList != null)
            {
                builder.OpenComponent<EditForm>(0);
                builder.AddAttribute(1, "Model", DataItem);
                // EditForm calls this only after EditContext validation has passed, so
                // HandleValidSubmit adds the e-mail check on top of the annotations.
                builder.AddAttribute(2, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, HandleValidSubmit));
                builder.AddAttribute(3, "OnInvalidSubmit", EventCallback.Factory.Create<EditContext>(this, () =>
                {
                    // Runs when DataAnnotations validation fails; HandleValidSubmit is not called
                    // in that case.
                    ToastService.ShowError(SystemMessages.Message9004, "", null);
                }));
                builder.AddAttribute(4, "ChildContent", (RenderFragment<EditContext>)(context => formBuilder =>
                {
                    // Connects the DataAnnotations on DataItem to the EditContext. That context
                    // decides which submit callback runs, and it feeds the ValidationMessage
                    // components below.
                    formBuilder.OpenComponent<DataAnnotationsValidator>(5);
                    formBuilder.CloseComponent();

                    formBuilder.OpenComponent<AvContainer>(7);
                    formBuilder.AddAttribute(8, "ChildContent", (RenderFragment)(containerBuilder =>
                    {
                        // Warning alert
                        containerBuilder.OpenComponent<AvAlert>(9);
                        containerBuilder.AddAttribute(10, "IsRemovable", true);
                        // A removable warning alert shows Message3020 above the panels and holds
                        // no form state.
                        containerBuilder.AddAttribute(11, "Theme", (ThemeTypeEnum?)ThemeTypeEnum.Warning);
                        containerBuilder.AddAttribute(12, "Title", SystemMessages.WarningTitle);
                        containerBuilder.AddAttribute(13, "ChildContent", (RenderFragment)(alertBuilder =>
                        {
                            alertBuilder.AddContent(14, SystemMessages.Message3020);
                        }));
                        containerBuilder.CloseComponent();

                        // User info panel
                        containerBuilder.OpenComponent<AvPanel>(16);
                        containerBuilder.AddAttribute(17, "IsCollapsible", false);
                        containerBuilder.AddAttribute(18, "IconCssClass", "bi-key");
                        containerBuilder.AddAttribute(19, "CssClassAdditional", "my-2");
                        containerBuilder.AddAttribute(20, "TitleTemplate", (RenderFragment)(titleBuilder =>
                        {
                            titleBuilder.OpenComponent<AvLabel>(21);
                            titleBuilder.AddAttribute(22, "Title", DataDictionary.UserInfo);
                            titleBuilder.CloseComponent();
                        }));
                        containerBuilder.AddAttribute(23, "ChildContent", (RenderFragment)(panelBuilder =>
                        {
                            // The e-mail and password fields share one row. That row closes after
                            // both columns, before the optional office row.
                            panelBuilder.OpenElement(24, "div");
                            panelBuilder.AddAttribute(25, "class", "row");

                            panelBuilder.OpenElement(26, "div");
                            panelBuilder.AddAttribute(27, "class", "col-12 col-md-6");
                            panelBuilder.OpenElement(28, "div");
                            panelBuilder.AddAttribute(29, "class", "mb-3");
                            panelBuilder.OpenElement(30, "label");
                            panelBuilder.AddContent(31, DataDictionary.EmailAddress);
                            panelBuilder.CloseElement();
                            panelBuilder.OpenElement(33, "div");
                            panelBuilder.OpenComponent<AvInputText>(34);
                            panelBuilder.AddAttribute(35, "IsRequired", true);
                            panelBuilder.AddAttribute(36, "CssClass", "form-control ltrtext");
                            panelBuilder.AddAttribute(37, "MaxLength", 64);
                            // Each change goes through CheckEmailValidation, which writes to the
                            // model only when the value passes. The callback targets this
                            // component, so the component re-renders afterwards and the error
                            // block below appears or disappears.
                            panelBuilder.AddAttribute(38, "ValueChanged", EventCallback.Factory.Create<string>(this, e =>
                            {
                                CheckEmailValidation(e);
                            }));
                            panelBuilder.CloseComponent();
                            // A plain div is used here instead of ValidationMessage, because the
                            // e-mail check sets its own flag and message and adds nothing to the
                            // EditContext.
                            if (isEmailInvalid)
                            {
                                panelBuilder.OpenElement(39, "div");
                                panelBuilder.AddAttribute(40, "class", "validation-message");
                                panelBuilder.AddContent(41, EmailErrorMessage);
                                panelBuilder.CloseElement();
                            }
                            panelBuilder.CloseElement();
                            panelBuilder.CloseElement();
                            panelBuilder.CloseElement();

                            panelBuilder.OpenElement(43, "div");
                            panelBuilder.AddAttribute(44, "class", "col-12 col-md-6");
                            panelBuilder.OpenElement(45, "div");
                            panelBuilder.AddAttribute(46, "class", "mb-3");
                            panelBuilder.OpenElement(47, "label");
                            panelBuilder.AddContent(48, DataDictionary.Password);
                            panelBuilder.CloseElement();
                            panelBuilder.OpenElement(50, "div");
                            panelBuilder.AddAttribute(51, "class", "input-group w-100");
                            panelBuilder.OpenElement(52, "div");
                            panelBuilder.OpenComponent<AvInputText>(53);
                            panelBuilder.AddAttribute(54, "CssClass", "form-control ltrtext");
                            panelBuilder.AddAttribute(55, "MaxLength", 16);
                            panelBuilder.AddAttribute(56, "IsRequired", true);
                            panelBuilder.AddAttribute(57, "Value", DataItem.UserInfo.Password);
                            // A ValueChanged callback created with this component as receiver
                            // re-renders the component after it runs, so every Value attribute
                            // shows the model's current value again.
                            panelBuilder.AddAttribute(58, "ValueChanged", EventCallback.Factory.Create<string>(this, value =>
                            {
                                DataItem.UserInfo.Password = value;
                            }));
                            panelBuilder.CloseComponent();
                            panelBuilder.OpenComponent<ValidationMessage<string>>(60);
                            // The For expression tells ValidationMessage which model field's
                            // DataAnnotations errors to show.
                            panelBuilder.AddAttribute(61, "For", (Expression<Func<string>>)(() => DataItem.UserInfo.Password));
                            panelBuilder.CloseComponent();
                            panelBuilder.CloseElement();
                            panelBuilder.OpenComponent<AvButton>(63);
                            panelBuilder.AddAttribute(64, "IconCssClass", "bi-arrow-counterclockwise");
                            // Replaces the password with a newly generated one through
                            // GeneratePassword.
                            panelBuilder.AddAttribute(65, "OnClick", EventCallback.Factory.Create<EventArgs>(this, GeneratePassword));
                            panelBuilder.AddAttribute(66, "Type", ButtonTypeEnum.Button);
                            panelBuilder.CloseComponent();
                            panelBuilder.CloseElement();
                            panelBuilder.CloseElement();
                            panelBuilder.CloseElement();

                            panelBuilder.CloseElement();

                            // The office row is added only after officeList has loaded and is
                            // non-null.
                            if (officeList != null)
                            {
                                panelBuilder.OpenElement(67, "div");
                                panelBuilder.AddAttribute(68, "class", "row");
                                panelBuilder.OpenElement(69, "div");
                                panelBuilder.AddAttribute(70, "class", "col-12 col-md-6");
                                panelBuilder.OpenElement(71, "label");
                                panelBuilder.AddAttribute(72, "for", "Office");
                                panelBuilder.AddContent(73, DataDictionary.Office);
                                panelBuilder.CloseElement();
                                // The dropdown lists CategoryViewModel items keyed by Guid and
                                // passes the chosen Guid to HandleOfficeChanged.
                                panelBuilder.OpenComponent<AvDropdown<CategoryViewModel, Guid>>(75);
                                panelBuilder.AddAttribute(76, "Id", "Office");
                                panelBuilder.AddAttribute(77, "DataItems", officeList);
                                panelBuilder.AddAttribute(78, "FirstItemText", DataDictionary.Choose);
                                panelBuilder.AddAttribute(79, "SelectedValueChanged", EventCallback.Factory.Create<Guid>(this, HandleOfficeChanged));
                                panelBuilder.AddAttribute(80, "ItemTemplate", (RenderFragment<CategoryViewModel>)(office => optionBuilder =>
                                {
                                    optionBuilder.OpenElement(81, "option");
                                    optionBuilder.AddAttribute(82, "value", office.Id);
                                    // Marks the option whose id equals DataItem.CategoryId, so a
                                    // chosen office stays selected across re-renders.
                                    optionBuilder.AddAttribute(83, "selected", DataItem.CategoryId == office.Id);
                                    optionBuilder.AddContent(84, office.Title);
                                    optionBuilder.CloseElement();
                                }));
                                panelBuilder.CloseComponent();
                                panelBuilder.CloseElement();
                                panelBuilder.CloseElement();
                            }
                        }));
                        containerBuilder.CloseComponent();

                        // Profile panel
                        containerBuilder.OpenComponent<AvPanel>(86);
                        containerBuilder.AddAttribute(87, "IsCollapsible", false);
                        containerBuilder.AddAttribute(88, "IconCssClass", "bi-person");
                        containerBuilder.AddAttribute(89, "CssClassAdditional", "mb-2");
                        containerBuilder.AddAttribute(90, "TitleTemplate", (RenderFragment)(titleBuilder =>
                        {
                            titleBuilder.OpenComponent<AvLabel>(91);
                            titleBuilder.AddAttribute(92, "Title", DataDictionary.Profile);
                            titleBuilder.CloseComponent();
                        }));
                        containerBuilder.AddAttribute(93, "ChildContent", (RenderFragment)(panelBuilder =>
                        {
                            panelBuilder.OpenElement(94, "div");
                            panelBuilder.AddAttribute(95, "class", "row");

                            panelBuilder.OpenElement(96, "div");
                            panelBuilder.AddAttribute(97, "class", "col-12 col-md-6");
                            panelBuilder.OpenElement(98, "div");
                            panelBuilder.AddAttribute(99, "class", "mb-3");
                            panelBuilder.OpenElement(100, "label");
                            panelBuilder.AddContent(101, DataDictionary.FirstName);
                            panelBuilder.CloseElement();
                            panelBuilder.OpenElement(103, "div");
                            panelBuilder.OpenComponent<AvInputText>(104);
                            panelBuilder.AddAttribute(105, "IsRequired", true);
                            panelBuilder.AddAttribute(106, "MaxLength", 64);
                            panelBuilder.AddAttribute(107, "Value", DataItem.FirstName);
                            panelBuilder.AddAttribute(108, "ValueChanged", EventCallback.Factory.Create<string>(this, value =>
                            {
                                DataItem.FirstName = value;
                            }));
                            panelBuilder.CloseComponent();
                            panelBuilder.OpenComponent<ValidationMessage<string>>(110);
                            panelBuilder.AddAttribute(111, "For", (Expression<Func<string>>)(() => DataItem.FirstName));
                            panelBuilder.CloseComponent();
                            panelBuilder.CloseElement();
                            panelBuilder.CloseElement();
                            panelBuilder.CloseElement();

                            panelBuilder.OpenElement(113, "div");
                            panelBuilder.AddAttribute(114, "class", "col-12 col-md-6");
                            panelBuilder.OpenElement(115, "div");
                            panelBuilder.AddAttribute(116, "class", "mb-3");
                            panelBuilder.OpenElement(117, "label");
                            panelBuilder.AddContent(118, DataDictionary.LastName);
                            panelBuilder.CloseElement();
                            panelBuilder.OpenElement(120, "div");
                            panelBuilder.OpenComponent<AvInputText>(121);
                            panelBuilder.AddAttribute(122, "IsRequired", true);
                            panelBuilder.AddAttribute(123, "MaxLength", 64);
                            panelBuilder.AddAttribute(124, "Value", DataItem.LastName);
                            panelBuilder.AddAttribute(125, "ValueChanged", EventCallback.Factory.Create<string>(this, value =>
                            {
                                DataItem.LastName = value;
                            }));
                            panelBuilder.CloseComponent();
                            panelBuilder.OpenComponent<ValidationMessage<string>>(127);
                            panelBuilder.AddAttribute(128, "For", (Expression<Func<string>>)(() => DataItem.LastName));
                            panelBuilder.CloseComponent();
                            panelBuilder.CloseElement();
                            panelBuilder.CloseElement();
                            panelBuilder.CloseElement();

                            panelBuilder.CloseElement();

                            // The second row of the profile panel holds the gender and mobile
                            // number fields.
                            panelBuilder.OpenElement(130, "div");
                            panelBuilder.AddAttribute(131, "class", "row");

                            panelBuilder.OpenElement(132, "div");
                            panelBuilder.AddAttribute(133, "class", "col-12 col-md-6");
                            panelBuilder.OpenElement(134, "div");
                            panelBuilder.AddAttribute(135, "class", "mb-3");
                            panelBuilder.OpenElement(136, "label");
                            panelBuilder.AddAttribute(137, "for", "Gender");
                            panelBuilder.AddContent(138, DataDictionary.Gender);
                            panelBuilder.CloseElement();
                            panelBuilder.OpenComponent<AvEnumDropdown<GenderEnum, byte>>(140);
                            // DataBound and SelectedValueChanged both write the value they receive
                            // into DataItem.Gender, so either event from the dropdown updates the
                            // model.
                            panelBuilder.AddAttribute(141, "DataBound", EventCallback.Factory.Create<GenderEnum>(this, e =>
                            {
                                DataItem.Gender = e;
                            }));
                            panelBuilder.AddAttribute(142, "SelectedValue", DataItem.Gender);
                            panelBuilder.AddAttribute(143, "SelectedValueChanged", EventCallback.Factory.Create<GenderEnum>(this, value =>
                            {
                                DataItem.Gender = value;
                            }));
                            panelBuilder.CloseComponent();
                            panelBuilder.OpenElement(145, "div");
                            panelBuilder.AddAttribute(146, "class", "form-control-validation");
                            panelBuilder.OpenComponent<ValidationMessage<GenderEnum>>(147);
                            panelBuilder.AddAttribute(148, "For", (Expression<Func<GenderEnum>>)(() => DataItem.Gender));
                            panelBuilder.CloseComponent();
                            panelBuilder.CloseElement();
                            panelBuilder.CloseElement();
                            panelBuilder.CloseElement();

                            panelBuilder.OpenElement(150, "div");
                            panelBuilder.AddAttribute(151, "class", "col-12 col-md-6");
                            panelBuilder.OpenElement(152, "div");
                            panelBuilder.AddAttribute(153, "class", "mb-3");
                            panelBuilder.OpenElement(154, "label");
                            panelBuilder.AddContent(155, DataDictionary.MobileNo);
                            panelBuilder.CloseElement();
                            panelBuilder.OpenElement(157, "div");
                            panelBuilder.OpenComponent<AvInputText>(158);
                            panelBuilder.AddAttribute(159, "IsRequired", true);
                            panelBuilder.AddAttribute(160, "CssClass", "form-control ltrtext");
                            // Caps the mobile number at 11 characters in the input. Other errors
                            // for MobileNo appear through the ValidationMessage below.
                            panelBuilder.AddAttribute(161, "MaxLength", 11);
                            panelBuilder.AddAttribute(162, "Value", DataItem.MobileNo);
                            panelBuilder.AddAttribute(163, "ValueChanged", EventCallback.Factory.Create<string>(this, value =>
                            {
                                DataItem.MobileNo = value;
                            }));
                            panelBuilder.CloseComponent();
                            panelBuilder.OpenComponent<ValidationMessage<string>>(165);
                            panelBuilder.AddAttribute(166, "For", (Expression<Func<string>>)(() => DataItem.MobileNo));
                            panelBuilder.CloseComponent();
                            panelBuilder.CloseElement();
                            panelBuilder.CloseElement();
                            panelBuilder.CloseElement();

                            panelBuilder.CloseElement();
                        }));
                        containerBuilder.CloseComponent();

                        // Role panel
                        containerBuilder.OpenComponent<AvPanel>(168);
                        containerBuilder.AddAttribute(169, "IsCollapsible", false);
                        containerBuilder.AddAttribute(170, "IconCssClass", "bi-person-square");
                        containerBuilder.AddAttribute(171, "CssClassAdditional", "mb-2");
                        containerBuilder.AddAttribute(172, "TitleTemplate", (RenderFragment)(titleBuilder =>
                        {
                            titleBuilder.OpenComponent<AvLabel>(173);
                            titleBuilder.AddAttribute(174, "Title", DataDictionary.Role);
                            titleBuilder.CloseComponent();
                        }));
                        containerBuilder.AddAttribute(175, "ChildContent", (RenderFragment)(panelBuilder =>
                        {
                            panelBuilder.OpenComponent<RoleCheckList2>(176);
                            // Passes the name-to-title map as the choices and the model's current
                            // roles as the selection.
                            panelBuilder.AddAttribute(177, "DataItems", roleDictionary);
                            panelBuilder.AddAttribute(178, "QuickSearch", true);
                            panelBuilder.AddAttribute(179, "ShowLoading", true);
                            panelBuilder.AddAttribute(180, "SelectedData", DataItem.Roles);
                            // Replaces DataItem.Roles with the dictionary the check list reports;
                            // nothing is merged.
                            panelBuilder.AddAttribute(181, "SelectedDataChanged", EventCallback.Factory.Create<Dictionary<string, string>>(this, value =>
                            {
                                DataItem.Roles = value;
                            }));
                            panelBuilder.CloseComponent();
                        }));
                        containerBuilder.CloseComponent();

                        // Commands
                        containerBuilder.OpenElement(183, "div");
                        containerBuilder.AddAttribute(184, "class", "box-command");
                        containerBuilder.OpenComponent<AvSaveButton>(185);
                        containerBuilder.CloseComponent();
                        containerBuilder.OpenComponent<AvCancelButton>(187);
                        // Cancel leaves the page without touching the model or calling
                        // OnValidSubmit.
                        containerBuilder.AddAttribute(188, "OnClick", EventCallback.Factory.Create<EventArgs>(this, Cancel));
                        containerBuilder.CloseComponent();
                        containerBuilder.CloseElement();
                    }));
                    formBuilder.CloseComponent();
                }));
                builder.CloseComponent();
            }
            else
            {
                // Shown while roleList is null: before the roles have loaded, and also when the
                // service returned null.
                builder.OpenComponent<WaitingDefault>(189);
                builder.CloseComponent();
            }
        }
    }
}
