/*
 * Shows the signed-in member's profile page, with a header, an optional mobile-confirmation
 * warning and a profile detail component. OnInitializedAsync lets the base page initialise and
 * then loads the profile. Until DataItem is set, the render tree shows a waiting placeholder
 * instead of the content. A profile with neither a first nor a last name sends the user to the
 * edit page. The warning's button sends a confirmation SMS for the stored mobile number and then
 * opens the mobile confirmation page.
 */
using ObraZo.Orca.Client.Component.Auth.Profile;
using ObraZo.Orca.Client.Component.Core.PageHeader;
using ObraZo.Orca.Client.Infrastructure.PageBase;
using ObraZo.Orca.Client.Layout;
using ObraZo.Orca.Client.Services.Auth;
using ObraZo.Orca.Client.Services.WorkFlow.WorkOrder;
using ObraZo.Orca.Translation;
using ObraZo.Orca.UI.Common.Skin;
using ObraZo.Orca.ViewModels.Auth.General;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
namespace ObraZo.Orca.Client.Pages.Member.Auth.Profile;

[Route("/member/profile")]
[Layout(typeof(MemberLayout))]
public class Index : MemberPage
{
    #region Injects
    [Inject] private ProfileService ProfileService { get; set; }
    [Inject] private AccountService AccountService { get; set; }
    [Inject] private WorkOrderService WorkOrderService { get; set; }
    #endregion

    #region Properties
    /// <summary>
    /// Stays null until GetProfile finishes. BuildRenderTree uses that null to pick the waiting
    /// placeholder, because Blazor renders the page once while OnInitializedAsync is still
    /// awaiting.
    /// </summary>
    private ProfileViewModel DataItem;

    #endregion

    #region Functions
    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();
        await GetProfile();
    }

    private async Task GetProfile()
    {
        DataItem = await ProfileService.GetAsync();
        // The profile counts as unfilled only when both name parts are null; one missing name
        // keeps the user here. NavigateTo is called without forcing a reload or replacing the
        // history entry.
        if (DataItem.FirstName == null && DataItem.LastName == null)
        {
            NavigationManager.NavigateTo("/member/profile/edit", false, false);
        }
    }

    #endregion

    #region Methods

    private async Task ConfirmationButton()
    {
        // The send is awaited before navigating, so the confirmation page opens only after the
        // code request has completed. That page then reads the remaining time for the same number.
        await AccountService.SendMobileConfirmationCodeAsync(DataItem.MobileNo);
        NavigationManager.NavigateTo("/member/account/mobile-confirm/", false, false);
    }


    #endregion

    #region Render

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        // The sequence numbers are fixed literals for each source position, and Blazor's diffing
        // uses them to match frames between renders. Numbers inside the conditional branches must
        // stay distinct from those outside.
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "container pos-relative");
        __builder.OpenComponent<MemberPageHeaderDefault>(2);
        __builder.AddAttribute(3, "PageTitle", DataDictionary.Profile);
        __builder.AddAttribute(4, "PageDescription", DataDictionary.ProfileDesc);
        __builder.CloseComponent();


        if (DataItem != null)
        {
            __builder.OpenElement(5, "div");
            __builder.AddAttribute(6, "class", "mb-4");
            __builder.OpenComponent<UI.Components.Container.AvContainer>(7);
            __builder.AddAttribute(8, "ChildContent",
              (RenderFragment)((__builder2) =>
              {
                  // The warning needs both an unconfirmed number and a non-empty MobileNo. A
                  // profile with a null or empty number gets only the detail view.
                  if (!DataItem.MobileConfirmed && (DataItem.MobileNo != null && DataItem.MobileNo != string.Empty))
                  {
                      __builder2.OpenElement(9, "div");
                      __builder2.AddAttribute(10, "class", "mb-3");
                      __builder2.OpenComponent<UI.Components.Alert.AvAlert>(11);
                      __builder2.AddAttribute(12, "Theme", ThemeTypeEnum.Warning);
                      __builder2.AddAttribute(13, "Title", SystemMessages.Message3034Title);
                      __builder2.AddAttribute(14, "ChildContent",
                        (RenderFragment)((__builder3) =>
                        {
                            __builder3.AddContent(15, SystemMessages.Message3034);
                            __builder3.AddMarkupContent(16, "<br>\r\n                                ");
                            __builder3.OpenElement(17, "div");
                            __builder3.AddAttribute(18, "class", "left");
                            __builder3.OpenComponent<UI.Components.Button.AvButton>(19);
                            __builder3.AddAttribute(20, "OnClick", EventCallback.Factory.Create<EventArgs>(this, ConfirmationButton));
                            __builder3.AddAttribute(21, "Theme", ThemeTypeEnum.Primary);
                            __builder3.AddAttribute(22, "Text", DataDictionary.MobileConfirmation);
                            __builder3.CloseComponent();
                            __builder3.CloseElement();
                        }));
                      __builder2.CloseComponent();
                      __builder2.CloseElement();
                  }

                  // The detail component renders whether or not the alert appears. It gets the
                  // same edit URL that GetProfile redirects to for nameless profiles.
                  __builder2.OpenComponent<ProfileDetail>(23);
                  __builder2.AddAttribute(24, "DataItem", DataItem);
                  __builder2.AddAttribute(25, "EditNavigateUrl", "/member/profile/edit");
                  __builder2.CloseComponent();
              }));
            __builder.CloseComponent();
            __builder.CloseElement();
        }
        else
        {
            __builder.OpenComponent<Component.Core.Waiting.WaitingDefault>(26);
            __builder.CloseComponent();
        }

        __builder.CloseElement();
    }

    #endregion
}
