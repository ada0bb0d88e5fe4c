/*
 * An admin search page for the file archive: the user types an expression, picks a root category
 * and presses a filter button to fetch matching files. OnInitializedAsync loads the root
 * categories for the file-manager part. When the dropdown raises DataBound, the first category is
 * selected and a first search runs. Every search goes through GetData, which queries
 * FileManagerService with the shared pagination, categoryId and expression and keeps the returned
 * list for rendering.
 */
using ObraZo.Orca.Client.Component.General.FileManager;
using ObraZo.Orca.Client.Component.Core.PageHeader;
using ObraZo.Orca.Client.Component.Core.Waiting;
using ObraZo.Orca.Client.Infrastructure.PageBase;
using ObraZo.Orca.Client.Services.General;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.Helpers.Infrastructure.Attributes;
using ObraZo.Orca.UI.Common.Skin;
using ObraZo.Orca.UI.Components.Alert;
using ObraZo.Orca.UI.Components.Button;
using ObraZo.Orca.UI.Components.DropDown;
using ObraZo.Orca.UI.Components.Input;
using ObraZo.Orca.ViewModels.General.Category;
using ObraZo.Orca.ViewModels.General.FileManager;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using ObraZo.Orca.Helpers.Enum.General;
using System.Threading.Tasks;
using ObraZo.Orca.Translation;

namespace ObraZo.Orca.Client.Pages.Admin.General.FileManager
{
    [Route("/admin/file-manager/archive")]
    [Roles(true, "TalvoVia", "FileManagerArchiveRole", "FileManagerRole")]
    [Layout(typeof(Layout.AdminLayout))]
    public class IndexSearch : AdminPage
    {
        [Inject]
        public FileManagerService FileManagerService { get; set; }
        [Inject]
        public CategoryService CategoryService { get; set; }

        /// <summary>
        /// Starts as an empty list and is replaced only when a fetch returns non-null Data. Because
        /// it starts empty, the page shows the not-found alert until a search returns items.
        /// </summary>
        private List<FileManagerViewModel> fileManagerViewModel = new List<FileManagerViewModel>();
        private Pagination pagination = new Pagination();
        private IList<CategoryViewModel>? categoryList;
        /// <summary>
        /// Set by DataBound or by the dropdown's SelectedValueChanged; if the category list is null
        /// or empty, searches run with the field's default value.
        /// </summary>
        private Guid categoryId;
        /// <summary>
        /// Updated on every ValueChanged from the input and passed to the service exactly as typed.
        /// </summary>
        private string? expression = "";
        /// <summary>
        /// Only the categories are loaded here; the first search waits for the dropdown's
        /// DataBound.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            categoryList = await this.CategoryService.GetRootCategoriesAsync(CategoryPartTypeEnum.FileManager);
        }
        /// <summary>
        /// The Count check guarantees FirstOrDefault returns an element. GetData runs even when no
        /// category was found.
        /// </summary>
        protected async Task DataBound()
        {
            if (this.categoryList != null && this.categoryList.Count > 0)
            {
                this.categoryId = this.categoryList.FirstOrDefault().Id;
            }
            await GetData();
        }
        /// <summary>
        /// Searches with whatever expression and category the inputs last set; pagination is not
        /// changed.
        /// </summary>
        protected async Task FilterData()
        {
            await GetData();
        }
        /// <summary>
        /// No StateHasChanged here: the re-render comes from the EventCallback that invoked
        /// DataBound or FilterData, which renders this receiver after the handler finishes.
        /// </summary>
        private async Task GetData()
        {
            PaginatedResponse<IList<FileManagerViewModel>?> paginatedfileManagerViewModelModel = new PaginatedResponse<IList<FileManagerViewModel>?>();
            paginatedfileManagerViewModelModel = await this.FileManagerService.GetPaginatedWithCategoryAndFilterAsync(this.pagination, this.categoryId, this.expression);
            if (paginatedfileManagerViewModelModel.Data != null)
            {
                // The cast requires the service to return a List<FileManagerViewModel> at runtime;
                // any other IList would throw InvalidCastException here.
                this.fileManagerViewModel = (List<FileManagerViewModel>)paginatedfileManagerViewModelModel.Data;
            }
        }
        /// <summary>
        /// Layout is the page header, a row of three columns (expression, category, filter button),
        /// then the result area.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "container-lg pos-relative");

            builder.OpenComponent<AdminPageHeaderDefault>(2);
            builder.AddAttribute(3, "PageTitle", DataDictionary.FileManagerArchive);
            builder.CloseComponent();
            builder.AddMarkupContent(4, "\r\n\t");

            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "row");

            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "col-5 col-sm-3 col-md-4 col-lg-3");
            builder.OpenElement(9, "label");
            builder.AddContent(10, DataDictionary.SearchExpression);
            builder.CloseElement();
            builder.AddMarkupContent(11, "\r\n\t\t\t");
            builder.OpenComponent<AvInputText>(12);
            builder.AddAttribute(13, "Value", expression);
            builder.AddAttribute(14, "ValueChanged", EventCallback.Factory.Create<string>(this, value => expression = value));
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(15, "\r\n\t\t");

            builder.OpenElement(16, "div");
            builder.AddAttribute(17, "class", "col-5 col-sm-3 col-md-4 col-lg-3");
            builder.OpenElement(18, "label");
            builder.AddContent(19, DataDictionary.Category);
            builder.CloseElement();
            builder.AddMarkupContent(20, "\r\n\t\t\t");
            // Besides carrying the category list, the dropdown's DataBound callback triggers the
            // initial search.
            builder.OpenComponent<AvDropdown<CategoryViewModel, Guid>>(21);
            builder.AddAttribute(22, "DataBound", EventCallback.Factory.Create(this, DataBound));
            builder.AddAttribute(23, "DataItems", categoryList);
            builder.AddAttribute(24, "SelectedValue", categoryId);
            builder.AddAttribute(25, "SelectedValueChanged", EventCallback.Factory.Create<Guid>(this, value => categoryId = value));
            // Each option's value is the category Id and its text the Title; the template is
            // attached with sequence 26 below.
            RenderFragment<CategoryViewModel> categoryTemplate = category => optionBuilder =>
            {
                optionBuilder.OpenElement(27, "option");
                optionBuilder.AddAttribute(28, "value", category.Id);
                optionBuilder.AddContent(29, category.Title);
                optionBuilder.CloseElement();
            };
            builder.AddAttribute(26, "ItemTemplate", categoryTemplate);
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(30, "\r\n\t\t");

            builder.OpenElement(31, "div");
            builder.AddAttribute(32, "class", "col-2 col-sm-4 col-md-3 col-lg-2");
            builder.AddMarkupContent(33, "<label>&nbsp;</label>\r\n\t\t\t");
            builder.OpenComponent<AvFilterButton>(34);
            builder.AddAttribute(35, "OnClick", EventCallback.Factory.Create<EventArgs>(this, FilterData));
            builder.CloseComponent();
            builder.CloseElement();

            builder.CloseElement();

            // A non-empty list shows a count alert and the file list; an empty one shows a
            // warning-themed not-found alert.
            if (fileManagerViewModel != null)
            {
                if (fileManagerViewModel.Count > 0)
                {
                    builder.OpenComponent<AvAlert>(36);
                    builder.AddAttribute(37, "ChildContent", (RenderFragment)(alertBuilder =>
                    {
                        alertBuilder.AddContent(38, DataDictionary.SearchResult);
                        alertBuilder.AddContent(39, " ");
                        alertBuilder.OpenElement(40, "span");
                        alertBuilder.AddContent(41, ":");
                        // The count is the number of items in the fetched list, which is the
                        // current page of results.
                        alertBuilder.AddContent(42, fileManagerViewModel.Count);
                        alertBuilder.CloseElement();
                    }));
                    builder.CloseComponent();
                    builder.AddMarkupContent(43, "\r\n\t\t\t");
                    builder.OpenComponent<FileManagerViewList>(44);
                    builder.AddAttribute(45, "DataItems", fileManagerViewModel);
                    builder.CloseComponent();
                }
                else
                {
                    builder.OpenComponent<AvAlert>(46);
                    builder.AddAttribute(47, "Theme", (ThemeTypeEnum?)ThemeTypeEnum.Warning);
                    builder.AddAttribute(48, "ChildContent", (RenderFragment)(alertBuilder =>
                    {
                        alertBuilder.AddContent(49, DataDictionary.SearchNotFound);
                    }));
                    builder.CloseComponent();
                }
            }
            else
            {
                builder.OpenComponent<WaitingDefault>(50);
                builder.CloseComponent();
            }

            builder.CloseElement();
        }
    }
}
