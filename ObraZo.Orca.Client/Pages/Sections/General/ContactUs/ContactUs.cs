/*
 * Shows a paged list of guest messages and lets a visitor submit a new one. Startup, page changes
 * and ShowData all go through GetGuestMessages. That method reads the shared pagination state and
 * refreshes DataItems and the total page count. Submit sends the message through
 * GuestMessageService, then stops the editor's send-button progress, and resets its captcha when
 * the insert fails.
 */
using ObraZo.Orca.Client.Component.General.GuestMessage;
using ObraZo.Orca.Client.Infrastructure.PageBase;
using ObraZo.Orca.Client.Services.General;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.ViewModels.General.GuestMessage;
using ObraZo.Orca.UI.Components.SEO;
using Microsoft.AspNetCore.Components;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;

namespace ObraZo.Orca.Client.Pages.Sections.General.ContactUs;

public partial class ContactUs : GuestPage
{
    private GuestMessageViewModel guestMessageViewModel { get; set; } = new GuestMessageViewModel();

    [Inject]
    public GuestMessageService GuestMessageService { get; set; }
    private List<GuestMessageViewModel> DataItems { get; set; }
    private Pagination pagination = new Pagination();
    /// <summary>
    /// Stays 0 until a fetch returns a non-null response carrying TotalPages.
    /// </summary>
    private int guestMessageTotalPages = 0;
    private GuestMessageSectionFormEditor1 guestMessageRegister;

    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();

        pagination.PageNo = 1; 
        pagination.PageSize = 10;

        await GetGuestMessages();
    }

    protected async Task GetGuestMessagesListPageChanged(int newPageIndex)
    {
        pagination.PageNo = newPageIndex;
        await GetGuestMessages();
    }

    protected async Task ShowData()
    {
        await GetGuestMessages();
    }

    private async Task Submit(GuestMessageViewModel e)
    {
        guestMessageViewModel = e;

        var inserted = await GuestMessageService.InsertAsync(guestMessageViewModel);
        guestMessageRegister.StopSendButtonProgress();
        // Only a failed insert gets a fresh captcha; a successful one leaves the captcha as it is.
        if (!inserted)
            await guestMessageRegister.ResetCaptcha();
    }

    private async Task GetGuestMessages()
    {
        PaginatedResponse<IList<GuestMessageViewModel>> res = new PaginatedResponse<IList<GuestMessageViewModel>>();
        res = await GuestMessageService.GetShowableAsync(pagination);
        // A null response leaves both the list and the page count as they were.
        if (res != null)
        {
            DataItems = res.Data.ToList();
            guestMessageTotalPages = res.TotalPages;
        }

    }

}
