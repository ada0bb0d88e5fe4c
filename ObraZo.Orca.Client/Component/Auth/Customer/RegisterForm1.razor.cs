/*
 * Renders a customer registration form in code, without markup, and binds email, password, names,
 * gender, mobile number and selected roles onto the DataItem parameter. On initialization it loads
 * the customer roles and copies them into a name-to-title dictionary for the role checklist. Until
 * that role list is non-null, a waiting indicator is drawn instead of the form. Whenever
 * parameters are set, a random password is written into the model, and a button regenerates it on
 * demand. A valid submit is forwarded to the parent, while an invalid one only raises an error
 * toast.
 */
using System.Linq.Expressions;
using ObraZo.Orca.Assistant;
using ObraZo.Orca.Client.Component.Auth.Role;
using ObraZo.Orca.Client.Component.Core.Waiting;
using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.Client.Services.Auth;
using ObraZo.Orca.Helpers.Enum.General;
using ObraZo.Orca.Translation;
using ObraZo.Orca.UI.Common;
using ObraZo.Orca.UI.Common.Skin;
using ObraZo.Orca.UI.Components.Alert;
using ObraZo.Orca.UI.Components.Button;
using ObraZo.Orca.UI.Components.Container;
using ObraZo.Orca.UI.Components.DropDown;
using ObraZo.Orca.UI.Components.Input;
using ObraZo.Orca.UI.Components.Label;
using ObraZo.Orca.ViewModels.Auth;
using ObraZo.Orca.ViewModels.Auth.General;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Tewr.Blazor.FileReader;

namespace ObraZo.Orca.Client.Component.Auth.Customer;

public class RegisterForm1 : ComponentBase
{
    [Inject] private RoleService RoleService { get; set; } = default!;
    [Inject] private IToastService ToastService { get; set; } = default!;

    [Parameter] public EventCallback OnValidSubmit { get; set; }
    /// <summary>
    /// The model that the EditForm validates and edits. It and its UserInfo must be non-null by the
    /// time parameters are set, because GeneratePassword writes into it before the first render.
    /// </summary>
    [Parameter] public InternalMembershipViewModel DataItem { get; set; } = default!;

    /// <summary>
    /// Stays null until getRoles has assigned the service result, and BuildRenderTree uses that
    /// null to show the waiting indicator. If the service itself returns null, the indicator
    /// remains.
    /// </summary>
    private IList<OrcaRoleViewModel> roleList { get; set; } = default!;
    


    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();
        // Blazor renders once while this await is pending, with roleList still null, and renders
        // again after it completes, so the form appears only after the roles have arrived.
        await getRoles();
    }

    protected override void OnParametersSet()
    {
        // This runs before the first render and again each time the parent supplies parameters.
        // Whatever password is in the model at that moment, including one typed by the user, is
        // replaced.
        GeneratePassword();
    }


    private async Task HandleValidSubmit()
    {
        // The returned task is awaited, so this handler returns after the parent's callback
        // completes.
        await OnValidSubmit.InvokeAsync(null);
    }


    private async Task getRoles()
    {
        roleList = await RoleService.GetCustomerRolesAsync();
        if (roleList != null)
        {
            foreach (var columns in roleList)
            {
                // Maps each role's Name to its Title, for example Name "a" with Title "A" becomes
                // key "a" with value "A". Dictionary.Add throws if two roles share a Name.
                roleDictionary.Add(columns.Name, columns.Title);
            }
        }
    }

    private void GeneratePassword()
    {
        // Overwrites the current password. Called from the regenerate button, the EventCallback
        // triggers a re-render, so the input shows the new value.
        DataItem.UserInfo.Password = RandomUtility.GetRandomPassword(3, 2, 2, 1);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (roleList == null)
        {
            builder.OpenComponent<WaitingDefault>(0);
            builder.CloseComponent();
            return;
        }

        builder.OpenComponent<EditForm>(1);
        builder.AddAttribute(2, "Model", DataItem);
        // The parameterless Task handler is accepted for an EditContext callback, and the context
        // is simply ignored.
        builder.AddAttribute(3, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, HandleValidSubmit));
        // On failed validation only a toast is shown, and the parent's OnValidSubmit is not
        // invoked.
        builder.AddAttribute(4, "OnInvalidSubmit", EventCallback.Factory.Create<EditContext>(this, () => ToastService.ShowError(SystemMessages.Message9004, "", null)));
        // The EditContext passed in is unused, and the lambda returns BuildFormContent itself as
        // the fragment.
        builder.AddAttribute(5, "ChildContent", (RenderFragment<EditContext>)(context => BuildFormContent));
        builder.CloseComponent();
    }

    private void BuildFormContent(RenderTreeBuilder builder)
    {
        // Placed inside the EditForm so that data-annotation rules on DataItem decide between the
        // valid and invalid submit paths and feed the ValidationMessage components.
        builder.OpenComponent<DataAnnotationsValidator>(0);
        builder.CloseComponent();
        builder.OpenElement(1, "div");
        builder.AddAttribute(2, "class", "container");
        builder.OpenComponent<AvContainer>(3);
        builder.AddAttribute(4, "ChildContent", (RenderFragment)BuildContainerContent);
        builder.CloseComponent();
        builder.CloseElement();
    }

    private void BuildContainerContent(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "p-2");

        builder.OpenComponent<AvAlert>(2);
        builder.AddAttribute(3, "IsRemovable", true);
        builder.AddAttribute(4, "Theme", (ThemeTypeEnum?)ThemeTypeEnum.Warning);
        builder.AddAttribute(5, "Title", SystemMessages.WarningTitle);
        builder.AddAttribute(6, "ChildContent", (RenderFragment)(alert => alert.AddContent(0, SystemMessages.Message3020)));
        builder.CloseComponent();

        // The three panels take sequences 7, 8 and 9, and each one opens its own region inside
        // BuildPanel.
        BuildPanel(builder, 7, "bi-key", "my-2", DataDictionary.UserInfo, BuildUserInfoContent);
        BuildPanel(builder, 8, "bi-person", "mb-2", DataDictionary.Profile, BuildProfileContent);
        BuildPanel(builder, 9, "bi-person-square", "mb-2", DataDictionary.Roles, BuildRolesContent);

        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "class", "box-command");
        builder.OpenComponent<AvSaveButton>(12);
        builder.CloseComponent();
        builder.OpenComponent<AvCancelLinkButton>(13);
        // Cancel navigates to the user list route and does not touch DataItem.
        builder.AddAttribute(14, "NavigateUrl", "/member/user");
        builder.CloseComponent();
        builder.CloseElement();

        builder.CloseElement();
    }

    private static void BuildPanel(RenderTreeBuilder builder, int sequence, string iconCssClass, string cssClassAdditional, string title, RenderFragment content)
    {
        // The region gives the panel its own sequence space, so the numbers 0 to 5 inside can be
        // reused by every call without colliding during diffing.
        builder.OpenRegion(sequence);
        builder.OpenComponent<AvPanel>(0);
        builder.AddAttribute(1, "IsCollapsible", false);
        builder.AddAttribute(2, "IconCssClass", iconCssClass);
        builder.AddAttribute(3, "CssClassAdditional", cssClassAdditional);
        builder.AddAttribute(4, "TitleTemplate", (RenderFragment)(titleBuilder =>
        {
            titleBuilder.OpenComponent<AvLabel>(0);
            // The title is captured by the closure and read whenever the title template renders.
            titleBuilder.AddAttribute(1, "Title", title);
            titleBuilder.CloseComponent();
        }));
        builder.AddAttribute(5, "ChildContent", content);
        builder.CloseComponent();
        builder.CloseRegion();
    }

    private void BuildUserInfoContent(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "row");

        // Email is required, limited to 64 characters, and styled left-to-right through the
        // ltrtext class.
        BuildTextField(builder, 2, DataDictionary.EmailAddress, "form-control ltrtext", 64, DataItem.UserInfo.Email,
            value => DataItem.UserInfo.Email = value, () => DataItem.UserInfo.Email);

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "col-12 col-md-6");
        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "mb-3");
        builder.OpenElement(7, "label");
        builder.AddContent(8, DataDictionary.Password);
        builder.CloseElement();
        builder.OpenElement(9, "div");
        builder.AddAttribute(10, "class", "input-group w-100");
        builder.OpenElement(11, "div");
        // The password is built by hand rather than through BuildTextField because it shares an
        // input group with the regenerate button. It is limited to 16 characters.
        builder.OpenComponent<AvInputText>(12);
        builder.AddAttribute(13, "CssClass", "form-control ltrtext");
        builder.AddAttribute(14, "MaxLength", 16);
        builder.AddAttribute(15, "IsRequired", true);
        builder.AddAttribute(16, "Value", DataItem.UserInfo.Password);
        builder.AddAttribute(17, "ValueChanged", EventCallback.Factory.Create<string>(this, value => DataItem.UserInfo.Password = value));
        builder.CloseComponent();
        builder.OpenElement(18, "div");
        builder.AddAttribute(19, "class", "form-control-validation");
        BuildValidationMessage(builder, 20, () => DataItem.UserInfo.Password);
        builder.CloseElement();
        builder.CloseElement();
        builder.OpenComponent<AvButton>(22);
        builder.AddAttribute(23, "IconCssClass", "bi-arrow-counterclockwise");
        // Reuses GeneratePassword and discards the click's EventArgs.
        builder.AddAttribute(24, "OnClick", EventCallback.Factory.Create<EventArgs>(this, GeneratePassword));
        builder.AddAttribute(25, "Type", ButtonTypeEnum.Button);
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
    }

    private void BuildProfileContent(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "row");
        BuildTextField(builder, 2, DataDictionary.FirstName, null, 64, DataItem.FirstName,
            value => DataItem.FirstName = value, () => DataItem.FirstName);
        BuildTextField(builder, 3, DataDictionary.LastName, null, 64, DataItem.LastName,
            value => DataItem.LastName = value, () => DataItem.LastName);
        builder.CloseElement();

        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "row");
        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "col-12 col-md-6");
        builder.OpenElement(8, "div");
        builder.AddAttribute(9, "class", "mb-3");
        builder.OpenElement(10, "label");
        builder.AddAttribute(11, "for", "Gender");
        builder.AddContent(12, DataDictionary.Gender);
        builder.CloseElement();
        builder.OpenComponent<AvEnumDropdown<GenderEnum, byte>>(13);
        // DataBound and SelectedValueChanged both assign DataItem.Gender, so the model follows
        // whichever of the two the dropdown raises.
        builder.AddAttribute(14, "DataBound", EventCallback.Factory.Create<GenderEnum>(this, gender => DataItem.Gender = gender));
        builder.AddAttribute(15, "SelectedValue", DataItem.Gender);
        builder.AddAttribute(16, "SelectedValueChanged", EventCallback.Factory.Create<GenderEnum>(this, value => DataItem.Gender = value));
        builder.CloseComponent();
        builder.OpenElement(17, "div");
        builder.AddAttribute(18, "class", "form-control-validation");
        BuildValidationMessage(builder, 19, () => DataItem.Gender);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        // Mobile number is required and limited to 11 characters.
        BuildTextField(builder, 21, DataDictionary.MobileNo, "form-control ltrtext", 11, DataItem.MobileNo,
            value => DataItem.MobileNo = value, () => DataItem.MobileNo);
        builder.CloseElement();
    }

    private void BuildRolesContent(RenderTreeBuilder builder)
    {
        // Receives the dictionary filled in getRoles. Each change replaces DataItem.Roles with the
        // dictionary the checklist sends back.
        builder.OpenComponent<RoleCheckList2>(0);
        builder.AddAttribute(1, "DataItems", roleDictionary);
        builder.AddAttribute(2, "QuickSearch", false);
        builder.AddAttribute(3, "ShowLoading", true);
        builder.AddAttribute(4, "SelectedData", DataItem.Roles);
        builder.AddAttribute(5, "SelectedDataChanged", EventCallback.Factory.Create<Dictionary<string, string>>(this, roles => DataItem.Roles = roles));
        builder.CloseComponent();
    }

    /// <summary>
    /// value supplies the displayed text, setValue writes user edits back to the model, and field
    /// identifies the same property for validation, so all three must refer to the same member.
    /// Every field built here is marked required.
    /// </summary>
    private void BuildTextField(RenderTreeBuilder builder, int sequence, string label, string? cssClass, int maxLength,
        string value, Action<string> setValue, Expression<Func<string>> field)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "col-12 col-md-6");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "mb-3");
        builder.OpenElement(4, "label");
        builder.AddContent(5, label);
        builder.CloseElement();
        builder.OpenElement(6, "div");
        builder.OpenComponent<AvInputText>(7);
        builder.AddAttribute(8, "IsRequired", true);
        // When cssClass is null the CssClass attribute is not passed at all, as happens for the
        // first and last name fields.
        if (cssClass != null)
        {
            builder.AddAttribute(9, "CssClass", cssClass);
        }
        builder.AddAttribute(10, "MaxLength", maxLength);
        builder.AddAttribute(11, "Value", value);
        builder.AddAttribute(12, "ValueChanged", EventCallback.Factory.Create<string>(this, setValue));
        builder.CloseComponent();
        builder.OpenElement(13, "div");
        builder.AddAttribute(14, "class", "form-control-validation");
        BuildValidationMessage(builder, 15, field);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// The ValidationMessage is generic over the field's type, so a string field or an enum field
    /// like Gender both fit. The expression has to point at a model member for errors to be matched
    /// to it.
    /// </summary>
    private static void BuildValidationMessage<TValue>(RenderTreeBuilder builder, int sequence, Expression<Func<TValue>> field)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<ValidationMessage<TValue>>(0);
        builder.AddAttribute(1, "For", field);
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Created inline so that getRoles can Add entries without a null check. It is filled only
    /// once, during initialization.
    /// </summary>
    private Dictionary<string, string> roleDictionary = new();
}
