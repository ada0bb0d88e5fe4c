/*
 * Admin page that lists root categories of one chosen part type, one page at a time, and lets the
 * user add, edit and delete them. The part-type dropdown in the list header starts loading: its
 * DataBound callback sets the type and calls GetData, which fills DataItems and
 * categoryTotalPages. Selection, edit and new-item actions go to the CategoryForm2 instance
 * captured during rendering. Delete requests from the form or the table store the target id and
 * open a captured confirmation dialog. Confirming the dialog deletes the item and reloads the
 * list. The markup is built by hand in BuildRenderTree from these fields.
 */
using ObraZo.Orca.Assistant;
using ObraZo.Orca.Client.Component.Core.NoData;
using ObraZo.Orca.Client.Component.Core.PageHeader;
using ObraZo.Orca.Client.Component.Core.Waiting;
using ObraZo.Orca.Client.Component.General.Category;
using ObraZo.Orca.Client.Infrastructure.PageBase;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Layout;
using ObraZo.Orca.Client.Services.General;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.Helpers.Infrastructure.Attributes;
using ObraZo.Orca.Translation;
using ObraZo.Orca.UI.Common.EnumDefintion;
using ObraZo.Orca.UI.Components.Button;
using ObraZo.Orca.UI.Components.Dialog;
using ObraZo.Orca.UI.Components.DropDown;
using ObraZo.Orca.UI.Components.Pagination;
using ObraZo.Orca.UI.Components.Table;
using ObraZo.Orca.UI.Components.Viewer;
using ObraZo.Orca.ViewModels.General.Category;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ObraZo.Orca.Client.Pages.Admin.General.Category
{
    [Route("/admin/category-sm")]
    [Roles(true, new[] { "CategoryRole" })]
    [Layout(typeof(AdminLayout))]
    public class Index_sm : AdminPage
    {
        #region Dependency Injection
        [Inject]
        private CategoryService CategoryService { get; set; }
        [Inject]
        private WebAppSetting WebAppSetting { get; set; }
        #endregion

        [Parameter]
        public Guid Id { get; set; }

        // Null only until OnInitializedAsync assigns an empty list. While null, the whole list
        // area, including the part-type dropdown, is replaced by a waiting indicator.
        private IList<CategoryViewModel> DataItems;
        private CategoryViewModel SelectedDataItem;
        // Its PageNo is read by GetData and shown by the pager. FilterPartTypeChanged replaces the
        // instance and DeleteItemConfirmed can step PageNo back.
        private Pagination pagination = new();
        private int selectedIndex = -1;
        // Kept current only through the form's OnModeChanged callback. Submit reads it to choose
        // between insert and edit.
        private FormEditorModeEnum formMode;
        // Assigned by the component reference capture, so it is null until the first render
        // completes. NewItem and EditItem depend on it.
        private CategoryForm2 FullForm;

        private int categoryTotalPages;
        // While this is None, GetData sends no request and the list keeps its current contents.
        private Helpers.Enum.General.CategoryPartTypeEnum selectedPartType;
        // Becomes true after the dropdown's first DataBound load. From then on, an empty list
        // shows the no-data view instead of the waiting view.
        private bool ListDataBound = false;

        private AvConfirmationDialog DeleteConfirmation;
        // Set by DeleteItem and read by DeleteItemConfirmed, so it holds the id across the
        // confirmation dialog.
        private Guid selectedIdToDelete;

        #region Initializing
        protected override async Task OnInitializedAsync()
        {
            // The base initialization is awaited first. A render during that await sees DataItems
            // still null and shows the waiting indicator.
            await base.OnInitializedAsync();
            pagination.PageSize = WebAppSetting.GeneralSettings.DefaultPageSize;
            DataItems = new List<CategoryViewModel>();
        }
        protected void FormDataItemChanged(CategoryViewModel e)
        {
            // A null item from the form clears the selected index as well as the selected item.
            if (e is null)
            {
                selectedIndex = -1;
            }
            SelectedDataItem = e;
        }
        protected async Task ShowItem(Guid Id)
        {
            // Used for the table's view action. It only replaces the form's DataItem and does not
            // change the form mode.
            SelectedDataItem = await CategoryService.GetByIdAsync(Id);
        }
        protected async Task NewItem()
        {
            await FullForm.ChangeMode(FormEditorModeEnum.Insert);
            // The form is switched to insert mode before the local index is reset. A render that
            // has not yet happened leaves FullForm null here.
            selectedIndex = -1;
        }
        protected async Task EditItem(Guid Id)
        {
            SelectedDataItem = await CategoryService.GetByIdAsync(Id);
            // Requests a re-render so the form's DataItem parameter reflects the fetched item when
            // it is switched to edit mode.
            this.StateHasChanged();
            await FullForm.ChangeMode(FormEditorModeEnum.Edit);
        }
        protected async Task DeleteItem(Guid Id)
        {
            // Both the form and the table route their delete requests here. Nothing is deleted
            // until the dialog confirms.
            selectedIdToDelete = Id;
            await DeleteConfirmation.Show();
        }
        // The pagination is recreated here with the same page size, so the new filter is fetched
        // from the starting page.
        protected async Task FilterPartTypeChanged(Helpers.Enum.General.CategoryPartTypeEnum e)
        {
            selectedPartType = e;
            pagination = new() { PageSize = pagination.PageSize };
            await GetData();
        }
        protected async Task DeleteItemConfirmed()
        {
            var response = await CategoryService.DeleteAsync(selectedIdToDelete);
            // On a failed delete the list and selection are left untouched, but the dialog is
            // still hidden below.
            if (response)
            {
                await GetData();
                // If the delete emptied a page after the first, the list steps back one page and
                // fetches again. For example, deleting the only item on page 3 leaves page 3
                // empty, so PageNo becomes 2 and that page is loaded.
                if (DataItems?.Count == 0 && pagination.PageNo > 1)
                {
                    pagination.PageNo--;
                    await GetData();
                }
                // Cleared so the form no longer shows the deleted record.
                SelectedDataItem = null;
            }
            DeleteConfirmation.Hide();
        }
        protected async Task CategoryDataBound(Helpers.Enum.General.CategoryPartTypeEnum e)
        {
            selectedPartType = e;
            // The flag is set only after the fetch finishes, so the waiting view stays up during
            // the first load instead of a premature no-data view.
            await GetData();
            ListDataBound = true;
        }
        #endregion

        #region Pagination
        protected async Task CategoryListPageChanged(int newPageIndex)
        {
            // The page size and the part-type filter are unchanged, so only the page index moves.
            pagination.PageNo = newPageIndex;
            await GetData();
        }
        #endregion

        #region Form submit
        protected async Task Submit(CategoryViewModel e)
        {
            // Any mode other than Insert is sent to EditAsync.
            if (formMode == FormEditorModeEnum.Insert)
            {
                var entry = await CategoryService.InsertAsync(e);
                // A null result leaves the form in its current mode with the user's input, so it
                // can be corrected and resubmitted.
                if (entry is not null)
                {
                    await FullForm.ChangeMode(FormEditorModeEnum.None);
                    await GetData();
                }
            }
            else
            {
                var entry = await CategoryService.EditAsync(e);
                if (entry is not null)
                {
                    await FullForm.ChangeMode(FormEditorModeEnum.None);
                    await GetData();
                }
            }
        }
        #endregion

        #region Helper methods
        private async Task GetData()
        {
            if (selectedPartType != Helpers.Enum.General.CategoryPartTypeEnum.None)
            {
                // This instance is overwritten by the service result. A null result keeps the
                // previous DataItems and total pages rather than clearing them.
                var response = new PaginatedResponse<IList<CategoryViewModel>>();
                response = await CategoryService.GetRootCategoriesPaginatedAsync(pagination, selectedPartType);
                if (response is not null)
                {
                    DataItems = response.Data;
                    categoryTotalPages = response.TotalPages;
                }
            }
        }
        #endregion

        #region Rendering
        // Sequence numbers are fixed literals tied to their position in the source, which Blazor
        // uses for diffing. The two waiting indicators therefore use different numbers (66 and
        // 68).
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "container-lg pos-relative");

            builder.OpenComponent<AdminPageHeaderDefault>(2);
            builder.AddAttribute(3, "PageTitle", DataDictionary.Category);
            builder.AddAttribute(4, "PageDescription", DataDictionary.CategoryDesc);
            builder.CloseComponent();

            // The form is rendered above the list in every state, so it exists before any data
            // loads.
            builder.OpenComponent<CategoryForm2>(6);
            builder.AddAttribute(7, "DataItem", SelectedDataItem);
            builder.AddAttribute(8, "DataItemChanged", EventCallback.Factory.Create<CategoryViewModel>(this, e => FormDataItemChanged(e)));
            builder.AddAttribute(9, "OnItemDeleting", EventCallback.Factory.Create<Guid>(this, DeleteItem));
            builder.AddAttribute(10, "OnModeChanged", EventCallback.Factory.Create<FormEditorModeEnum>(this, e => formMode = e));
            builder.AddAttribute(11, "OnValidSubmit", EventCallback.Factory.Create<CategoryViewModel>(this, e => Submit(e)));
            builder.AddAttribute(12, "PartType", selectedPartType);
            // Form-side changes of the part type only update the field. No reload happens until
            // the dropdown or another action calls GetData.
            builder.AddAttribute(13, "PartTypeChanged", EventCallback.Factory.Create<Helpers.Enum.General.CategoryPartTypeEnum>(this, value => selectedPartType = value));
            // Re-captured on each render. This gives the page the live form instance for its
            // ChangeMode calls.
            builder.AddComponentReferenceCapture(14, form => FullForm = (CategoryForm2)form);
            builder.CloseComponent();

            if (DataItems != null)
            {
                builder.OpenElement(15, "div");
                builder.AddAttribute(16, "class", "av-data-list mt-3");

                builder.OpenComponent<AvTableHeader>(17);
                builder.AddAttribute(18, "TitleColCssClass", "col-12 col-lg-7");
                builder.AddAttribute(19, "ActionColCssClass", "col-12 col-lg-5");
                builder.AddAttribute(20, "ChildContent", (RenderFragment)(header =>
                {
                    header.OpenElement(21, "div");
                    header.AddAttribute(22, "class", "row mx-0");

                    header.OpenElement(23, "div");
                    header.AddAttribute(24, "class", "col-12 col-sm-6 col-md-9 px-1");
                    header.OpenComponent<AvEnumDropdown<Helpers.Enum.General.CategoryPartTypeEnum, int>>(25);
                    header.AddAttribute(26, "RemoveValue", (int?)0);
                    // The dropdown reports its initial value through DataBound, which performs the
                    // first load. Later user changes go through SelectedValueChanged, which resets
                    // paging.
                    header.AddAttribute(27, "DataBound", EventCallback.Factory.Create<Helpers.Enum.General.CategoryPartTypeEnum>(this, e => CategoryDataBound(e)));
                    header.AddAttribute(28, "SelectedValue", selectedPartType);
                    header.AddAttribute(29, "SelectedValueChanged", EventCallback.Factory.Create<Helpers.Enum.General.CategoryPartTypeEnum>(this, e => FilterPartTypeChanged(e)));
                    header.CloseComponent();
                    header.CloseElement();

                    header.OpenElement(31, "div");
                    header.AddAttribute(32, "class", "col-12 col-sm-6 col-md-3 px-1");
                    header.OpenComponent<AvNewButton>(33);
                    header.AddAttribute(34, "OnClick", EventCallback.Factory.Create<EventArgs>(this, NewItem));
                    header.CloseComponent();
                    header.CloseElement();

                    header.CloseElement();
                }));
                builder.CloseComponent();

                // When the list is empty, the waiting view is shown before the first bound load
                // and the no-data view after it.
                if (DataItems.Count > 0)
                {
                    builder.OpenComponent<AvTable<CategoryViewModel>>(35);
                    // ToList hands the table a new list rather than the field itself.
                    builder.AddAttribute(36, "DataItems", DataItems.ToList());
                    builder.AddAttribute(37, "OnItemView", EventCallback.Factory.Create<Guid>(this, ShowItem));
                    builder.AddAttribute(38, "OnItemEdit", EventCallback.Factory.Create<Guid>(this, EditItem));
                    builder.AddAttribute(39, "OnItemDeleting", EventCallback.Factory.Create<Guid>(this, DeleteItem));
                    builder.AddAttribute(40, "HeaderTemplate", (RenderFragment)(head =>
                    {
                        head.OpenComponent<AvTableHead>(41);
                        head.AddAttribute(42, "Text", DataDictionary.Title);
                        head.CloseComponent();
                        head.OpenComponent<AvTableHead>(44);
                        head.AddAttribute(45, "Text", DataDictionary.Description);
                        head.CloseComponent();
                        head.OpenComponent<AvTableHead>(47);
                        head.AddAttribute(48, "Text", DataDictionary.IsActive);
                        head.CloseComponent();
                    }));
                    builder.AddAttribute(49, "ItemTemplate", (RenderFragment<CategoryViewModel>)(category => row =>
                    {
                        row.OpenComponent<AvTableCol>(50);
                        row.AddAttribute(51, "Text", category.Title);
                        row.CloseComponent();
                        row.OpenComponent<AvTableCol>(53);
                        // The description has its HTML stripped and is then shortened by GetWords
                        // before it is shown as plain text.
                        row.AddAttribute(54, "Text", StringExtension.GetWords(StringExtension.StripHTML(category.Description), 15, true, 128));
                        row.CloseComponent();
                        row.OpenComponent<AvTableCol>(56);
                        row.AddAttribute(57, "CssClass", "center");
                        row.AddAttribute(58, "ChildContent", (RenderFragment)(cell =>
                        {
                            cell.OpenComponent<AvBooleanView>(59);
                            cell.AddAttribute(60, "Value", category.IsActive);
                            cell.CloseComponent();
                        }));
                        row.CloseComponent();
                    }));
                    builder.CloseComponent();

                    builder.OpenComponent<AvPagination>(62);
                    // The pager displays pagination.PageNo and the total from the last successful
                    // fetch. A page change reloads through CategoryListPageChanged.
                    builder.AddAttribute(63, "CurrentPage", pagination.PageNo);
                    builder.AddAttribute(64, "TotalPages", categoryTotalPages);
                    builder.AddAttribute(65, "SelectedPageChanged", EventCallback.Factory.Create<int>(this, CategoryListPageChanged));
                    builder.CloseComponent();
                }
                else if (!ListDataBound)
                {
                    builder.OpenComponent<WaitingDefault>(66);
                    builder.CloseComponent();
                }
                else
                {
                    builder.OpenComponent<NoDataDefault>(67);
                    builder.CloseComponent();
                }

                builder.CloseElement();
            }
            else
            {
                builder.OpenComponent<WaitingDefault>(68);
                builder.CloseComponent();
            }

            builder.CloseElement();

            // Rendered outside the container div in every state, so DeleteItem can always reach
            // the captured dialog after the first render.
            builder.OpenComponent<AvConfirmationDialog>(70);
            builder.AddAttribute(71, "OnConfirm", EventCallback.Factory.Create(this, DeleteItemConfirmed));
            // Cancelling only hides the dialog. The stored id stays as it is until the next
            // DeleteItem call replaces it.
            builder.AddAttribute(72, "OnCancel", EventCallback.Factory.Create(this, () => DeleteConfirmation.Hide()));
            builder.AddAttribute(73, "Title", SystemMessages.Message2001Title);
            builder.AddAttribute(74, "ChildContent", (RenderFragment)(content =>
            {
                content.AddContent(75, SystemMessages.Message2001);
            }));
            builder.AddComponentReferenceCapture(76, dialog => DeleteConfirmation = (AvConfirmationDialog)dialog);
            builder.CloseComponent();
        }
        #endregion
    }
}
