/*
 * Admin profile page that shows the current profile and, when the setting enables it, the user's
 * work-order history. On initialization it loads the profile, and a profile with neither a first
 * nor a last name sends the user to the edit page. Until the profile arrives, the page shows a
 * waiting indicator. After that it shows a warning with a confirmation button if the mobile number
 * is unconfirmed, then the profile details, then a history panel when history is enabled and not
 * empty. The confirmation button asks AccountService to send a code to the profile's mobile number
 * and then moves to the mobile confirmation page.
 */
using ObraZo.Orca.Client.Component.Auth.Profile;
using ObraZo.Orca.Client.Component.Core.PageHeader;
using ObraZo.Orca.Client.Component.Core.Waiting;
using ObraZo.Orca.Client.Component.WorkFlow.WorkOrder;
using ObraZo.Orca.Client.Infrastructure.PageBase;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Layout;
using ObraZo.Orca.Client.Services.Auth;
using ObraZo.Orca.Client.Services.WorkFlow.WorkOrder;
using ObraZo.Orca.Translation;
using ObraZo.Orca.UI.Common.Skin;
using ObraZo.Orca.UI.Components.Alert;
using ObraZo.Orca.UI.Components.Button;
using ObraZo.Orca.UI.Components.Container;
using ObraZo.Orca.ViewModels.Auth.General;
using ObraZo.Orca.ViewModels.WorkFlow.WorkOrder;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ObraZo.Orca.Client.Pages.Admin.Auth.Profile
{
    [Route("/admin/profile")]
    [Layout(typeof(AdminLayout))]
    public class Index : AdminPage
    {
        #region Injects
        [Inject] private ProfileService ProfileService { get; set; }        
        [Inject] private AccountService AccountService { get; set; }
        [Inject] private WorkOrderService WorkOrderService { get; set; }
        [Inject] private WebAppSetting WebAppSetting { get; set; }
        #endregion

        #region Fields
        /// <summary>
        /// Starts as an empty list so the history check during rendering works before any load, or
        /// without one. It is replaced only when work orders are enabled for profiles.
        /// </summary>
        private IList<WorkOrderViewModel> workOrdersHistory = new List<WorkOrderViewModel>();
        
        /// <summary>
        /// Null until GetProfile finishes. BuildRenderTree treats null as "still loading" and shows
        /// the waiting indicator instead of the details.
        /// </summary>
        private ProfileViewModel DataItem;

        #endregion

        #region OnInitialized

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            
            await GetProfile();
        }

        #endregion

        #region GetData
        private async Task GetProfile()
        {
            DataItem = await ProfileService.GetAsync();
            // A profile with both names null is taken as one that was never filled in. Navigating
            // does not end this method, so the work-order history is still requested below.
            if (DataItem.FirstName == null && DataItem.LastName == null)
            {
                NavigationManager.NavigateTo("/admin/profile/edit", false, false);
            }

            if (WebAppSetting.GeneralSettings.WorkOrderEnabledForProfile)
            {
                // History is requested by the profile's UserId, so it depends on the profile
                // loaded just above.
                workOrdersHistory = await WorkOrderService.GetHistoryAsync(DataItem.UserId);
            }
        }
        #endregion

        #region ButtonEvents
        /// <summary>
        /// The code is sent first, so the confirmation page is reached only after the send call
        /// completes.
        /// </summary>
        private async Task ConfirmationButton()
        {
            await AccountService.SendMobileConfirmationCodeAsync(DataItem.MobileNo);
            NavigationManager.NavigateTo("/admin/account/mobile-confirm/", false, false);
        }
        #endregion

        #region Render
        /// <summary>
        /// Sequence numbers are fixed literals for each source position so Blazor's diffing can
        /// match elements between renders. Numbers inside the nested fragments continue on from the
        /// outer ones.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "container pos-relative");

            builder.OpenComponent<AdminPageHeaderDefault>(2);
            builder.AddAttribute(3, "PageTitle", DataDictionary.Profile);
            builder.AddAttribute(4, "PageDescription", DataDictionary.ProfileDesc);
            builder.CloseComponent();

            if (DataItem != null)
            {
                builder.OpenComponent<AvContainer>(5);
                builder.AddAttribute(6, "ChildContent", (RenderFragment)(container =>
                {
                    // The warning alert and its confirmation button render only while the mobile
                    // number is unconfirmed.
                    if (!DataItem.MobileConfirmed)
                    {
                        container.OpenElement(7, "div");
                        container.AddAttribute(8, "class", "mb-3");
                        container.OpenComponent<AvAlert>(9);
                        container.AddAttribute(10, "Theme", (ThemeTypeEnum?)ThemeTypeEnum.Warning);
                        container.AddAttribute(11, "Title", SystemMessages.Message3034Title);
                        container.AddAttribute(12, "ChildContent", (RenderFragment)(alert =>
                        {
                            alert.AddContent(13, SystemMessages.Message3034);
                            alert.AddMarkupContent(14, "<br>");
                            alert.OpenElement(15, "div");
                            alert.AddAttribute(16, "class", "left");
                            alert.OpenComponent<AvButton>(17);
                            alert.AddAttribute(18, "OnClick", EventCallback.Factory.Create<EventArgs>(this, ConfirmationButton));
                            alert.AddAttribute(19, "Theme", (ThemeTypeEnum?)ThemeTypeEnum.Info);
                            alert.AddAttribute(20, "Text", DataDictionary.MobileConfirmation);
                            alert.CloseComponent();
                            alert.CloseElement();
                        }));
                        container.CloseComponent();
                        container.CloseElement();
                    }

                    container.OpenComponent<ProfileDetail>(21);
                    container.AddAttribute(22, "DataItem", DataItem);
                    container.AddAttribute(23, "EditNavigateUrl", "/admin/profile/edit");
                    container.CloseComponent();
                }));
                builder.CloseComponent();

                // Uses the same setting as GetProfile. When history is disabled the list is never
                // loaded, and the panel is skipped either way.
                if (WebAppSetting.GeneralSettings.WorkOrderEnabledForProfile)
                {
                    // The null-conditional Count yields null for a null list, and null > 0 is
                    // false, so a null history hides the panel just as an empty one does.
                    if (workOrdersHistory?.Count > 0)
                    {
                        builder.OpenComponent<AvContainer>(24);
                        builder.AddAttribute(25, "ChildContent", (RenderFragment)(container =>
                        {
                            container.OpenComponent<AvPanel>(26);
                            container.AddAttribute(27, "Title", DataDictionary.WorkOrderHistory);
                            container.AddAttribute(28, "ChildContent", (RenderFragment)(panel =>
                            {
                                panel.OpenComponent<WorkOrderHistoryList2>(29);
                                // Passes a new list made by ToList rather than the field itself.
                                panel.AddAttribute(30, "HistoryWorkOrderItems", workOrdersHistory.ToList());
                                panel.CloseComponent();
                            }));
                            container.CloseComponent();
                        }));
                        builder.CloseComponent();
                    }
                }
            }
            else
            {
                builder.OpenComponent<WaitingDefault>(31);
                builder.CloseComponent();
            }

            builder.CloseElement();
        }
        #endregion
    }
}
