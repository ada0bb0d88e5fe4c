/*
 * Shows the admin health-check page. On initialization it loads the category list from the
 * health-check service and derives a translated existence label from whether that list came back.
 * It then renders a page header followed by a waiting indicator, an empty-data notice or the
 * health-check view. The loaded list decides which of these renders, but only the label, not the
 * list, is passed on to the view.
 */
using Microsoft.AspNetCore.Components;

namespace ObraZo.Orca.Client.Pages.Admin.General.HealthCheck;

using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components.Rendering;
using Client.Component.Core.NoData;
using Client.Component.Core.PageHeader;
using Client.Component.Core.Waiting;
using Client.Component.General.Category;
using Client.Component.HealthCheck.HealthCheck;
using Client.Infrastructure.PageBase;
using Client.Layout;
using Client.Services.HealthCheck;
using Helpers.Infrastructure.Attributes;
using ViewModels.General.Category;
using AdminPage = Client.Infrastructure.PageBase.AdminPage;


[Route("/admin/general/HealthCheck")]
[Roles(true, "HealthCheckRole")]
[Layout(typeof(AdminLayout))]
public class Index : AdminPage
{
    [Inject] HealthCheckService HealthCheckService { get; set; }
    private IList<CategoryViewModel> DataItems;
    public string category;

    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();
        // DataItems stays null until this call returns a list, so a render that runs before the
        // await completes shows the waiting indicator.
        DataItems = await HealthCheckService.GetCategories();
        // A null result picks the NotExist label and also keeps the page on the waiting indicator,
        // since the render tree checks the same null.
        if (DataItems != null)
        {
            category = Translation.DataDictionary.IsExist;
        }
        else
        {
            category = Translation.DataDictionary.NotExist;
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "container-lg pos-relative");

        builder.OpenComponent<AdminPageHeaderDefault>(2);
        builder.AddAttribute(3, "PageTitle", Translation.DataDictionary.HealthCheck);
        builder.AddAttribute(4, "PageDescription", Translation.DataDictionary.HealthCheckDesc);
        builder.CloseComponent();

        if (DataItems != null)
        {
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "av-data-list");
            if (DataItems.Count > 0)
            {
                builder.OpenComponent<HealthCheckViewData1>(7);
                builder.AddAttribute(8, "category", category);
                builder.CloseComponent();
            }
            else
            {
                builder.OpenComponent<NoDataDefault>(9);
                builder.CloseComponent();
            }
            builder.CloseElement();
        }
        else
        {
            builder.OpenComponent<WaitingDefault>(10);
            builder.CloseComponent();
        }

        builder.CloseElement();
    }
}
