/*
 * Shows one membership record and lets an operator change its roles and account state. On
 * initialization the component loads the customer role list once into roleList and roleDictionary;
 * every parameter update then looks up the country, province and city by id and rebuilds the
 * comma-joined role titles in dataItemRoles. Rendering is written by hand: BuildRenderTree wraps
 * RenderFormContent, which draws a status alert, three panels and a command bar, or a waiting
 * placeholder while DataItem is null. The action handlers call MembershipService and then reload
 * DataItem by UserId, so the view shows server state. isEditRole switches the roles panel between
 * a read-only tag view and an editable checklist.
 */
using ObraZo.Orca.Assistant;
using ObraZo.Orca.Client.Component.Auth.Role;
using ObraZo.Orca.Client.Component.Core.Waiting;
using ObraZo.Orca.Client.Services.Auth;
using ObraZo.Orca.Client.Services.Lookup;
using ObraZo.Orca.Helpers.DTO;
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
namespace ObraZo.Orca.Client.Component.Auth.Membership
{
    /// <summary>
    /// This Component Shows Membership Details
    /// </summary>
    public class MembershipInfoViewData3 : ComponentBase
    {
        #region Inject Section

        /// <summary>
        /// Lookup services used only by OnParametersSetAsync to resolve the location ids on
        /// DataItem into display names.
        /// </summary>
        [Inject]
        public CountryService CountryService { get; set; }

        [Inject]
        public ProvinceService ProvinceService { get; set; }

        [Inject]
        public CityService CityService { get; set; }

        /// <summary>
        /// Used only once, by GetRoles during initialization.
        /// </summary>
        [Inject]
        public RoleService RoleService { get; set; }

        /// <summary>
        /// Every action handler goes through this service and then reloads DataItem from it with
        /// GetByIdAsync(DataItem.UserId).
        /// </summary>
        [Inject]
        public MembershipService MembershipService { get; set; }

        #endregion

        #region Parameter Section

        /// <summary>
        /// A null value renders the waiting placeholder. The handlers replace this property locally
        /// with the reloaded record, and only ResetDataItem reports the change through
        /// DataItemChanged.
        /// </summary>
        [Parameter]
        public MembershipDetailViewModel DataItem { get; set; }

        [Parameter]
        public EventCallback<Guid> OnItemDeleting { get; set; }

        /// <summary>
        /// Invoked only by ResetDataItem, always with null, so a parent bound to DataItem learns
        /// that the view was closed.
        /// </summary>
        [Parameter]
        public EventCallback<MembershipDetailViewModel> DataItemChanged { get; set; }

        #endregion

        #region Data Section

        /// <summary>
        /// Each of these three lookups is null when the matching id on DataItem is Guid.Empty, and
        /// RenderProfile then hides that value.
        /// </summary>
        private CountryViewModel Country { get; set; }

        private ProvinceViewModel Province { get; set; }

        private CityViewModel City { get; set; }

        /// <summary>
        /// Stays null if the role service returns null. ShowRoles then produces an empty string,
        /// and roleDictionary stays empty.
        /// </summary>
        private IList<OrcaRoleViewModel> roleList { get; set; }

        /// <summary>
        /// Maps role Name to Title and feeds RoleCheckList2 as the list of choices. Entries are
        /// added with Add, so two roles with the same Name make GetRoles throw an
        /// ArgumentException.
        /// </summary>
        Dictionary<string, string> roleDictionary = new Dictionary<string, string>();

        /// <summary>
        /// Comma-joined titles of the member's roles, shown by AvTagView, or an empty string when
        /// roles or the role list are missing.
        /// </summary>
        private string dataItemRoles { get; set; }

        /// <summary>
        /// When true, the roles panel shows the checklist with save and cancel buttons, and
        /// RenderFormContent hides the main command bar.
        /// </summary>
        private bool isEditRole { get; set; }

        #endregion

        #region Event Section

        /// <summary>
        /// Runs after each parameter update. Blazor awaits OnInitializedAsync before the first call
        /// here, so roleList is already loaded when ShowRoles runs. The three lookups run one after
        /// another, and Guid.Empty counts as no selection.
        /// </summary>
        protected override async Task OnParametersSetAsync()
        {
            if (DataItem != null)
            {
                #region Lookup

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

                #endregion
            }

            // Runs even when DataItem is null, which resets dataItemRoles to an empty string.
            ShowRoles();
        }

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            // Fills roleList and roleDictionary. It runs only once per component instance, so the
            // dictionary is never filled twice.
            await GetRoles();
        }
        /// <summary>
        /// Clears the record and notifies the parent. Unless the parent supplies a new item, the
        /// next render shows the waiting placeholder.
        /// </summary>
        protected async Task ResetDataItem()
        {
            DataItem = null;
            await DataItemChanged.InvokeAsync(DataItem);
        }

        protected async Task HandleDeactivate()
        {
            // The action is keyed by the membership Id, but the reload uses UserId. After reload,
            // Deactive is set, so the danger alert appears and the command bar keeps only the
            // cancel button.
            await MembershipService.DeactivateAsync(DataItem.Id);
            DataItem = await MembershipService.GetByIdAsync(DataItem.UserId);
        }

        protected async Task HandleDisable()
        {
            // Reloading flips Disabled, so RenderCommands swaps the Disable button for Enable and
            // the warning alert appears.
            await MembershipService.DisabeAsync(DataItem.Id);
            DataItem = await MembershipService.GetByIdAsync(DataItem.UserId);
        }

        protected async Task HandleEnable()
        {
            // After reload, Disabled is cleared, so the warning alert disappears and the Disable
            // button returns.
            await MembershipService.EnableAsync(DataItem.Id);
            DataItem = await MembershipService.GetByIdAsync(DataItem.UserId);
        }

        /// <summary>
        /// DataItem.Roles already holds the checklist selection, because SelectedDataChanged writes
        /// into it directly. After saving, edit mode ends, the record is reloaded and the tag text
        /// is rebuilt from the saved roles.
        /// </summary>
        protected async Task ChangeRoles()
        {
            await MembershipService.ChangeRolesAsync(new UserRolesDTO
            {
                Roles = DataItem.Roles,
                UserId = DataItem.UserId,
            });
            isEditRole = false;
            DataItem = await MembershipService.GetByIdAsync(DataItem.UserId);
            ShowRoles();
        }

        protected async Task Cancel()
        {
            // Reloading throws away the selection the checklist wrote into DataItem.Roles.
            // dataItemRoles is left as it was, since the saved roles did not change.
            DataItem = await MembershipService.GetByIdAsync(DataItem.UserId);
            isEditRole = false;
        }

        #endregion

        #region Private Method

        private async Task GetRoles()
        {
            roleList = await RoleService.GetCustomerRolesAsync();

            // A null list is skipped, leaving the dictionary empty.
            if (roleList != null)
            {
                foreach (var item in roleList)
                {
                    roleDictionary.Add(item.Name, item.Title);
                }
            }
        }

        void ShowRoles()
        {
            // Without both lists there is nothing to match against, so the tags show nothing
            // rather than throwing.
            if (roleList == null || DataItem?.Roles == null)
            {
                dataItemRoles = string.Empty;
                return;
            }

            // Keeps roleList order and emits titles. For example, if roleList holds
            // Admin/"Manager" and Sales/"Seller" and DataItem.Roles has only the key Sales, the
            // result is "Seller". Role keys that are not in roleList are dropped.
            dataItemRoles = string.Join(",",
                  roleList
                  .Where(x => DataItem.Roles.Keys.Contains(x.Name))
                  .Select(s => s.Title));
        }

        #endregion

        #region Render Section

        /// <summary>
        /// Sequence numbers are fixed literals, so Blazor's diff can match frames between renders.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<AvContainer>(0);
            // The method group is cast to RenderFragment so the container renders the form as its
            // child content.
            builder.AddAttribute(1, "ChildContent", (RenderFragment)RenderFormContent);
            builder.CloseComponent();
        }

        private void RenderFormContent(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "av-form-content");
            if (DataItem != null)
            {
                RenderStatusAlert(builder, 2);
                RenderPanel(builder, 3, "bi-person-fill", title => title.AddContent(0, DataDictionary.Profile), RenderProfile);
                RenderPanel(builder, 4, "bi-person", title => title.AddContent(0, DataDictionary.AccountInfo), RenderAccountInfo);
                RenderPanel(builder, 5, "bi-person-square", title =>
                {
                    title.OpenComponent<AvLabel>(0);
                    title.AddAttribute(1, "Title", DataDictionary.Role);
                    title.CloseComponent();
                }, RenderRoles);
                // While roles are being edited, the panel's own save and cancel buttons are the
                // only actions offered.
                if (!isEditRole)
                {
                    RenderCommands(builder, 6);
                }
            }
            else
            {
                // Shown while DataItem is null, for example after ResetDataItem.
                builder.OpenComponent<WaitingDefault>(7);
                builder.CloseComponent();
            }
            builder.CloseElement();
        }

        /// <summary>
        /// Wrapped in a region so the numbering inside starts again at 0. Deactive takes precedence
        /// over Disabled, and when neither is set nothing is rendered.
        /// </summary>
        private void RenderStatusAlert(RenderTreeBuilder builder, int sequence)
        {
            builder.OpenRegion(sequence);
            if (DataItem.Deactive)
            {
                builder.OpenComponent<AvAlert>(0);
                builder.AddAttribute(1, "Theme", (ThemeTypeEnum?)ThemeTypeEnum.Danger);
                builder.AddAttribute(2, "Title", DataDictionary.Deactive);
                // DeactiveDesc is a format string, and its placeholder receives
                // DeactiveDatePersian.
                builder.AddAttribute(3, "ChildContent", (RenderFragment)(content =>
                    content.AddContent(0, string.Format(DataDictionary.DeactiveDesc, DataItem.DeactiveDatePersian))));
                builder.CloseComponent();
            }
            else if (DataItem.Disabled)
            {
                builder.OpenComponent<AvAlert>(4);
                builder.AddAttribute(5, "Theme", (ThemeTypeEnum?)ThemeTypeEnum.Warning);
                builder.AddAttribute(6, "Title", DataDictionary.Disabled);
                builder.AddAttribute(7, "ChildContent", (RenderFragment)(content =>
                {
                    // The disabled text is followed by a space and then the free-text reason.
                    content.AddContent(0, string.Format(DataDictionary.DisabledDesc, DataItem.DisabledDatePersian));
                    content.AddContent(1, " ");
                    content.AddContent(2, DataItem.DisabledReason);
                }));
                builder.CloseComponent();
            }
            builder.CloseRegion();
        }

        /// <summary>
        /// Each call opens its own region, so the one helper can appear several times in a parent
        /// with distinct outer sequence numbers. Panels are never collapsible and always get a
        /// bottom margin.
        /// </summary>
        private static void RenderPanel(RenderTreeBuilder builder, int sequence, string iconCssClass, RenderFragment titleTemplate, RenderFragment childContent)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<AvPanel>(0);
            builder.AddAttribute(1, "IconCssClass", iconCssClass);
            builder.AddAttribute(2, "IsCollapsible", false);
            builder.AddAttribute(3, "CssClassAdditional", "mb-3");
            builder.AddAttribute(4, "TitleTemplate", titleTemplate);
            builder.AddAttribute(5, "ChildContent", childContent);
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// Renders two rows: personal fields beside the photo, then, after a rule, education and
        /// location.
        /// </summary>
        private void RenderProfile(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row p-2");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "col-12 col-sm-6 col-md-8");
            RenderInfoRow(builder, 4, DataDictionary.FirstName, DataItem.FirstName);
            RenderInfoRow(builder, 5, DataDictionary.LastName, DataItem.LastName);
            RenderInfoRow(builder, 6, DataDictionary.BirthDate, DataItem.DateOfBirthPersian);
            RenderInfoRow(builder, 7, DataDictionary.Gender, EnumUtility.GetDisplayName<GenderEnum>(DataItem.Gender));
            RenderInfoRow(builder, 8, DataDictionary.MobileNo, DataItem.MobileNo);
            builder.CloseElement();
            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "col-12 col-sm-6 col-md-4");
            if (DataItem.PhotoAttachment != null)
            {
                builder.OpenElement(11, "img");
                builder.AddAttribute(12, "class", "w-50 rounded-circle shadow-sm");
                // The attachment's Data value is used as the image source as it stands.
                builder.AddAttribute(13, "src", DataItem.PhotoAttachment.Data);
                builder.CloseElement();
            }
            else
            {
                // Used when no photo is attached, with the default avatar image.
                builder.OpenElement(14, "img");
                builder.AddAttribute(15, "class", "w-50 rounded-circle shadow");
                builder.AddAttribute(16, "src", "/img/general/Auth/avatar-default.png");
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(17, "<hr>");
            builder.OpenElement(18, "div");
            builder.AddAttribute(19, "class", "row p-2");
            builder.OpenElement(20, "div");
            builder.AddAttribute(21, "class", "col-12 col-sm-6 col-md-8");
            // The enum's default value counts as not set and is shown as "-".
            RenderInfoRow(builder, 22, DataDictionary.EducationLevel,
                DataItem.EducationLevel != default(EducationLevelEnum)
                    ? EnumUtility.GetDisplayName<EducationLevelEnum>(DataItem.EducationLevel)
                    : "-");
            RenderInfoRow(builder, 23, DataDictionary.FieldOfStudy, DataItem.FieldOfStudy);
            // showValue is false, so only the label appears for this row.
            RenderInfoRow(builder, 24, DataDictionary.IsPrivate, null, false);
            builder.CloseElement();
            builder.OpenElement(25, "div");
            builder.AddAttribute(26, "class", "col-12 col-sm-6 col-md-2");
            // Each location value is hidden when its lookup is null, which covers an empty id.
            RenderInfoRow(builder, 27, DataDictionary.Country, Country?.Name, Country != null);
            RenderInfoRow(builder, 28, DataDictionary.Province, Province?.Name, Province != null);
            RenderInfoRow(builder, 29, DataDictionary.City, City?.CityName, City != null);
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Label and value each take half of a row. With showValue false the value column is
        /// omitted entirely, not rendered empty.
        /// </summary>
        private static void RenderInfoRow(RenderTreeBuilder builder, int sequence, string label, string value, bool showValue = true)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row mb-2");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "col-6");
            builder.AddContent(4, label);
            builder.CloseElement();
            if (showValue)
            {
                builder.OpenElement(5, "div");
                builder.AddAttribute(6, "class", "col-6");
                builder.AddContent(7, value);
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Three rows each pair a date with a yes/no flag, followed by the free-text description.
        /// </summary>
        private void RenderAccountInfo(RenderTreeBuilder builder)
        {
            RenderAccountRow(builder, 0, DataDictionary.CreateDate, DataItem.CreateDatePersian, DataDictionary.EmailConfirmationSent, DataItem.EmailConfirmationSent);
            RenderAccountRow(builder, 1, DataDictionary.PasswordChangeDate, DataItem.PasswordChangeDatePersian, DataDictionary.EmailComfirm, DataItem.EmailConfirmed);
            RenderAccountRow(builder, 2, DataDictionary.LastUpdate, DataItem.LastUpdatePersian, DataDictionary.AccountDisableStatus, DataItem.Disabled);
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", " row");
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "col-12 mb-2");
            builder.AddContent(7, DataDictionary.Description);
            builder.CloseElement();
            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "col-12 mb-2");
            builder.AddContent(10, DataItem.Description);
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Lays out four quarter-width columns on small screens and wider, with the date and the
        /// flag in left-to-right text columns.
        /// </summary>
        private static void RenderAccountRow(RenderTreeBuilder builder, int sequence, string dateLabel, string dateValue, string flagLabel, bool flagValue)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "col-6 col-sm-3 mb-2");
            builder.AddContent(4, dateLabel);
            builder.CloseElement();
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "col-6 col-sm-3 ltrtext mb-2");
            builder.AddContent(7, dateValue);
            builder.CloseElement();
            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "col-6 col-sm-3 mb-2");
            builder.AddContent(10, flagLabel);
            builder.CloseElement();
            builder.OpenElement(11, "div");
            builder.AddAttribute(12, "class", "col-6 col-sm-3 ltrtext mb-2");
            builder.OpenComponent<AvBooleanView>(13);
            builder.AddAttribute(14, "Value", flagValue);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// The read-only branch returns early, so the checklist and its buttons render only in edit
        /// mode.
        /// </summary>
        private void RenderRoles(RenderTreeBuilder builder)
        {
            if (!isEditRole)
            {
                builder.OpenComponent<AvTagView>(0);
                builder.AddAttribute(1, "DataItem", dataItemRoles);
                builder.CloseComponent();
                return;
            }

            builder.OpenComponent<RoleCheckList2>(2);
            builder.AddAttribute(3, "DataItems", roleDictionary);
            builder.AddAttribute(4, "QuickSearch", true);
            builder.AddAttribute(5, "ShowLoading", true);
            // The current roles seed the checklist. Each change replaces DataItem.Roles with the
            // new dictionary until ChangeRoles saves it or Cancel reloads it.
            builder.AddAttribute(6, "SelectedData", DataItem.Roles);
            builder.AddAttribute(7, "SelectedDataChanged",
                EventCallback.Factory.Create<Dictionary<string, string>>(this, value => DataItem.Roles = value));
            builder.CloseComponent();
            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "box-command");
            builder.OpenComponent<AvSaveButton>(10);
            // Because the callbacks are created with this as receiver, the component re-renders
            // after each handler finishes.
            builder.AddAttribute(11, "OnClick", EventCallback.Factory.Create<EventArgs>(this, ChangeRoles));
            builder.CloseComponent();
            builder.OpenComponent<AvCancelButton>(12);
            builder.AddAttribute(13, "OnClick", EventCallback.Factory.Create<EventArgs>(this, Cancel));
            builder.CloseComponent();
            builder.CloseElement();
        }

        /// <summary>
        /// A deactivated account gets only the cancel button. Otherwise it gets Edit roles, then
        /// Disable or Enable depending on the current state, then Deactivate.
        /// </summary>
        private void RenderCommands(RenderTreeBuilder builder, int sequence)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "box-command");
            if (!DataItem.Deactive)
            {
                RenderButton(builder, 2, "bi-person-plus-fill", null, DataDictionary.EditRoles,
                    EventCallback.Factory.Create<EventArgs>(this, () => { isEditRole = true; }));
                if (!DataItem.Disabled)
                {
                    RenderButton(builder, 3, "bi-lock", ThemeTypeEnum.Warning, DataDictionary.Disable,
                        EventCallback.Factory.Create<EventArgs>(this, HandleDisable));
                }
                else
                {
                    RenderButton(builder, 4, "bi-check", ThemeTypeEnum.Success, DataDictionary.Enable,
                        EventCallback.Factory.Create<EventArgs>(this, HandleEnable));
                }
                RenderButton(builder, 5, "bi-person-x-fill", ThemeTypeEnum.Danger, DataDictionary.Deactivate,
                    EventCallback.Factory.Create<EventArgs>(this, HandleDeactivate));
            }
            // Always present; it closes the view through ResetDataItem.
            builder.OpenComponent<AvCancelButton>(6);
            builder.AddAttribute(7, "OnClick", EventCallback.Factory.Create<EventArgs>(this, ResetDataItem));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// The Theme attribute is left out when theme is null, so AvButton keeps its own default,
        /// as the Edit roles button does.
        /// </summary>
        private static void RenderButton(RenderTreeBuilder builder, int sequence, string iconCssClass, ThemeTypeEnum? theme, string text, EventCallback<EventArgs> onClick)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<AvButton>(0);
            builder.AddAttribute(1, "IconCssClass", iconCssClass);
            if (theme.HasValue)
            {
                builder.AddAttribute(2, "Theme", theme);
            }
            builder.AddAttribute(3, "Text", text);
            builder.AddAttribute(4, "OnClick", onClick);
            builder.CloseComponent();
            builder.CloseRegion();
        }

        #endregion
    }
}
