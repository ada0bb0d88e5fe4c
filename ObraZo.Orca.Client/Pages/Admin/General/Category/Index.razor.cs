/*
 * Admin page that lists categories of a chosen part type, showing either the root categories or
 * the children of a selected parent, with paging. It also hosts a single form for inserting and
 * editing, plus a delete confirmation dialog. The render tree is built by hand. The part-type
 * dropdown's DataBound callback supplies the first part type and starts the first load; after
 * that, the filter, paging, confirmed-delete and successful-submit handlers reload the list
 * through GetData. State is shared through fields: selectedPartType, selectedParentId and
 * pagination choose the query, DataItems and categoryTotalPages hold the result, and
 * SelectedDataItem and formMode are exchanged with the form through its callbacks.
 */
using System.Collections;
using ObraZo.Orca.Client.Component.Core.NoData;
using ObraZo.Orca.Client.Component.Core.PageHeader;
using ObraZo.Orca.Client.Component.Core.Waiting;
using ObraZo.Orca.Client.Component.General.Category;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.Helpers.Enum.General;
using ObraZo.Orca.Helpers.Infrastructure.Attributes;
using ObraZo.Orca.Client.Infrastructure.PageBase;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Layout;
using ObraZo.Orca.Client.Services.General;
using ObraZo.Orca.UI.Common.EnumDefintion;
using ObraZo.Orca.UI.Components.Button;
using ObraZo.Orca.UI.Components.DropDown;
using ObraZo.Orca.UI.Components.Pagination;
using ObraZo.Orca.UI.Components.Table;
using ObraZo.Orca.UI.Components.Viewer;
using ObraZo.Orca.Assistant;
using ObraZo.Orca.Translation;
using ObraZo.Orca.ViewModels.General.Category;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using CategoryViewModel = ObraZo.Orca.ViewModels.General.Category.CategoryViewModel;
using ObraZo.Orca.UI.Components.Dialog;

namespace ObraZo.Orca.Client.Pages.Admin.General.Category
{
    /// <summary>
    /// Serves the /admin/category route inside AdminLayout, gated by the Roles attribute on
    /// RoleEnum.CategoryRole.
    /// </summary>
    [Route("/admin/category")]
    [Roles(true, nameof(RoleEnum.CategoryRole))]
    [Layout(typeof(AdminLayout))]
    public class Index : AdminPage
    {
        // Fields
        #region Fields

        private IList<CategoryViewModel> DataItems;
        /// <summary>
        /// Root categories of selectedPartType, reloaded by GetParentCategories. They fill the
        /// parent filter dropdown.
        /// </summary>
        private IList<CategoryViewModel> ParentCategories;
        /// <summary>
        /// The item shown in the form. It is set by ShowItem and EditItem and by the form itself
        /// through DataItemChanged.
        /// </summary>
        private CategoryViewModel? SelectedDataItem;
        /// <summary>
        /// Written only by the form's OnModeChanged callback. Submit reads it to choose between
        /// InsertAsync and EditAsync.
        /// </summary>
        private FormEditorModeEnum formMode;
        /// <summary>
        /// Captured by AddComponentReferenceCapture during rendering, so it is null until the first
        /// render has completed.
        /// </summary>
        private CategoryForm1 FullForm;
        private int categoryTotalPages;
        /// <summary>
        /// Guid.Empty means no parent filter, and GetData then lists root categories of
        /// selectedPartType instead of subcategories.
        /// </summary>
        private Guid selectedParentId;
        /// <summary>
        /// While this is CategoryPartTypeEnum.None, GetData loads nothing and leaves DataItems as
        /// it was.
        /// </summary>
        private CategoryPartTypeEnum selectedPartType;
        /// <summary>
        /// Set once the first load in CategoryDataBound finishes. The list uses it to show
        /// NoDataDefault instead of WaitingDefault for an empty result.
        /// </summary>
        private bool ListDataBound;
        /// <summary>
        /// Captured during rendering like FullForm. DeleteItem needs it to be set before it can
        /// show the dialog.
        /// </summary>
        private AvConfirmationDialog DeleteConfirmation;
        /// <summary>
        /// Keeps the id between DeleteItem opening the dialog and DeleteItemConfirmed acting on it.
        /// </summary>
        private Guid selectedIdToDelete;
        private int selectedIndex = -1;
        private Pagination pagination = new Pagination();

        #endregion


        // Injects
        #region Injects

        [Inject]
        private CategoryService CategoryService { get; set; }

        [Inject]
        private WebAppSetting WebAppSetting { get; set; }

        #endregion


        //Lifecycles
        #region Lifecycles

        protected override void OnInitialized()
        {
            // The page size comes from application settings, so each paginated request uses that
            // default.
            this.pagination.PageSize = WebAppSetting.GeneralSettings.DefaultPageSize;
            // Starting with an empty list rather than null lets the list header and its dropdowns
            // render. Their DataBound callback is what triggers the first fetch.
            this.DataItems = new List<CategoryViewModel>();
        }

        #endregion


        //Methods
        #region Methods

        protected void FormDataItemChanged(CategoryViewModel? e)
        {
            // A null item from the form means nothing is selected, so the selection index is
            // cleared along with SelectedDataItem.
            if (e is null)
            {
                selectedIndex = -1;
            }
            SelectedDataItem = e;
        }


        /// <summary>
        /// Loads the full item by id into SelectedDataItem, which flows to the form's DataItem
        /// parameter. The form's mode is not changed here.
        /// </summary>
        protected async Task ShowItem(Guid Id)
        {
            this.SelectedDataItem = await CategoryService.GetByIdAsync(Id);           
        }


        /// <summary>
        /// Switching the form to Insert mode makes Submit take the InsertAsync path once the form
        /// reports the mode through OnModeChanged.
        /// </summary>
        protected async Task NewItem()
        {
            await FullForm.ChangeMode(FormEditorModeEnum.Insert);
            selectedIndex = -1;
        }

        protected async Task EditItem(Guid Id)
        {
            // Fetches the item fresh by id instead of using the table row.
            this.SelectedDataItem = await CategoryService.GetByIdAsync(Id);
            
            // Requests a render so the form can receive the fetched item as its DataItem parameter
            // before it is switched to Edit mode.
            this.StateHasChanged();
            await FullForm.ChangeMode(FormEditorModeEnum.Edit);
        }

        /// <summary>
        /// Reached both from a table row and from the form's OnItemDeleting. Nothing is deleted
        /// until the dialog calls DeleteItemConfirmed.
        /// </summary>
        protected async Task DeleteItem(Guid Id)
        {
            selectedIdToDelete = Id;
            await DeleteConfirmation.Show();
        }

        protected async Task FilterPartTypeChanged(CategoryPartTypeEnum e)
        {
            // A parent chosen under the previous part type does not belong to the new one, so the
            // parent filter is cleared first.
            selectedParentId = Guid.Empty;
            selectedPartType = e;
            // Paging restarts at a fresh Pagination's default page, because the old page number
            // may not exist in the new result.
            this.pagination.PageNo = new Pagination().PageNo;
            // Re-renders with the cleared parent selection before the awaited loads.
            StateHasChanged();
            await GetData();
            // Parent choices depend on the part type, so they are reloaded after the list.
            await GetParentCategories();
        }

        protected async Task FilterParentCategoryChanged(Guid id)
        {
            selectedParentId = id;
            // The page resets for the same reason as in FilterPartTypeChanged. The parent choices
            // stay as they are, because only the part type determines them.
            this.pagination.PageNo = new Pagination().PageNo;
            await GetData();
        }

        protected async Task DeleteItemConfirmed()
        {
            // The list is reloaded only when the service reports success. On failure the current
            // page and selection stay unchanged.
            if(await CategoryService.DeleteAsync(selectedIdToDelete))
            {
                await GetData();
                // Example: page 3 held one item, which was deleted. Reloading page 3 returns
                // nothing, so PageNo drops to 2 and the data is fetched again. Page 1 is never
                // stepped below.
                if (DataItems?.Count == 0 && this.pagination.PageNo > 1)
                {
                    this.pagination.PageNo--;
                    await GetData();
                }
                // The form may have been showing the deleted item, so the selection is cleared.
                this.SelectedDataItem = null;
            }

            // The dialog closes whether or not the delete succeeded.
            this.DeleteConfirmation.Hide();
        } 


        /// <summary>
        /// The first data load happens here, not in OnInitialized, because the initial part type is
        /// only known once the enum dropdown reports it.
        /// </summary>
        protected async Task CategoryDataBound(CategoryPartTypeEnum e)
        {
            this.selectedPartType = e;
            await GetData();
            await GetParentCategories();
            // Set after both loads so that an empty first result shows NoDataDefault only once
            // loading is done.
            this.ListDataBound = true;
        }

        protected async Task CategoryListPageChanged(int newPageIndex)
        {
            // The page number comes straight from AvPagination. GetData then requests that page
            // with the current filters.
            this.pagination.PageNo = newPageIndex;
            await GetData();
        }

        protected async Task Submit(CategoryViewModel e)
        {

            // Any mode other than Insert goes to EditAsync.
            if (formMode == FormEditorModeEnum.Insert)
            {
                var res = await CategoryService.InsertAsync(e);

                // A null result is treated as failure. The form stays in its mode and the list is
                // not reloaded, so the user can retry.
                if (res is not null)
                {
                    // Returning the form to None mode closes the editor before the list is
                    // refreshed.
                    await FullForm.ChangeMode(FormEditorModeEnum.None);
                    await GetData();
                }
                
            }

            else
            {
                var res = await CategoryService.EditAsync(e);
                if (res is not null)
                {
                    await FullForm.ChangeMode(FormEditorModeEnum.None);
                    await GetData();
                }
               
            }

            // Runs after both branches, successful or not, because an insert or edit may change
            // which root categories exist.
            await GetParentCategories();
        }

        private async Task GetParentCategories()
        {
            // Replaces the whole list used by the parent filter dropdown.
            this.ParentCategories = await CategoryService.GetRootCategoriesAsync(this.selectedPartType);
        }

        private async Task GetData()
        {

            // No request is made until a real part type is selected.
            if (selectedPartType != CategoryPartTypeEnum.None)
            {


                var res = new PaginatedResponse<IList<CategoryViewModel>>();

                // When a parent is selected, subcategories are paged under that parent and the
                // part type is not passed. Otherwise root categories are paged by part type.
                if (selectedParentId != Guid.Empty)
                {
                    res = await CategoryService.GetSubCategoriesPaginatedAsync(pagination, selectedParentId);

                    // A null response keeps the previous DataItems and categoryTotalPages, so the
                    // page still shows the last successful load.
                    if (res is not null)
                    {
                        this.DataItems = res.Data;
                        this.categoryTotalPages = res.TotalPages;
                    }
                }
                else
                {

                    res = await CategoryService.GetRootCategoriesPaginatedAsync(pagination, selectedPartType);

                    if (res is not null)
                    {
                        this.DataItems = res.Data;
                        this.categoryTotalPages = res.TotalPages;
                    }
                }



            }


        }

        #endregion


        //Rendering
        #region Rendering

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The sequence numbers are fixed literals, so Blazor's diffing matches each node
            // across renders. Reusing or reordering them would break updates.
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "container-lg pos-relative");

            builder.OpenComponent<AdminPageHeaderDefault>(2);
            builder.AddAttribute(3, "PageTitle", DataDictionary.Category);
            builder.AddAttribute(4, "PageDescription", DataDictionary.CategoryDesc);
            builder.CloseComponent();
            builder.AddMarkupContent(5, "\r\n    ");

            builder.OpenComponent<CategoryForm1>(6);
            builder.AddAttribute(7, "DataItem", SelectedDataItem);
            // Two-way binding with the form: its DataItemChanged feeds back into SelectedDataItem
            // through FormDataItemChanged.
            builder.AddAttribute(8, "DataItemChanged", EventCallback.Factory.Create<CategoryViewModel>(this, e => FormDataItemChanged(e)));
            builder.AddAttribute(9, "OnItemDeleting", EventCallback.Factory.Create<Guid>(this, DeleteItem));
            // The form reports every mode change here. This is the only place formMode is updated.
            builder.AddAttribute(10, "OnModeChanged", EventCallback.Factory.Create<FormEditorModeEnum>(this, e => { formMode = e; }));
            builder.AddAttribute(11, "OnValidSubmit", EventCallback.Factory.Create<CategoryViewModel>(this, Submit));
            builder.AddAttribute(12, "PartType", selectedPartType);
            // Part type and parent edited inside the form only update the fields. The list is not
            // reloaded until a later handler calls GetData.
            builder.AddAttribute(13, "PartTypeChanged", EventCallback.Factory.Create<CategoryPartTypeEnum>(this, value => { selectedPartType = value; }));
            builder.AddAttribute(14, "ParentId", selectedParentId);
            builder.AddAttribute(15, "ParentIdChanged", EventCallback.Factory.Create<Guid>(this, value => { selectedParentId = value; }));
            // Stores the rendered form instance so the handlers can call ChangeMode on it.
            builder.AddComponentReferenceCapture(16, value => FullForm = (CategoryForm1)value);
            builder.CloseComponent();

            // DataItems starts as an empty list, so this branch renders from the first pass
            // onward.
            if (DataItems != null)
            {
                builder.OpenElement(17, "div");
                builder.AddAttribute(18, "class", "av-data-list mt-3");

                builder.OpenComponent<AvTableHeader>(19);
                builder.AddAttribute(20, "TitleColCssClass", "col-12 col-lg-7");
                builder.AddAttribute(21, "ActionColCssClass", "col-12 col-lg-5");
                builder.AddAttribute(22, "ChildContent", (RenderFragment)(header =>
                {
                    header.OpenElement(23, "div");
                    header.AddAttribute(24, "class", "row mx-0");

                    header.OpenElement(25, "div");
                    header.AddAttribute(26, "class", "col-12 col-sm-4 col-md-6 col-lg-6 px-1");
                    header.OpenComponent<AvEnumDropdown<CategoryPartTypeEnum, int>>(27);
                    header.AddAttribute(28, "RemoveValue", (int?)0);
                    // The dropdown reports its initial value through DataBound. This is what
                    // starts the first load in CategoryDataBound.
                    header.AddAttribute(29, "DataBound", EventCallback.Factory.Create<CategoryPartTypeEnum>(this, CategoryDataBound));
                    header.AddAttribute(30, "SelectedValue", selectedPartType);
                    // Selecting a part type resets the parent filter and page, then reloads both
                    // the list and the parent choices.
                    header.AddAttribute(31, "SelectedValueChanged", EventCallback.Factory.Create<CategoryPartTypeEnum>(this, FilterPartTypeChanged));
                    header.CloseComponent();
                    header.CloseElement();
                    header.AddMarkupContent(32, "\r\n                    ");

                    header.OpenElement(33, "div");
                    header.AddAttribute(34, "class", "col-12 col-sm-4 col-md-3 col-lg-3 px-1");
                    header.OpenComponent<AvDropdown<CategoryViewModel, Guid>>(35);
                    header.AddAttribute(36, "Id", "Parent");
                    header.AddAttribute(37, "ShowLoading", true);
                    // Filled by GetParentCategories. It holds root categories of the current part
                    // type only.
                    header.AddAttribute(38, "DataItems", ParentCategories);
                    header.AddAttribute(39, "ShowDefaultFirstItem", true);
                    header.AddAttribute(40, "SelectedValue", selectedParentId);
                    header.AddAttribute(41, "SelectedValueChanged", EventCallback.Factory.Create<Guid>(this, FilterParentCategoryChanged));
                    header.AddAttribute(42, "ItemTemplate", (RenderFragment<CategoryViewModel>)(category => option =>
                    {
                        // The option value has to be the category's Id so SelectedValueChanged can
                        // hand it to FilterParentCategoryChanged.
                        var categoryId = category.Id;
                        option.OpenElement(43, "option");
                        option.AddAttribute(44, "value", categoryId);
                        // Marks the option matching the current filter. After a reset to
                        // Guid.Empty no category option matches.
                        option.AddAttribute(45, "selected", selectedParentId == categoryId);
                        option.AddContent(46, category.Title);
                        option.CloseElement();
                    }));
                    header.CloseComponent();
                    header.CloseElement();
                    header.AddMarkupContent(47, "\r\n                    ");

                    header.OpenElement(48, "div");
                    header.AddAttribute(49, "class", "col-12 col-sm-4 col-md-3 col-lg-3 px-1");
                    header.OpenComponent<AvNewButton>(50);
                    // Opens the form in Insert mode rather than selecting anything in the list.
                    header.AddAttribute(51, "OnClick", EventCallback.Factory.Create<EventArgs>(this, NewItem));
                    header.CloseComponent();
                    header.CloseElement();

                    header.CloseElement();
                }));
                builder.CloseComponent();

                // Three states for the list: rows with paging, waiting while the first load is
                // still running, or a no-data message once ListDataBound is true.
                if (DataItems.Count > 0)
                {
                    builder.OpenComponent<AvTable<CategoryViewModel>>(52);
                    // ToList hands the table a new list on each render.
                    builder.AddAttribute(53, "DataItems", DataItems.ToList());
                    builder.AddAttribute(54, "OnItemView", EventCallback.Factory.Create<Guid>(this, ShowItem));
                    builder.AddAttribute(55, "OnItemEdit", EventCallback.Factory.Create<Guid>(this, EditItem));
                    builder.AddAttribute(56, "OnItemDeleting", EventCallback.Factory.Create<Guid>(this, DeleteItem));
                    builder.AddAttribute(57, "HeaderTemplate", (RenderFragment)(head =>
                    {
                        head.OpenComponent<AvTableHead>(58);
                        head.AddAttribute(59, "Text", DataDictionary.Title);
                        head.CloseComponent();
                        head.AddMarkupContent(60, "\r\n\t                    ");
                        head.OpenComponent<AvTableHead>(61);
                        head.AddAttribute(62, "Text", DataDictionary.Description);
                        head.CloseComponent();
                        head.AddMarkupContent(63, "\r\n\t                    ");
                        head.OpenComponent<AvTableHead>(64);
                        head.AddAttribute(65, "Text", DataDictionary.IsActive);
                        head.CloseComponent();
                    }));
                    builder.AddAttribute(66, "ItemTemplate", (RenderFragment<CategoryViewModel>)(category => row =>
                    {
                        row.OpenComponent<AvTableCol>(67);
                        row.AddAttribute(68, "Text", category.Title);
                        row.CloseComponent();
                        row.AddMarkupContent(69, "\r\n                        ");
                        row.OpenComponent<AvTableCol>(70);
                        // The description is stripped of HTML first, so the table column gets
                        // plain text.
                        row.AddAttribute(71, "Text", StringExtension.GetWords(StringExtension.StripHTML(category.Description), 15, true, 128));
                        row.CloseComponent();
                        row.AddMarkupContent(72, "\r\n                        ");
                        row.OpenComponent<AvTableCol>(73);
                        row.AddAttribute(74, "CssClass", "center");
                        row.AddAttribute(75, "ChildContent", (RenderFragment)(cell =>
                        {
                            cell.OpenComponent<AvBooleanView>(76);
                            cell.AddAttribute(77, "Value", category.IsActive);
                            cell.CloseComponent();
                        }));
                        row.CloseComponent();
                    }));
                    builder.CloseComponent();
                    builder.AddMarkupContent(78, "\r\n                ");

                    builder.OpenComponent<AvPagination>(79);
                    // CurrentPage and TotalPages come from the last successful GetData.
                    // AvPagination reports page changes to CategoryListPageChanged.
                    builder.AddAttribute(80, "CurrentPage", pagination.PageNo);
                    builder.AddAttribute(81, "TotalPages", categoryTotalPages);
                    builder.AddAttribute(82, "SelectedPageChanged", EventCallback.Factory.Create<int>(this, CategoryListPageChanged));
                    builder.CloseComponent();
                }
                else if (!ListDataBound)
                {
                    builder.OpenComponent<WaitingDefault>(83);
                    builder.CloseComponent();
                }
                else
                {
                    builder.OpenComponent<NoDataDefault>(84);
                    builder.CloseComponent();
                }

                builder.CloseElement();
            }
            else
            {
                // Only rendered when DataItems is null.
                builder.OpenComponent<WaitingDefault>(85);
                builder.CloseComponent();
            }

            builder.CloseElement();
            builder.AddMarkupContent(86, "\r\n");

            builder.OpenComponent<AvConfirmationDialog>(87);
            // DeleteItemConfirmed hides the dialog itself after acting on selectedIdToDelete.
            // Cancel only hides it and keeps the stored id.
            builder.AddAttribute(88, "OnConfirm", EventCallback.Factory.Create(this, DeleteItemConfirmed));
            builder.AddAttribute(89, "OnCancel", EventCallback.Factory.Create(this, () => { DeleteConfirmation.Hide(); }));
            builder.AddAttribute(90, "Title", SystemMessages.Message2001Title);
            builder.AddAttribute(91, "ChildContent", (RenderFragment)(content =>
            {
                content.AddContent(92, SystemMessages.Message2001);
            }));
            // The captured instance is what DeleteItem calls Show on.
            builder.AddComponentReferenceCapture(93, value => DeleteConfirmation = (AvConfirmationDialog)value);
            builder.CloseComponent();
        }

        #endregion

    }
}
