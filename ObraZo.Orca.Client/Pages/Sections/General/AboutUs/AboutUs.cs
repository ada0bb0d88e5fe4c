/*
 * Loads the About Us content items page by page from ContentService. OnInitializedAsync sets up
 * the first page of ten items and fetches it. ContentListPageChanged moves the shared pagination
 * object to another page and fetches again. Both paths go through GetContents, which overwrites
 * DataItems.
 */
using ObraZo.Orca.Helpers.Enum.General;
using ObraZo.Orca.Client.Component.General.Content;
using ObraZo.Orca.Client.Infrastructure.PageBase;
using ObraZo.Orca.Client.Services.General;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.ViewModels.General.Content;
using ObraZo.Orca.Translation;
using ObraZo.Orca.UI.Components.SEO;
using Microsoft.AspNetCore.Components;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ObraZo.Orca.Client.Pages.Sections.General.AboutUs;

public partial class AboutUs : GuestPage
{
    [Inject]
    private ContentService ContentService { get; set; }
    private IList<ContentViewModel> DataItems { get; set; }
    private ContentPartTypeEnum PartType = ContentPartTypeEnum.AboutUs;
    private Pagination pagination = new Pagination();

    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();

        pagination.PageNo = 1;
        pagination.PageSize = 10;

        await GetContents();
    }

    protected async Task ContentListPageChanged(int newPageIndex)
    {
        pagination.PageNo = newPageIndex;
        await GetContents();
    }

    private async Task GetContents()
    {
        var res = new PaginatedResponse<IList<ContentViewModel>>();
        res = await ContentService.GetPaginatedAsync(pagination, PartType);
        // If the service returns null, DataItems keeps the previous page's items rather than being
        // cleared.
        if (res != null)
        {
            DataItems = res.Data;
        }

    }

}
