/*
 * Shows one customer's membership details read-only and lets an operator change the customer's
 * roles or move the account between enabled, disabled and deactivated. OnInitializedAsync loads
 * the role catalog into roleList and roleDictionary. Each parameter set then looks up the country,
 * province and city for DataItem and rebuilds the comma-joined role titles through ShowRoles.
 * BuildRenderTree draws status alerts, a profile panel, an account panel, a role panel and a
 * command bar from that state, and isEditRole switches the role panel between a tag view and a
 * checklist. Each command calls CustomerService and then reloads DataItem by UserId, so the view
 * shows the state the service returns.
 */
using ObraZo.Orca.Client.Component.Auth.Role;
using ObraZo.Orca.Client.Component.Core.Waiting;
using ObraZo.Orca.Client.Services.Auth;
using ObraZo.Orca.Client.Services.Lookup;
using ObraZo.Orca.Assistant;
using ObraZo.Orca.Helpers.Enum.General;
using ObraZo.Orca.Translation;
using ObraZo.Orca.UI.Common.Skin;
using ObraZo.Orca.UI.Components.Alert;
using ObraZo.Orca.UI.Components.Button;
using ObraZo.Orca.UI.Components.Container;
using ObraZo.Orca.UI.Components.Label;
using ObraZo.Orca.UI.Components.Tag;
using ObraZo.Orca.UI.Components.Viewer;
using ObraZo.Orca.ViewModels.Auth;
using ObraZo.Orca.ViewModels.Auth.General;
using ObraZo.Orca.ViewModels.Lookup.City;
using ObraZo.Orca.ViewModels.Lookup.Country;
using ObraZo.Orca.ViewModels.Lookup.Province;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ObraZo.Orca.Client.Component.Auth.Customer;

/// <summary>
/// Renders only through BuildRenderTree, with no markup file, so every element, attribute and child
/// component comes from explicit builder calls with fixed sequence numbers.
/// </summary>
public class CustomerMembershipInfoViewData1 : ComponentBase
{
    [Inject]
    public CountryService CountryService { get; set; }
    [Inject]
    public ProvinceService ProvinceService { get; set; }
    [Inject]
    public CityService CityService { get; set; }
    [Inject]
    public RoleService RoleService { get; set; }
    [Inject]
    public CustomerService CustomerService { get; set; }

    /// <summary>
    /// Cached lookups for DataItem's location ids. Each is null when its id is Guid.Empty or the
    /// service returned nothing, and the matching row then shows only its label.
    /// </summary>
    private  CountryViewModel Country { get; set; }
    private ProvinceViewModel Province { get; set; }
    private  CityViewModel City { get; set; }
    /// <summary>
    /// Customer role catalog from RoleService. It stays null if the service returned null, and
    /// ShowRoles then does nothing.
    /// </summary>
    private IList<OrcaRoleViewModel> roleList { get; set; }
    /// <summary>
    /// Maps role Name to Title and is handed to the role checklist. GetRoles fills it once, keyed
    /// by Name, so a repeated Name in the catalog makes Dictionary.Add throw during initialization.
    /// </summary>
    private Dictionary<string, string> roleDictionary = new();
    /// <summary>
    /// Comma-joined titles of the roles DataItem holds, passed to the tag view. Only ShowRoles
    /// rebuilds it, so it keeps its last value until ShowRoles runs again.
    /// </summary>
    private string DataItemroles { get; set; }
    /// <summary>
    /// True while the role panel shows the checklist with save and cancel buttons. The bottom
    /// command bar is hidden in this mode.
    /// </summary>
    private bool isEditRole { get; set; }
    /// <summary>
    /// Bindable together with DataItemChanged. The component also replaces it after each command,
    /// and ResetDataItem sets it to null.
    /// </summary>
    [Parameter]
    public MembershipDetailViewModel DataItem { get; set; }
    [Parameter]
    public EventCallback<Guid> OnItemDeleting { get; set; }
    [Parameter]
    public EventCallback<MembershipDetailViewModel> DataItemChanged { get; set; }
    [Parameter]
    public string EditNavigateUrl { get; set; } = "";
    /// <summary>
    /// Runs after every parameter update, so all three lookups are awaited one after another each
    /// time, even when the ids have not changed. When DataItem is null the cached lookups keep
    /// their old values. The render does not show them in that case, because it then draws only the
    /// waiting indicator.
    /// </summary>
    protected override async Task OnParametersSetAsync()
    {
        if (DataItem != null)
        {
            // An empty id skips its lookup and clears the field.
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
        // Runs last so the role titles match the DataItem just received. On the first pass
        // ComponentBase waits for OnInitializedAsync to finish before it calls
        // OnParametersSetAsync, so roleList is already loaded here.
        ShowRoles();

    }
    /// <summary>
    /// Loads the role catalog once for each component instance. A second GetRoles call would try to
    /// add the same dictionary keys again.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();
        await GetRoles();
    }

    /// <summary>
    /// Clears the shown item and reports null through DataItemChanged so a bound parent can react.
    /// Until DataItem is set again, this component renders only its waiting indicator.
    /// </summary>
    protected async Task ResetDataItem()
    {
        DataItem = null;
        await DataItemChanged.InvokeAsync(DataItem);
    }
    /// <summary>
    /// The command is addressed by DataItem.Id, but the reload uses DataItem.UserId, so both must
    /// be set. Only this component's copy is replaced, and DataItemChanged is not raised. The
    /// callback is created with this as receiver, so the component re-renders when the task
    /// finishes and shows the new status.
    /// </summary>
    protected async Task Deactivate()
    {
        await CustomerService.DeactivateAsync(DataItem.Id);
        DataItem = await CustomerService.GetByIdAsync(DataItem.UserId);
    }
    /// <summary>
    /// Same sequence as Deactivate: the service call by Id, then a reload by UserId. After the
    /// reload the Enable button replaces this one in the command bar.
    /// </summary>
    protected async Task Disable()
    {
        await CustomerService.DisabeAsync(DataItem.Id);
        DataItem = await CustomerService.GetByIdAsync(DataItem.UserId);
    }
    /// <summary>
    /// Same sequence as Disable, going the other way. Once the reloaded item reports Disabled
    /// false, the Disable button comes back.
    /// </summary>
    protected async Task Enable()
    {
        await CustomerService.EnableAsync(DataItem.Id);
        DataItem = await CustomerService.GetByIdAsync(DataItem.UserId);
    }

    /// <summary>
    /// DataItem.Roles already holds the checklist's selection, because SelectedDataChanged writes
    /// into it directly. The steps run in order: the roles are saved, edit mode is left, the item
    /// is reloaded, and only then are the tag titles rebuilt. This way the tags show the roles the
    /// service returns, not only what was sent.
    /// </summary>
    protected async Task ChangeRoles()
    {
        var datarequest = new Orca.Helpers.DTO.UserRolesDTO()
        {
            Roles = DataItem.Roles,
            UserId = DataItem.UserId
        };
        await CustomerService.ChangeRolesAsync(datarequest);
        isEditRole = false;
        DataItem = await CustomerService.GetByIdAsync(DataItem.UserId);
        ShowRoles();
    }

    /// <summary>
    /// Keeps roleList's order, not the order of DataItem.Roles, and drops keys that match no role
    /// Name. Example: roleList a→'Admin', b→'Buyer', c→'Clerk' with Roles keys {c, a, x} gives
    /// 'Admin,Clerk'. With no match at all the result is an empty string and the tag view gets
    /// nothing to show.
    /// </summary>
    protected void ShowRoles()
    {
        // When either source is missing, DataItemroles keeps its previous value instead of being
        // cleared.
        if (DataItem?.Roles == null || roleList == null)
        {
            return;
        }

        DataItemroles = string.Join(",", roleList.Where(x => DataItem.Roles.Keys.Contains(x.Name)).Select(s => s.Title));
    }

    /// <summary>
    /// Drops unsaved checklist choices by reloading DataItem from the service, since the checklist
    /// edited DataItem.Roles in place. Leaving edit mode brings back the tag view and the command
    /// bar.
    /// </summary>
    protected async Task Cancel()
    {
        DataItem = await CustomerService.GetByIdAsync(DataItem.UserId);
        isEditRole = false;
    }

    private async Task GetRoles()
    {

        // A null result skips the loop, leaving the dictionary empty and roleList null.
        roleList = await RoleService.GetCustomerRolesAsync();
        if (roleList != null)
        {
            foreach (var item in roleList)
            {
                roleDictionary.Add(item.Name, item.Title);
            }
        }
    }

    /// <summary>
    /// Sequence numbers are fixed literals that Blazor's diff uses to match frames between renders.
    /// They stay distinct across the branches, so swapping a branch is seen as a different frame.
    /// Every Open call must be closed at the same nesting level, including inside the
    /// RenderFragment lambdas, which write through their own builder parameter.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<AvContainer>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(container =>
        {
            // With no item, this branch is skipped and control falls through to WaitingDefault
            // below.
            if (DataItem != null)
            {
                container.OpenElement(2, "div");
                container.AddAttribute(3, "class", "container");
                // Deactive is checked first. An account that is both deactivated and disabled
                // shows only the danger alert, and its disable details are not shown.
                if (DataItem.Deactive)
                {
                    container.OpenComponent<AvAlert>(4);
                    container.AddAttribute(5, "Theme", (ThemeTypeEnum?)ThemeTypeEnum.Danger);
                    container.AddAttribute(6, "Title", DataDictionary.Deactive);
                    container.AddAttribute(7, "ChildContent", (RenderFragment)(alert =>
                    {
                        // DeactiveDesc is used as a format string, and its {0} receives the
                        // deactivation date text from DataItem.
                        alert.AddContent(8, string.Format(DataDictionary.DeactiveDesc, DataItem.DeactiveDatePersian));
                    }));
                    container.CloseComponent();
                }
                else if (DataItem.Disabled)
                {
                    container.OpenComponent<AvAlert>(9);
                    container.AddAttribute(10, "Theme", (ThemeTypeEnum?)ThemeTypeEnum.Warning);
                    container.AddAttribute(11, "Title", DataDictionary.Disabled);
                    container.AddAttribute(12, "ChildContent", (RenderFragment)(alert =>
                    {
                        // The disable reason follows the formatted date text after a single space,
                        // even when the reason is empty.
                        alert.AddContent(13, string.Format(DataDictionary.DisabledDesc, DataItem.DisabledDatePersian));
                        alert.AddContent(14, " ");
                        alert.AddContent(15, DataItem.DisabledReason);
                    }));
                    container.CloseComponent();
                }

                // Profile panel. The left column holds label and value rows, the right column
                // holds the photo, and a rule separates a second block with education and
                // location.
                container.OpenComponent<AvPanel>(16);
                container.AddAttribute(17, "IconCssClass", "bi-person-fill");
                container.AddAttribute(18, "IsCollapsible", false);
                container.AddAttribute(19, "CssClassAdditional", "mb-2");
                container.AddAttribute(20, "TitleTemplate", (RenderFragment)(title =>
                {
                    title.AddContent(21, DataDictionary.Profile);
                }));
                container.AddAttribute(22, "ChildContent", (RenderFragment)(panel =>
                {
                    panel.OpenElement(23, "div");
                    panel.AddAttribute(24, "class", "row p-2");
                    panel.OpenElement(25, "div");
                    panel.AddAttribute(26, "class", "col-12 col-sm-6 col-md-8");

                    panel.OpenElement(27, "div");
                    panel.AddAttribute(28, "class", "row mb-2");
                    panel.OpenElement(29, "div");
                    panel.AddAttribute(30, "class", "col-6");
                    panel.AddContent(31, DataDictionary.FirstName);
                    panel.CloseElement();
                    // These markup strings add only whitespace between sibling elements and do not
                    // change the layout.
                    panel.AddMarkupContent(32, "\r\n");
                    panel.OpenElement(33, "div");
                    panel.AddAttribute(34, "class", "col-6");
                    panel.AddContent(35, DataItem.FirstName);
                    panel.CloseElement();
                    panel.CloseElement();
                    panel.AddMarkupContent(36, "\r\n");

                    panel.OpenElement(37, "div");
                    panel.AddAttribute(38, "class", "row mb-2");
                    panel.OpenElement(39, "div");
                    panel.AddAttribute(40, "class", "col-6");
                    panel.AddContent(41, DataDictionary.LastName);
                    panel.CloseElement();
                    panel.AddMarkupContent(42, "\r\n");
                    panel.OpenElement(43, "div");
                    panel.AddAttribute(44, "class", "col-6");
                    panel.AddContent(45, DataItem.LastName);
                    panel.CloseElement();
                    panel.CloseElement();
                    panel.AddMarkupContent(46, "\r\n");

                    panel.OpenElement(47, "div");
                    panel.AddAttribute(48, "class", "row mb-2");
                    panel.OpenElement(49, "div");
                    panel.AddAttribute(50, "class", "col-6");
                    panel.AddContent(51, DataDictionary.BirthDate);
                    panel.CloseElement();
                    panel.AddMarkupContent(52, "\r\n");
                    panel.OpenElement(53, "div");
                    panel.AddAttribute(54, "class", "col-6");
                    panel.AddContent(55, DataItem.DateOfBirthPersian);
                    panel.CloseElement();
                    panel.CloseElement();
                    panel.AddMarkupContent(56, "\r\n");

                    panel.OpenElement(57, "div");
                    panel.AddAttribute(58, "class", "row mb-2");
                    panel.OpenElement(59, "div");
                    panel.AddAttribute(60, "class", "col-6");
                    panel.AddContent(61, DataDictionary.Gender);
                    panel.CloseElement();
                    panel.AddMarkupContent(62, "\r\n");
                    panel.OpenElement(63, "div");
                    panel.AddAttribute(64, "class", "col-6");
                    // Gender and, further down, education level are shown by their enum display
                    // names from EnumUtility, not by the raw stored values.
                    panel.AddContent(65, EnumUtility.GetDisplayName<GenderEnum>(DataItem.Gender));
                    panel.CloseElement();
                    panel.CloseElement();
                    panel.AddMarkupContent(66, "\r\n");

                    panel.OpenElement(67, "div");
                    panel.AddAttribute(68, "class", "row mb-2");
                    panel.OpenElement(69, "div");
                    panel.AddAttribute(70, "class", "col-6");
                    panel.AddContent(71, DataDictionary.MobileNo);
                    panel.CloseElement();
                    panel.AddMarkupContent(72, "\r\n");
                    panel.OpenElement(73, "div");
                    panel.AddAttribute(74, "class", "col-6");
                    panel.AddContent(75, DataItem.MobileNo);
                    panel.CloseElement();
                    panel.CloseElement();

                    panel.CloseElement();
                    panel.AddMarkupContent(76, "\r\n");
                    panel.OpenElement(77, "div");
                    panel.AddAttribute(78, "class", "col-12 col-sm-6 col-md-4");
                    // PhotoAttachment.Data goes straight into src, so it must already be something
                    // an img element can load, such as a URL or data URI. Without an attachment a
                    // fixed default avatar path is used.
                    if (DataItem.PhotoAttachment != null)
                    {
                        panel.OpenElement(79, "img");
                        panel.AddAttribute(80, "class", "w-50 rounded-circle shadow-sm");
                        panel.AddAttribute(81, "src", DataItem.PhotoAttachment.Data);
                        panel.CloseElement();
                    }
                    else
                    {
                        panel.OpenElement(82, "img");
                        panel.AddAttribute(83, "class", "w-50 rounded-circle shadow");
                        panel.AddAttribute(84, "src", "/img/general/Auth/avatar-default.png");
                        panel.CloseElement();
                    }
                    panel.CloseElement();
                    panel.CloseElement();

                    panel.AddMarkupContent(85, "\r\n<hr>\r\n");

                    panel.OpenElement(86, "div");
                    panel.AddAttribute(87, "class", "row p-2");
                    panel.OpenElement(88, "div");
                    panel.AddAttribute(89, "class", "col-12 col-sm-6 col-md-8");

                    panel.OpenElement(90, "div");
                    panel.AddAttribute(91, "class", "row mb-2");
                    panel.OpenElement(92, "div");
                    panel.AddAttribute(93, "class", "col-6");
                    panel.AddContent(94, DataDictionary.EducationLevel);
                    panel.CloseElement();
                    panel.AddMarkupContent(95, "\r\n");
                    panel.OpenElement(96, "div");
                    panel.AddAttribute(97, "class", "col-6");
                    panel.AddContent(98, EnumUtility.GetDisplayName<EducationLevelEnum>(DataItem.EducationLevel));
                    panel.CloseElement();
                    panel.CloseElement();
                    panel.AddMarkupContent(99, "\r\n");

                    panel.OpenElement(100, "div");
                    panel.AddAttribute(101, "class", "row mb-2");
                    panel.OpenElement(102, "div");
                    panel.AddAttribute(103, "class", "col-6");
                    panel.AddContent(104, DataDictionary.FieldOfStudy);
                    panel.CloseElement();
                    panel.AddMarkupContent(105, "\r\n");
                    panel.OpenElement(106, "div");
                    panel.AddAttribute(107, "class", "col-6");
                    panel.AddContent(108, DataItem.FieldOfStudy);
                    panel.CloseElement();
                    panel.CloseElement();
                    panel.AddMarkupContent(109, "\r\n");

                    panel.OpenElement(110, "div");
                    panel.AddAttribute(111, "class", "row mb-2");
                    panel.OpenElement(112, "div");
                    panel.AddAttribute(113, "class", "col-6");
                    panel.AddContent(114, DataDictionary.IsPrivate);
                    panel.CloseElement();
                    panel.CloseElement();

                    panel.CloseElement();
                    panel.AddMarkupContent(115, "\r\n");
                    // Narrow right column for location. Each row always shows its label, and shows
                    // a value cell only when the matching lookup is not null.
                    panel.OpenElement(116, "div");
                    panel.AddAttribute(117, "class", "col-12 col-sm-6 col-md-2");

                    panel.OpenElement(118, "div");
                    panel.AddAttribute(119, "class", "row mb-2");
                    panel.OpenElement(120, "div");
                    panel.AddAttribute(121, "class", "col-6");
                    panel.AddContent(122, DataDictionary.Country);
                    panel.CloseElement();
                    // Example: a CountryId of Guid.Empty leaves Country null in
                    // OnParametersSetAsync, so this row renders only the Country label cell.
                    if (Country != null)
                    {
                        panel.OpenElement(123, "div");
                        panel.AddAttribute(124, "class", "col-6");
                        panel.AddContent(125, Country?.Name);
                        panel.CloseElement();
                    }
                    panel.CloseElement();
                    panel.AddMarkupContent(126, "\r\n");

                    panel.OpenElement(127, "div");
                    panel.AddAttribute(128, "class", "row mb-2");
                    panel.OpenElement(129, "div");
                    panel.AddAttribute(130, "class", "col-6");
                    panel.AddContent(131, DataDictionary.Province);
                    panel.CloseElement();
                    if (Province != null)
                    {
                        panel.OpenElement(132, "div");
                        panel.AddAttribute(133, "class", "col-6");
                        panel.AddContent(134, Province?.Name);
                        panel.CloseElement();
                    }
                    panel.CloseElement();
                    panel.AddMarkupContent(135, "\r\n");

                    panel.OpenElement(136, "div");
                    panel.AddAttribute(137, "class", "row mb-2");
                    panel.OpenElement(138, "div");
                    panel.AddAttribute(139, "class", "col-6");
                    panel.AddContent(140, DataDictionary.City);
                    panel.CloseElement();
                    if (City != null)
                    {
                        panel.OpenElement(141, "div");
                        panel.AddAttribute(142, "class", "col-6");
                        // The city lookup type exposes its display text as CityName, while country
                        // and province use Name.
                        panel.AddContent(143, City?.CityName);
                        panel.CloseElement();
                    }
                    panel.CloseElement();

                    panel.CloseElement();
                    panel.CloseElement();
                }));
                container.CloseComponent();
                container.AddMarkupContent(144, "\r\n");

                // Account panel. Dates appear as the Persian-text strings DataItem supplies, and
                // boolean flags are drawn by AvBooleanView.
                container.OpenComponent<AvPanel>(145);
                container.AddAttribute(146, "IconCssClass", "bi-person");
                container.AddAttribute(147, "IsCollapsible", false);
                container.AddAttribute(148, "CssClassAdditional", "mb-2");
                container.AddAttribute(149, "TitleTemplate", (RenderFragment)(title =>
                {
                    title.AddContent(150, DataDictionary.AccountInfo);
                }));
                container.AddAttribute(151, "ChildContent", (RenderFragment)(panel =>
                {
                    panel.OpenElement(152, "div");
                    panel.AddAttribute(153, "class", "row");
                    panel.OpenElement(154, "div");
                    panel.AddAttribute(155, "class", "col-6 col-sm-3 mb-2");
                    panel.AddContent(156, DataDictionary.CreateDate);
                    panel.CloseElement();
                    panel.AddMarkupContent(157, "\r\n");
                    panel.OpenElement(158, "div");
                    panel.AddAttribute(159, "class", "col-6 col-sm-3 ltrtext mb-2");
                    panel.AddContent(160, DataItem.CreateDatePersian);
                    panel.CloseElement();
                    panel.AddMarkupContent(161, "\r\n");
                    panel.OpenElement(162, "div");
                    panel.AddAttribute(163, "class", "col-6 col-sm-3 mb-2");
                    panel.AddContent(164, DataDictionary.EmailConfirmationSent);
                    panel.CloseElement();
                    panel.AddMarkupContent(165, "\r\n");
                    panel.OpenElement(166, "div");
                    panel.AddAttribute(167, "class", "col-6 col-sm-3 ltrtext mb-2");
                    panel.OpenComponent<AvBooleanView>(168);
                    panel.AddAttribute(169, "Value", DataItem.EmailConfirmationSent);
                    panel.CloseComponent();
                    panel.CloseElement();
                    panel.CloseElement();
                    panel.AddMarkupContent(170, "\r\n");

                    panel.OpenElement(171, "div");
                    panel.AddAttribute(172, "class", "row");
                    panel.OpenElement(173, "div");
                    panel.AddAttribute(174, "class", "col-6 col-sm-3 mb-2");
                    panel.AddContent(175, DataDictionary.PasswordChangeDate);
                    panel.CloseElement();
                    panel.AddMarkupContent(176, "\r\n");
                    panel.OpenElement(177, "div");
                    panel.AddAttribute(178, "class", "col-6 col-sm-3 ltrtext mb-2");
                    panel.AddContent(179, DataItem.PasswordChangeDatePersian);
                    panel.CloseElement();
                    panel.AddMarkupContent(180, "\r\n");
                    panel.OpenElement(181, "div");
                    panel.AddAttribute(182, "class", "col-6 col-sm-3 mb-2");
                    panel.AddContent(183, DataDictionary.EmailComfirm);
                    panel.CloseElement();
                    panel.AddMarkupContent(184, "\r\n");
                    panel.OpenElement(185, "div");
                    panel.AddAttribute(186, "class", "col-6 col-sm-3 ltrtext mb-2");
                    panel.OpenComponent<AvBooleanView>(187);
                    panel.AddAttribute(188, "Value", DataItem.EmailConfirmed);
                    panel.CloseComponent();
                    panel.CloseElement();
                    panel.CloseElement();
                    panel.AddMarkupContent(189, "\r\n");

                    panel.OpenElement(190, "div");
                    panel.AddAttribute(191, "class", "row");
                    panel.OpenElement(192, "div");
                    panel.AddAttribute(193, "class", "col-6 col-sm-3 mb-2");
                    panel.AddContent(194, DataDictionary.LastUpdate);
                    panel.CloseElement();
                    panel.AddMarkupContent(195, "\r\n");
                    panel.OpenElement(196, "div");
                    panel.AddAttribute(197, "class", "col-6 col-sm-3 ltrtext mb-2");
                    panel.AddContent(198, DataItem.LastUpdatePersian);
                    panel.CloseElement();
                    panel.AddMarkupContent(199, "\r\n");
                    panel.OpenElement(200, "div");
                    panel.AddAttribute(201, "class", "col-6 col-sm-3 mb-2");
                    panel.AddContent(202, DataDictionary.AccountDisableStatus);
                    panel.CloseElement();
                    panel.AddMarkupContent(203, "\r\n");
                    panel.OpenElement(204, "div");
                    panel.AddAttribute(205, "class", "col-6 col-sm-3 ltrtext mb-2");
                    panel.OpenComponent<AvBooleanView>(206);
                    // This repeats DataItem.Disabled, the same flag that chose the warning alert
                    // and the enable or disable button.
                    panel.AddAttribute(207, "Value", DataItem.Disabled);
                    panel.CloseComponent();
                    panel.CloseElement();
                    panel.CloseElement();
                    panel.AddMarkupContent(208, "\r\n");

                    panel.OpenElement(209, "div");
                    panel.AddAttribute(210, "class", " row");
                    panel.OpenElement(211, "div");
                    panel.AddAttribute(212, "class", "col-12 mb-2");
                    panel.AddContent(213, DataDictionary.Description);
                    panel.CloseElement();
                    panel.AddMarkupContent(214, "\r\n");
                    panel.OpenElement(215, "div");
                    panel.AddAttribute(216, "class", "col-12 mb-2");
                    panel.AddContent(217, DataItem.Description);
                    panel.CloseElement();
                    panel.CloseElement();
                }));
                container.CloseComponent();
                container.AddMarkupContent(218, "\r\n\r\n");

                // Role panel. The title carries a tooltip label, and the body depends on
                // isEditRole.
                container.OpenComponent<AvPanel>(219);
                container.AddAttribute(220, "IsCollapsible", false);
                container.AddAttribute(221, "IconCssClass", "bi-person-square");
                container.AddAttribute(222, "CssClassAdditional", "mb-2");
                container.AddAttribute(223, "TitleTemplate", (RenderFragment)(title =>
                {
                    title.OpenComponent<AvLabel>(224);
                    title.AddAttribute(225, "Title", DataDictionary.Role);
                    title.AddAttribute(226, "Tooltip", DataDictionary.RoleHint);
                    title.CloseComponent();
                }));
                container.AddAttribute(227, "ChildContent", (RenderFragment)(panel =>
                {
                    // View mode shows the tag list and returns at once, so the checklist and its
                    // save and cancel bar are built only while isEditRole is true.
                    if (!isEditRole)
                    {
                        panel.OpenComponent<AvTagView>(228);
                        panel.AddAttribute(229, "DataItem", DataItemroles);
                        panel.CloseComponent();
                        return;
                    }

                    panel.OpenComponent<RoleCheckList2>(230);
                    panel.AddAttribute(231, "DataItems", roleDictionary);
                    panel.AddAttribute(232, "QuickSearch", true);
                    panel.AddAttribute(233, "ShowLoading", true);
                    // The checklist receives the full catalog map and the item's current roles, so
                    // the roles the customer already holds start out selected.
                    panel.AddAttribute(234, "SelectedData", DataItem.Roles);
                    // Each checklist change replaces DataItem.Roles on the same object the parent
                    // passed in. Nothing is sent to the service until the save button runs
                    // ChangeRoles.
                    panel.AddAttribute(235, "SelectedDataChanged", EventCallback.Factory.Create<Dictionary<string, string>>(this, value =>
                    {
                        DataItem.Roles = value;
                    }));
                    panel.CloseComponent();
                    panel.AddMarkupContent(236, "\r\n");
                    panel.OpenElement(237, "div");
                    panel.AddAttribute(238, "class", "box-command");
                    panel.OpenComponent<AvSaveButton>(239);
                    // Save and cancel are created with this as receiver, so the component
                    // re-renders after each finishes and the panel goes back to the tag view.
                    panel.AddAttribute(240, "OnClick", EventCallback.Factory.Create<EventArgs>(this, ChangeRoles));
                    panel.CloseComponent();
                    panel.AddMarkupContent(241, "\r\n");
                    panel.OpenComponent<AvCancelButton>(242);
                    panel.AddAttribute(243, "OnClick", EventCallback.Factory.Create<EventArgs>(this, Cancel));
                    panel.CloseComponent();
                    panel.CloseElement();
                }));
                container.CloseComponent();

                // The command bar is left out during role editing, so status changes cannot start
                // while a role edit is open.
                if (!isEditRole)
                {
                    container.OpenElement(244, "div");
                    container.AddAttribute(245, "class", "box-command");
                    // A deactivated account gets no role, disable, enable or deactivate buttons,
                    // and only the cancel button remains. Example: Deactive false and Disabled
                    // true gives Edit roles, Enable, Deactivate and Cancel.
                    if (!DataItem.Deactive)
                    {
                        container.OpenComponent<AvButton>(246);
                        container.AddAttribute(247, "IconCssClass", "bi-person-plus-fill");
                        container.AddAttribute(248, "Text", DataDictionary.EditRoles);
                        container.AddAttribute(249, "OnClick", EventCallback.Factory.Create<EventArgs>(this, () =>
                        {
                            // Only switches the mode. The re-render that the callback triggers
                            // then shows the checklist and hides this bar.
                            isEditRole = true;
                        }));
                        container.CloseComponent();
                        // Exactly one of Disable or Enable appears, chosen by the current Disabled
                        // flag.
                        if (!DataItem.Disabled)
                        {
                            container.OpenComponent<AvButton>(250);
                            container.AddAttribute(251, "IconCssClass", "bi-lock");
                            container.AddAttribute(252, "Theme", (ThemeTypeEnum?)ThemeTypeEnum.Warning);
                            container.AddAttribute(253, "Text", DataDictionary.Disable);
                            container.AddAttribute(254, "OnClick", EventCallback.Factory.Create<EventArgs>(this, Disable));
                            container.CloseComponent();
                        }
                        else
                        {
                            container.OpenComponent<AvButton>(255);
                            container.AddAttribute(256, "IconCssClass", "bi-check");
                            container.AddAttribute(257, "Theme", (ThemeTypeEnum?)ThemeTypeEnum.Success);
                            container.AddAttribute(258, "Text", DataDictionary.Enable);
                            container.AddAttribute(259, "OnClick", EventCallback.Factory.Create<EventArgs>(this, Enable));
                            container.CloseComponent();
                        }
                        container.OpenComponent<AvButton>(260);
                        container.AddAttribute(261, "IconCssClass", "bi-person-x-fill");
                        container.AddAttribute(262, "Theme", (ThemeTypeEnum?)ThemeTypeEnum.Danger);
                        container.AddAttribute(263, "Text", DataDictionary.Deactivate);
                        container.AddAttribute(264, "OnClick", EventCallback.Factory.Create<EventArgs>(this, Deactivate));
                        container.CloseComponent();
                    }
                    // This cancel closes the whole view through ResetDataItem, unlike the role
                    // panel's cancel, which only reloads the item.
                    container.OpenComponent<AvCancelButton>(265);
                    container.AddAttribute(266, "OnClick", EventCallback.Factory.Create<EventArgs>(this, ResetDataItem));
                    container.CloseComponent();
                    container.CloseElement();
                }
                container.CloseElement();
                return;
            }

            // Reached only when DataItem is null: before the parent supplies an item and after
            // ResetDataItem.
            container.OpenComponent<WaitingDefault>(267);
            container.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
