/*
 * Admin page that shows one university's profile. The route supplies the university's GUID, and
 * once the base page has finished initializing, the page fetches the profile from the university
 * service and stores it for rendering.
 */
using ObraZo.Orca.Client.Services.Custom;
using ObraZo.Orca.Client.Component.Core.Waiting;
using ObraZo.Orca.Client.Infrastructure.PageBase;
using Microsoft.AspNetCore.Components;
using System;
using System.Threading.Tasks;
using ObraZo.Orca.ViewModels.Custom.University;
using ObraZo.Orca.Client.Component.Core.NoData;
using ObraZo.Orca.UI.Components.Pagination;
using ObraZo.Orca.UI.Common.EnumDefintion;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Helpers.Infrastructure.Attributes;

namespace ObraZo.Orca.Client.Pages.Admin.Custom.University
{
    [Route("/admin/university-detail/{UniversityId:guid}")]
    [Roles(false, "Administrator", "UniversityRelationRole")]
    [Layout(typeof(Layout.AdminLayout))]
    public partial class Index : AdminPage
    {
        #region inject
        [Inject] public UniversityService UniversityService { get; set; }
        [Inject] public WebAppSetting WebAppSetting { get; set; }

        #endregion


        /// <summary>
        /// Stays null until GetData completes, so anything that reads it before the fetch returns
        /// sees null.
        /// </summary>
        private UniversityProfileViewModel university;


        [Parameter]
        public Guid UniversityId { get; set; }

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            // Runs after the base initialization, so the profile fetch starts only once the base
            // page's own setup has finished.
            await GetData();
        }
        private async Task GetData()
        {
            university = await UniversityService.GetUniversityWithProfileAsync(UniversityId);
        }
    }
}
