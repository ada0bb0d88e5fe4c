/*
 * Submits a university request through UniversityRequestService. When a saved record comes back,
 * it marks the page as successful and keeps the record's follow-up code for display.
 */
using ObraZo.Orca.Client.Component.Custom.UniversityRequest;
using ObraZo.Orca.Client.Infrastructure.PageBase;
using ObraZo.Orca.Client.Services.Custom;
using ObraZo.Orca.UI.Components.SEO;
using ObraZo.Orca.ViewModels.Custom.UniversityRequest;
using Microsoft.AspNetCore.Components;
using System;
using System.Threading.Tasks;

namespace ObraZo.Orca.Client.Pages.Sections.Custom.UniversityRequest;

public partial class Index : GuestPage
{
    [Inject]
    public UniversityRequestService UniversityRequestService { get; set; }

    private bool isSuccess { get; set; }

    private int followUpCode { get; set; }
    private UniversityRequestForm2 universityRequestForm2;

    protected async Task HandleSubmitUniversity(UniversityRequestViewModel e)
    {
        UniversityRequestViewModel res = await UniversityRequestService.InsertAsync(e);
        // A null result leaves isSuccess and followUpCode unchanged.
        if (res != null)
        {
            isSuccess = true;
            followUpCode = res.FollowUpCode;
        }
        // This runs after both outcomes, so the form's progress indicator is cleared even when the
        // insert returns null.
        universityRequestForm2.StopProgress();
    }
}
