/*
 * Shows the privacy page to guests. On initialization it asks ContentService for one page of
 * content of the Privacy part type and keeps the returned items. Each render emits SEO metadata
 * and a page header, then a waiting indicator, the content list or a no-data message, depending on
 * those items.
 */
using ObraZo.Orca.Client.Component.Core.NoData;
using ObraZo.Orca.Client.Component.Core.PageHeader;
using ObraZo.Orca.Client.Component.Core.Waiting;
using ObraZo.Orca.Client.Component.General.Content;
using ObraZo.Orca.Client.Infrastructure.PageBase;
using ObraZo.Orca.Client.Services.General;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.Helpers.Enum.General;
using ObraZo.Orca.Translation;
using ObraZo.Orca.UI.Common.EnumDefintion;
using ObraZo.Orca.UI.Components.SEO;
using ObraZo.Orca.ViewModels.General.Content;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ObraZo.Orca.Client.Pages.Sections.General.Privacy
{
    [Route("/Privacy")]
    public class Privacy : GuestPage
    {
        #region .Ctor
        public Privacy()
        {
        }
        #endregion

        #region Properties

        [Inject]
        private ContentService ContentService { get; set; }

        /// <summary>
        /// The only difference in logic from the terms page.
        /// </summary>
        ContentPartTypeEnum PartType = ContentPartTypeEnum.Privacy;
        /// <summary>
        /// Passed unchanged to every content request; nothing on this page alters it after
        /// construction.
        /// </summary>
        Pagination pagination = new Pagination();
        /// <summary>
        /// Stays null until a response arrives: null means still loading, and an empty list means
        /// loaded with nothing to show.
        /// </summary>
        private IList<ContentViewModel> DataItems { get; set; }

        #endregion

        #region Override

        /// <summary>
        /// Blazor renders once while this task is pending, so the waiting component appears before
        /// the content call finishes; it renders again when the task completes.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            // The base initialization is awaited first, so the content request starts only after
            // it has finished.
            await GetContents();
        }

        #endregion

        #region Method

        private async Task GetContents()
        {
            PaginatedResponse<IList<ContentViewModel>> paginatedResult = new PaginatedResponse<IList<ContentViewModel>>();
            paginatedResult = await ContentService.GetPaginatedAsync(pagination, PartType);
            // A null response leaves DataItems null, so the page goes on showing the waiting
            // component.
            if (paginatedResult is not null)
            {
                DataItems = paginatedResult.Data;
            }
        }

        #endregion

        #region Render

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<AvSEOContent>(0);
            // The browser title joins the brand name and the section name with " | ", for example
            // "Brand | Privacy".
            builder.AddAttribute(1, "PageTitle", DataDictionary.SeoBrandName + " | " + DataDictionary.Privacy);
            builder.AddAttribute(2, "Description", DataDictionary.Privacy);
            builder.AddAttribute(3, "Type", ContentTypeEnum.Website);
            builder.AddAttribute(4, "SiteName", DataDictionary.SeoSiteName);
            builder.AddAttribute(5, "Url", NavigationManager.Uri);
            builder.AddAttribute(6, "ImageUrl", WebAppSetting.GeneralSettings.DefaultImageUrl);
            builder.AddAttribute(7, "TwitterUserName", WebAppSetting.GeneralSettings.TwitterUserName);
            builder.CloseComponent();
            builder.AddMarkupContent(8, "\r\n");
            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "container-lg pos-relative");
            builder.OpenComponent<GuestPageHeaderDefault>(11);
            builder.AddAttribute(12, "PageTitle", DataDictionary.Privacy);
            builder.CloseComponent();
            // Null versus empty picks the branch: null shows WaitingDefault, a count of zero shows
            // NoDataDefault, and one or more items go to ContentDetail2.
            if (DataItems != null)
            {
                if (DataItems.Count > 0)
                {
                    // Each alternative keeps its own fixed sequence numbers (13 to 16), so the
                    // renderer's diff can tell the branches apart between renders.
                    builder.OpenComponent<ContentDetail2>(13);
                    // ToList hands the child a new List built from the items rather than the
                    // page's own IList instance.
                    builder.AddAttribute(14, "DataItems", DataItems.ToList());
                    builder.CloseComponent();
                }
                else
                {
                    builder.OpenComponent<NoDataDefault>(15);
                    builder.CloseComponent();
                }
            }
            else
            {
                builder.OpenComponent<WaitingDefault>(16);
                builder.CloseComponent();
            }
            builder.CloseElement();
        }

        #endregion
    }
}
