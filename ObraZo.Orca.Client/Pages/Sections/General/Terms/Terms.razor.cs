/*
 * Shows the terms page to guests. It follows the same flow as the privacy page: initialization
 * fetches one page of Terms content through ContentService into DataItems. The render tree then
 * shows SEO metadata and a header, followed by a waiting indicator, the content list or a no-data
 * message.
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

namespace ObraZo.Orca.Client.Pages.Sections.General.Terms
{
    [Route("/terms")]
    public class Terms : GuestPage
    {
        #region .Ctor
        public Terms()
        {
        }
        #endregion

        #region Properties

        [Inject]
        private ContentService ContentService { get; set; }

        /// <summary>
        /// Selects which content part the service returns; this value is what sets the page apart
        /// from its privacy counterpart.
        /// </summary>
        ContentPartTypeEnum PartType = ContentPartTypeEnum.Terms;
        /// <summary>
        /// Sent as-is with the request; the page never moves to another page index.
        /// </summary>
        Pagination pagination = new Pagination();
        /// <summary>
        /// Null means the request has not completed or returned nothing, and an empty list means
        /// there is no terms content.
        /// </summary>
        private IList<ContentViewModel> DataItems { get; set; }

        #endregion

        #region Override

        /// <summary>
        /// The first render happens while this await is pending, which is when the waiting
        /// component is visible.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            await GetContents();
        }

        #endregion

        #region Method

        private async Task GetContents()
        {
            PaginatedResponse<IList<ContentViewModel>> paginatedResult = new PaginatedResponse<IList<ContentViewModel>>();
            // The new response created on the line above is replaced at once by the service
            // result.
            paginatedResult = await ContentService.GetPaginatedAsync(pagination, PartType);
            if (paginatedResult is not null)
            {
                // Only a non-null response updates DataItems; otherwise the loading state stays on
                // screen.
                DataItems = paginatedResult.Data;
            }
        }

        #endregion

        #region Render

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<AvSEOContent>(0);
            // Title example: the brand name, then " | ", then the translated Terms label.
            builder.AddAttribute(1, "PageTitle", DataDictionary.SeoBrandName + " | " + DataDictionary.Terms);
            builder.AddAttribute(2, "Description", DataDictionary.Terms);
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
            builder.AddAttribute(12, "PageTitle", DataDictionary.Terms);
            builder.CloseComponent();
            // Three outcomes: null shows WaitingDefault, zero items shows NoDataDefault, and any
            // items render through ContentDetail2.
            if (DataItems != null)
            {
                if (DataItems.Count > 0)
                {
                    builder.OpenComponent<ContentDetail2>(13);
                    // ToList gives the child component its own List copy of the loaded items.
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
