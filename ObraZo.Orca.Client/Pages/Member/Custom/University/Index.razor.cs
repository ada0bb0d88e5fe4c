/*
 * Shows the signed-in member's university page. After the base page initializes, it fetches one
 * university record from the service and renders a header followed by either the university detail
 * or a waiting indicator. The render output depends only on the single university field, so any
 * render that happens before the fetch finishes shows the waiting component.
 */
using ObraZo.Orca.Client.Component.Core.PageHeader;
using ObraZo.Orca.Client.Component.Core.Waiting;
using ObraZo.Orca.Client.Component.Custom.University;
using ObraZo.Orca.Client.Infrastructure.PageBase;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Layout;
using ObraZo.Orca.Client.Services.Custom;
using ObraZo.Orca.Helpers.Infrastructure.Attributes;
using ObraZo.Orca.Translation;
using ObraZo.Orca.ViewModels.Custom.University;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ObraZo.Orca.Client.Pages.Member.Custom.University;

[Route("/member/university")]
[Roles(false, "MemberRole")]
[Layout(typeof(MemberLayout))]
public class Index : MemberPage
{
    /// <summary>
    /// Stays null until GetData stores the service result. BuildRenderTree uses that null check to
    /// choose between the detail view and the waiting view.
    /// </summary>
    private UniversityViewModel university;

    [Inject]
    public UniversityService UniversityService { get; set; }

    [Inject]
    public WebAppSetting WebAppSetting { get; set; }

    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();

        await GetData();
    }

    private async Task GetData()
    {
        university = await UniversityService.GetUniversityAsync();
        // Requests a re-render so the detail replaces the waiting indicator once the record
        // arrives.
        StateHasChanged();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "container-lg page-container pos-relative");

        builder.OpenComponent<MemberPageHeaderDefault>(2);
        builder.AddAttribute(3, "PageTitle", DataDictionary.University);
        builder.CloseComponent();

        if (university != null)
        {
            builder.OpenComponent<UniversityDetail1>(4);
            builder.AddAttribute(5, "DataItem", university);
            builder.CloseComponent();
        }
        else
        {
            builder.OpenComponent<WaitingDefault>(6);
            builder.CloseComponent();
        }

        builder.CloseElement();
    }
}
