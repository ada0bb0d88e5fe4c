/*
 * Renders an admin page that lists office-field categories in a paged table, with a CategoryForm3
 * editor above it for viewing, inserting and editing, and a confirmation dialog for deleting. On
 * startup it sets the page size from settings, then loads the root Office categories, which in
 * turn fetches the first page. Every list refresh goes through GetData, which replaces the rows
 * and the page count, marks the list as bound and re-renders. The form and dialog instances are
 * captured during rendering, and the form's current mode flows back into formMode, which Submit
 * reads to choose between insert and edit.
 */
using ObraZo.Orca.Client.Component.Core.NoData;
using ObraZo.Orca.Client.Component.Core.PageHeader;
using ObraZo.Orca.Client.Component.Core.Waiting;
using ObraZo.Orca.Client.Component.General.Category;
using ObraZo.Orca.Client.Infrastructure.PageBase;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Layout;
using ObraZo.Orca.Client.Services.General;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.Helpers.Enum.General;
using ObraZo.Orca.Helpers.Infrastructure.Attributes;
using ObraZo.Orca.Translation;
using ObraZo.Orca.UI.Common.EnumDefintion;
using ObraZo.Orca.UI.Components.Table;
using ObraZo.Orca.ViewModels.General.Category;
using ObraZo.Orca.Assistant;
using ObraZo.Orca.UI.Components.Pagination;
using ObraZo.Orca.UI.Components.Dialog;
using ObraZo.Orca.UI.Components.Button;
using ObraZo.Orca.UI.Components.Viewer;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ObraZo.Orca.Client.Pages.Admin.Custom.OfficeField
{
    [Route("/admin/office-field")]
    [RolesAttribute(isRedirectToUnauthorized: true, roles: new string[] { "OfficeFieldRole" })]
    [Layout(typeof(AdminLayout))]
    public class Index : AdminPage
    {
        [Inject] private CategoryService CategoryService { get; set; }
        [Inject] private WebAppSetting WebAppSetting { get; set; }

        protected override async Task OnInitializedAsync()
        {
            // The page size has to be set before the first fetch below, since GetData sends this
            // pagination object as it stands.
            pagination.PageSize = WebAppSetting.GeneralSettings.DefaultPageSize;
            // An empty, non-null list makes the first render show the table header with a waiting
            // indicator, because ListDataBound is still false.
            DataItems = new List<CategoryViewModel>();
            await GetParentCategories();
        }
        #region Variables
        IList<CategoryViewModel> DataItems;
        // A value of -1 means no table row is selected; the value is passed to AvTable and written
        // back by its SelectedIndexChanged callback.
        private int selectedIndex = -1;
        Pagination pagination = new Pagination();

        IList<CategoryViewModel> ParentCategories;
        CategoryViewModel SelectedDataItem;

        // Only the form's OnModeChanged callback sets this field. Submit treats any value other
        // than Insert as an edit.
        FormEditorModeEnum formMode;

        CategoryPartTypeEnum selectedPartType = CategoryPartTypeEnum.OfficeField;

        CategoryForm3 FullForm;

        int categoryTotalPages;
        // Set to the Id of the first root Office category on each call to GetParentCategories,
        // overwriting any value the form wrote back.
        Guid selectedParentId;

        // Separates "not fetched yet" (shows a waiting indicator) from "fetched and empty" (shows
        // the no-data view) when DataItems has no rows.
        bool ListDataBound;

        AvConfirmationDialog DeleteConfirmation;

        // Holds the Id between DeleteItem opening the dialog and DeleteItemConfirmed acting on it.
        Guid selectedIdToDelete;
        #endregion

        #region Event handlers
        protected void FormDataItemChanged(CategoryViewModel e)
        {
            // When the form clears its item, the table row highlight is cleared as well.
            if (e == null)
            {
                selectedIndex = -1;
            }
            SelectedDataItem = e;
        }

        protected async Task ShowItem(Guid Id)
        {
            // Fetches a fresh copy from the service instead of reusing the row object already in
            // DataItems.
            SelectedDataItem = await CategoryService.GetByIdAsync(Id);
        }
        protected async Task NewItem()
        {
            await FullForm.ChangeMode(FormEditorModeEnum.Insert);
            selectedIndex = -1;
        }
        protected async Task EditItem(Guid Id)
        {
            SelectedDataItem = await CategoryService.GetByIdAsync(Id);
            // Queues a re-render so the form receives the fetched item as its DataItem parameter
            // before it is switched to edit mode.
            StateHasChanged();
            await FullForm.ChangeMode(FormEditorModeEnum.Edit);
        }
        protected async Task DeleteItem(Guid Id)
        {
            // Delete requests from both the form and the table land here. They only store the Id
            // and open the dialog; nothing is deleted until the user confirms.
            selectedIdToDelete = Id;
            await DeleteConfirmation.Show();
        }
        protected async Task DeleteItemConfirmed()
        {
            // If DeleteAsync returns false, the list and the selection stay as they were, but the
            // dialog is still hidden below.
            if (await CategoryService.DeleteAsync(selectedIdToDelete))
            {
                await GetData();
                // This steps back a page when the deleted row was the last one on it. For example,
                // page 3 held one row; after the delete, the reload returns an empty list, so
                // PageNo becomes 2 and the list is fetched again. A null DataItems does not
                // trigger the step back.
                if (DataItems?.Count == 0 && pagination.PageNo > 1)
                {
                    pagination.PageNo--;
                    await GetData();
                }
                SelectedDataItem = null;
            }
            DeleteConfirmation.Hide();
        }

        protected async Task CategoryListPageChanged(int newPageIndex)
        {
            pagination.PageNo = newPageIndex;
            await GetData();
        }

        protected async Task Submit(CategoryViewModel e)
        {
            // The part type and item part type are always forced to these values, whatever the
            // form sent.
            e.PartType = CategoryPartTypeEnum.OfficeField;
            e.ItemPartType = (int)CategoryItemPartTypeEnum.FieldOfStudy;
            if (formMode == FormEditorModeEnum.Insert)
            {
                var saved = await CategoryService.InsertAsync(e);
                // A null result leaves the form in its current mode and the list is not reloaded.
                if (saved != null)
                {
                    SelectedDataItem = saved;
                    await FullForm.ChangeMode(FormEditorModeEnum.View);
                    await GetData();
                }
            }
            else
            {
                var saved = await CategoryService.EditAsync(e);

                if (saved != null)
                {
                    SelectedDataItem = saved;
                    await FullForm.ChangeMode(FormEditorModeEnum.View);
                    await GetData();
                }
            }
            // This runs after either branch, including when the save returned null. It resets the
            // parent Id and part type, and it calls GetData again, so a successful save fetches
            // the list twice.
            await GetParentCategories();
        }
        #endregion

        #region Method
        async Task GetParentCategories()
        {
            // Assumes at least one root Office category comes back. An empty list throws when
            // indexed below, and so does a null result.
            ParentCategories = await CategoryService.GetRootCategoriesAsync(CategoryPartTypeEnum.Office);
            selectedParentId = ParentCategories[0].Id;
            selectedPartType = CategoryPartTypeEnum.OfficeField;
            await GetData();
        }
        private async Task GetData()
        {
            PaginatedResponse<IList<CategoryViewModel>> response = new PaginatedResponse<IList<CategoryViewModel>>();
            response = await CategoryService.GetOfficeFieldPaginatedAsync(pagination);
            // A null response keeps the previous rows and bound state and skips the re-render.
            if (response != null)
            {
                // If Data is null, the render falls back to the outer waiting indicator instead of
                // the table.
                DataItems = response.Data;
                categoryTotalPages = response.TotalPages;

                ListDataBound = true;

                // An explicit re-render is needed because GetData is reached from initialization,
                // event handlers and other methods alike.
                StateHasChanged();
            }
        }
        #endregion

        #region Rendering
        // The numeric sequence arguments are fixed per source position. Blazor diffs on them, so
        // each must stay unique and unchanged when elements are added or moved.
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "container-lg pos-relative");

            builder.OpenComponent<AdminPageHeaderDefault>(2);
            builder.AddAttribute(3, "PageTitle", DataDictionary.OfficeField);
            builder.AddAttribute(4, "PageDescription", DataDictionary.OfficeFieldDesc);
            builder.CloseComponent();

            builder.OpenComponent<CategoryForm3>(5);
            builder.AddAttribute(6, "DataItem", SelectedDataItem);
            // Each value/Changed pair forms a two-way binding: the form reports edits through the
            // callback, and the next render passes the stored value back in.
            builder.AddAttribute(7, "DataItemChanged", EventCallback.Factory.Create<CategoryViewModel>(this, FormDataItemChanged));
            builder.AddAttribute(8, "IsMajor", true);
            builder.AddAttribute(9, "IsUnit", false);
            builder.AddAttribute(10, "OnItemDeleting", EventCallback.Factory.Create<Guid>(this, DeleteItem));
            builder.AddAttribute(11, "OnModeChanged", EventCallback.Factory.Create<FormEditorModeEnum>(this, e => { formMode = e; }));
            builder.AddAttribute(12, "OnValidSubmit", EventCallback.Factory.Create<CategoryViewModel>(this, Submit));
            builder.AddAttribute(13, "PartType", selectedPartType);
            builder.AddAttribute(14, "PartTypeChanged", EventCallback.Factory.Create<CategoryPartTypeEnum>(this, value => { selectedPartType = value; }));
            builder.AddAttribute(15, "ParentId", selectedParentId);
            builder.AddAttribute(16, "ParentIdChanged", EventCallback.Factory.Create<Guid>(this, value => { selectedParentId = value; }));
            // FullForm stays null until this component has been rendered once, so the handlers
            // that call ChangeMode rely on a completed first render.
            builder.AddComponentReferenceCapture(17, value => FullForm = (CategoryForm3)value);
            builder.CloseComponent();

            // DataItems is set to an empty list during initialization, so this outer waiting
            // branch only appears if a response carries null Data.
            if (DataItems != null)
            {
                builder.OpenElement(18, "div");
                builder.AddAttribute(19, "class", "av-data-list mt-3");

                builder.OpenComponent<AvTableHeader>(20);
                builder.AddAttribute(21, "ChildContent", (RenderFragment)(headerBuilder =>
                {
                    headerBuilder.OpenComponent<AvNewButton>(22);
                    headerBuilder.AddAttribute(23, "OnClick", EventCallback.Factory.Create<EventArgs>(this, NewItem));
                    headerBuilder.CloseComponent();
                }));
                builder.CloseComponent();

                // Rows, then a waiting indicator before any fetch has completed, otherwise the
                // no-data view.
                if (DataItems.Count > 0)
                {
                    builder.OpenComponent<AvTable<CategoryViewModel>>(24);
                    // A new list is built on every render from the current rows.
                    builder.AddAttribute(25, "DataItems", DataItems.ToList());
                    builder.AddAttribute(26, "OnItemView", EventCallback.Factory.Create<Guid>(this, ShowItem));
                    builder.AddAttribute(27, "OnItemEdit", EventCallback.Factory.Create<Guid>(this, EditItem));
                    builder.AddAttribute(28, "OnItemDeleting", EventCallback.Factory.Create<Guid>(this, DeleteItem));
                    builder.AddAttribute(29, "SelectedIndex", selectedIndex);
                    builder.AddAttribute(30, "SelectedIndexChanged", EventCallback.Factory.Create<int>(this, value => { selectedIndex = value; }));
                    builder.AddAttribute(31, "HeaderTemplate", (RenderFragment)(headBuilder =>
                    {
                        headBuilder.OpenComponent<AvTableHead>(32);
                        headBuilder.AddAttribute(33, "Text", DataDictionary.Major);
                        headBuilder.CloseComponent();

                        headBuilder.OpenComponent<AvTableHead>(34);
                        headBuilder.AddAttribute(35, "Text", DataDictionary.Description);
                        headBuilder.CloseComponent();

                        headBuilder.OpenComponent<AvTableHead>(36);
                        headBuilder.AddAttribute(37, "Text", DataDictionary.IsActive);
                        headBuilder.CloseComponent();
                    }));
                    builder.AddAttribute(38, "ItemTemplate", (RenderFragment<CategoryViewModel>)(Category => itemBuilder =>
                    {
                        itemBuilder.OpenComponent<AvTableCol>(39);
                        itemBuilder.AddAttribute(40, "Text", Category.Title);
                        itemBuilder.CloseComponent();

                        itemBuilder.OpenComponent<AvTableCol>(41);
                        // The description is run through StripHTML and then GetWords with the
                        // arguments 15, true and 128 before it is shown in the column.
                        itemBuilder.AddAttribute(42, "Text", StringExtension.GetWords(StringExtension.StripHTML(Category.Description), 15, true, 128));
                        itemBuilder.CloseComponent();

                        itemBuilder.OpenComponent<AvTableCol>(43);
                        itemBuilder.AddAttribute(44, "CssClass", "center");
                        itemBuilder.AddAttribute(45, "ColumnType", ColumnTypeEnum.Status);
                        itemBuilder.AddAttribute(46, "ChildContent", (RenderFragment)(colBuilder =>
                        {
                            colBuilder.OpenComponent<AvBooleanView>(47);
                            colBuilder.AddAttribute(48, "Value", Category.IsActive);
                            colBuilder.CloseComponent();
                        }));
                        itemBuilder.CloseComponent();
                    }));
                    builder.CloseComponent();

                    builder.OpenComponent<AvPagination>(49);
                    // The current page and total pages come from the last successful GetData.
                    // Choosing a page sets PageNo and fetches again.
                    builder.AddAttribute(50, "CurrentPage", pagination.PageNo);
                    builder.AddAttribute(51, "TotalPages", categoryTotalPages);
                    builder.AddAttribute(52, "SelectedPageChanged", EventCallback.Factory.Create<int>(this, CategoryListPageChanged));
                    builder.CloseComponent();
                }
                else if (!ListDataBound)
                {
                    builder.OpenComponent<WaitingDefault>(53);
                    builder.CloseComponent();
                }
                else
                {
                    builder.OpenComponent<NoDataDefault>(54);
                    builder.CloseComponent();
                }

                builder.CloseElement();
            }
            else
            {
                builder.OpenComponent<WaitingDefault>(55);
                builder.CloseComponent();
            }

            builder.CloseElement();

            // The dialog sits outside the container div, and its instance is captured into
            // DeleteConfirmation so that DeleteItem can call Show.
            builder.OpenComponent<AvConfirmationDialog>(56);
            builder.AddAttribute(57, "OnConfirm", EventCallback.Factory.Create(this, DeleteItemConfirmed));
            // Cancelling only hides the dialog. The stored Id stays until the next delete request
            // overwrites it.
            builder.AddAttribute(58, "OnCancel", EventCallback.Factory.Create(this, () => { DeleteConfirmation.Hide(); }));
            builder.AddAttribute(59, "Title", SystemMessages.Message2001Title);
            builder.AddAttribute(60, "ChildContent", (RenderFragment)(dialogBuilder =>
            {
                dialogBuilder.AddContent(61, SystemMessages.Message2001);
            }));
            builder.AddComponentReferenceCapture(62, value => DeleteConfirmation = (AvConfirmationDialog)value);
            builder.CloseComponent();
        }
        #endregion
    }
}
