/*
 * Admin page that lists office-unit categories in a paged table and views, inserts and edits them
 * through one embedded CategoryForm3. Startup loads the root office categories, takes the first as
 * the default parent, then loads the current page of units. Every later page switch, save or
 * delete reloads that page through GetData, which also requests a render. The table and form share
 * SelectedDataItem and selectedIndex, and formMode is learned only from the form's OnModeChanged
 * callback, which decides whether Submit inserts or edits. The form and the delete dialog are
 * reached through references captured during rendering, so their handlers depend on a completed
 * first render.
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
using ObraZo.Orca.Helpers.Enum.General;
using ObraZo.Orca.Helpers.Infrastructure.Attributes;
using ObraZo.Orca.Translation;
using ObraZo.Orca.UI.Common.EnumDefintion;
using ObraZo.Orca.UI.Components.Button;
using ObraZo.Orca.UI.Components.Dialog;
using ObraZo.Orca.UI.Components.Pagination;
using ObraZo.Orca.UI.Components.Table;
using ObraZo.Orca.UI.Components.Viewer;
using ObraZo.Orca.ViewModels.General.Category;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;


namespace ObraZo.Orca.Client.Pages.Admin.Custom.OfficeUnit
{
    [Route("/admin/office-unit")]
    [Roles(true, "OfficeUnitRole")]
    [Layout(typeof(AdminLayout))]
    public class Index : AdminPage
    {
        /// <summary>
        /// Both services are injected before OnInitialized runs, which reads the default page size
        /// from WebAppSetting.
        /// </summary>
        [Inject]
        private CategoryService CategoryService { get; set; }
        [Inject]
        private WebAppSetting WebAppSetting { get; set; }

        /// <summary>
        /// Holds the current page of units. OnInitialized sets an empty list, so the first render
        /// shows the waiting indicator from the ListDataBound branch rather than the outer null
        /// branch.
        /// </summary>
        IList<CategoryViewModel> DataItems;
        IList<CategoryViewModel> ParentCategories;
        /// <summary>
        /// Item bound to the form. Table view and edit, successful saves, and the form's own
        /// DataItemChanged all set it. A successful delete clears it.
        /// </summary>
        CategoryViewModel SelectedDataItem;
        /// <summary>
        /// Last mode reported by the form. Submit inserts only when this is Insert and edits in
        /// every other mode.
        /// </summary>
        FormEditorModeEnum formMode;
        /// <summary>
        /// Assigned by the reference capture in BuildRenderTree, so it is null until the first
        /// render completes.
        /// </summary>
        CategoryForm3 FullForm;
        int categoryTotalPages;
        /// <summary>
        /// Page request passed to GetOfficeUnitPaginatedAsync. PageSize is set once in
        /// OnInitialized, and PageNo is changed by the pager and by the back-step after a delete.
        /// </summary>
        Pagination pagination = new Pagination();
        Guid selectedParentId;
        CategoryPartTypeEnum selectedPartType;
        /// <summary>
        /// Becomes true after the first non-null result. While the list is empty, it decides
        /// between the waiting indicator (false) and the no-data message (true).
        /// </summary>
        bool ListDataBound = false;
        AvConfirmationDialog DeleteConfirmation;
        /// <summary>
        /// Keeps the id from opening the dialog until confirmation. Cancelling leaves it set, and
        /// the next DeleteItem overwrites it.
        /// </summary>
        Guid selectedIdToDelete;
        /// <summary>
        /// GetParentCategories runs in OnInitializedAsync, so the first render happens before data arrives. The
        /// list is then empty and ListDataBound is false, which shows the waiting indicator.
        /// </summary>
        protected override void OnInitialized()
        {
            pagination.PageSize = WebAppSetting.GeneralSettings.DefaultPageSize;
            DataItems = new List<CategoryViewModel>();
        }

        protected override async Task OnInitializedAsync()
        {
            await GetParentCategories();
        }

        protected void FormDataItemChanged(CategoryViewModel e)
        {
            // When the form reports no item, the table's row highlight is cleared too.
            if (e is null)
            {
                selectedIndex = -1;
            }
            SelectedDataItem = e;
        }

        protected async Task ShowItem(Guid Id)
        {
            // Only loads the item into the form and does not change the form's mode.
            SelectedDataItem = await CategoryService.GetByIdAsync(Id);
        }

        protected async Task NewItem()
        {
            // Clearing selectedIndex removes the highlight from any previously selected row.
            await FullForm.ChangeMode(FormEditorModeEnum.Insert);
            selectedIndex = -1;
        }

        protected async Task EditItem(Guid Id)
        {
            SelectedDataItem = await CategoryService.GetByIdAsync(Id);
            // Requests a render so the fetched item reaches the form as its DataItem parameter
            // before the form switches to edit mode.
            StateHasChanged();
            await FullForm.ChangeMode(FormEditorModeEnum.Edit);
        }

        protected async Task DeleteItem(Guid Id)
        {
            selectedIdToDelete = Id;
            await DeleteConfirmation.Show();
        }

        protected async Task FilterParentCategoryChanged(Guid id)
        {
            selectedParentId = id;
            await GetData();
        }

        protected async Task DeleteItemConfirmed()
        {
            if (await CategoryService.DeleteAsync(selectedIdToDelete))
            {
                await GetData();
                // For example, if page 3 held one unit, the reload after deleting it returns an
                // empty page 3, so PageNo drops to 2 and loads again. On page 1 an empty result
                // stays and the no-data message shows.
                if (DataItems?.Count == 0 && pagination.PageNo > 1)
                {
                    pagination.PageNo--;
                    await GetData();
                }
                SelectedDataItem = null;
            }
            // The dialog closes whether or not the delete succeeded.
            DeleteConfirmation.Hide();
        }

        protected async Task CategoryListPageChanged(int newPageIndex)
        {
            pagination.PageNo = newPageIndex;
            await GetData();
        }

        protected async Task Submit(CategoryViewModel e)
        {
            // The type fields are forced here, so every item saved from this page is stored as an
            // office unit, whatever the form posted.
            e.PartType = CategoryPartTypeEnum.OfficeUnit;
            e.ItemPartType = (int)CategoryItemPartTypeEnum.Unit;
            if (formMode == FormEditorModeEnum.Insert)
            {

                var saved = await CategoryService.InsertAsync(e);
                // A null result changes nothing here: the form keeps its mode and SelectedDataItem
                // is untouched.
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
            // Runs after both branches, even when the save returned null. It resets
            // selectedParentId to the first root and resets selectedPartType, then calls GetData
            // again, so a successful save loads the list twice.
            await GetParentCategories();
        }



        /// <summary>
        /// Row highlighted in the table, kept in sync through SelectedIndexChanged; -1 means no row
        /// is highlighted.
        /// </summary>
        int selectedIndex = -1;
        async Task GetParentCategories()
        {
            // Expects at least one root office category, because the first one becomes the default
            // parent passed to the form.
            ParentCategories = await CategoryService.GetRootCategoriesAsync(CategoryPartTypeEnum.Office);
            selectedParentId = ParentCategories[0].Id;
            selectedPartType = CategoryPartTypeEnum.OfficeUnit;
            await GetData();
        }


        private async Task GetData()
        {
            PaginatedResponse<IList<CategoryViewModel>> serviceResults = new PaginatedResponse<IList<CategoryViewModel>>();
            serviceResults = await CategoryService.GetOfficeUnitPaginatedAsync(pagination);
            // A null response leaves the previous list and ListDataBound unchanged, so a failed
            // first load keeps the waiting indicator on screen.
            if (serviceResults is not null)
            {
                DataItems = serviceResults.Data;
                categoryTotalPages = serviceResults.TotalPages;
                ListDataBound = true;
                // Rendering here shows each reload at once, including the intermediate reloads
                // inside DeleteItemConfirmed and Submit.
                StateHasChanged();
            }
        }

        /// <summary>
        /// Sequence numbers are fixed per source position for Blazor's diffing. When editing the
        /// markup, keep them literal and unique, and never compute them.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "container-lg pos-relative");

            builder.OpenComponent<AdminPageHeaderDefault>(2);
            builder.AddAttribute(3, "PageTitle", DataDictionary.OfficeUnit);
            builder.AddAttribute(4, "PageDescription", DataDictionary.OfficeUnitDesc);
            builder.CloseComponent();
            builder.AddMarkupContent(5, "\r\n    ");

            builder.OpenComponent<CategoryForm3>(6);
            builder.AddAttribute(7, "DataItem", SelectedDataItem);
            // The form reports its item, mode, part type and parent back through these callbacks,
            // which keeps SelectedDataItem, formMode, selectedPartType and selectedParentId in
            // step with it.
            builder.AddAttribute(8, "DataItemChanged", EventCallback.Factory.Create<CategoryViewModel>(this, e => FormDataItemChanged(e)));
            builder.AddAttribute(9, "IsMajor", false);
            builder.AddAttribute(10, "IsUnit", true);
            builder.AddAttribute(11, "OnItemDeleting", EventCallback.Factory.Create<Guid>(this, DeleteItem));
            builder.AddAttribute(12, "OnModeChanged", EventCallback.Factory.Create<FormEditorModeEnum>(this, e => { formMode = e; }));
            builder.AddAttribute(13, "OnValidSubmit", EventCallback.Factory.Create<CategoryViewModel>(this, Submit));
            builder.AddAttribute(14, "PartType", selectedPartType);
            builder.AddAttribute(15, "PartTypeChanged", EventCallback.Factory.Create<CategoryPartTypeEnum>(this, value => { selectedPartType = value; }));
            builder.AddAttribute(16, "ParentId", selectedParentId);
            builder.AddAttribute(17, "ParentIdChanged", EventCallback.Factory.Create<Guid>(this, value => { selectedParentId = value; }));
            // Stores the rendered form instance in FullForm. NewItem, EditItem and Submit call
            // ChangeMode on it.
            builder.AddComponentReferenceCapture(18, value => FullForm = (CategoryForm3)value);
            builder.CloseComponent();

            // DataItems becomes null if a response carries no Data. In that case only the waiting
            // indicator shows, without the New button.
            if (DataItems != null)
            {
                builder.OpenElement(19, "div");
                builder.AddAttribute(20, "class", "av-data-list mt-3");

                builder.OpenComponent<AvTableHeader>(21);
                builder.AddAttribute(22, "ChildContent", (RenderFragment)(headerBuilder =>
                {
                    headerBuilder.OpenComponent<AvNewButton>(23);
                    headerBuilder.AddAttribute(24, "OnClick", EventCallback.Factory.Create<EventArgs>(this, NewItem));
                    headerBuilder.CloseComponent();
                }));
                builder.CloseComponent();

                // There are three states: rows show the table and pager; no rows before any
                // successful load show the waiting indicator; no rows after a load show the
                // no-data message.
                if (DataItems.Count > 0)
                {
                    builder.OpenComponent<AvTable<CategoryViewModel>>(25);
                    // ToList hands the table a separate list instance.
                    builder.AddAttribute(26, "DataItems", DataItems.ToList());
                    builder.AddAttribute(27, "OnItemView", EventCallback.Factory.Create<Guid>(this, ShowItem));
                    builder.AddAttribute(28, "OnItemEdit", EventCallback.Factory.Create<Guid>(this, EditItem));
                    builder.AddAttribute(29, "OnItemDeleting", EventCallback.Factory.Create<Guid>(this, DeleteItem));
                    builder.AddAttribute(30, "SelectedIndex", selectedIndex);
                    builder.AddAttribute(31, "SelectedIndexChanged", EventCallback.Factory.Create<int>(this, value => { selectedIndex = value; }));
                    builder.AddAttribute(32, "HeaderTemplate", (RenderFragment)(headBuilder =>
                    {
                        headBuilder.OpenComponent<AvTableHead>(33);
                        headBuilder.AddAttribute(34, "Text", DataDictionary.Unit);
                        headBuilder.CloseComponent();
                        headBuilder.AddMarkupContent(35, "\r\n                        ");
                        headBuilder.OpenComponent<AvTableHead>(36);
                        headBuilder.AddAttribute(37, "Text", DataDictionary.Description);
                        headBuilder.CloseComponent();
                        headBuilder.AddMarkupContent(38, "\r\n                        ");
                        headBuilder.OpenComponent<AvTableHead>(39);
                        headBuilder.AddAttribute(40, "Text", DataDictionary.IsActive);
                        headBuilder.CloseComponent();
                    }));
                    builder.AddAttribute(41, "ItemTemplate", (RenderFragment<CategoryViewModel>)(category => rowBuilder =>
                    {
                        rowBuilder.OpenComponent<AvTableCol>(42);
                        rowBuilder.AddAttribute(43, "Text", category.Title);
                        rowBuilder.CloseComponent();
                        rowBuilder.AddMarkupContent(44, "\r\n                        ");
                        rowBuilder.OpenComponent<AvTableCol>(45);
                        // The description is stripped of HTML and shortened through GetWords
                        // before it is displayed.
                        rowBuilder.AddAttribute(46, "Text", StringExtension.GetWords(StringExtension.StripHTML(category.Description), 15, true, 128));
                        rowBuilder.CloseComponent();
                        rowBuilder.AddMarkupContent(47, "\r\n                        ");
                        rowBuilder.OpenComponent<AvTableCol>(48);
                        rowBuilder.AddAttribute(49, "CssClass", "center");
                        rowBuilder.AddAttribute(50, "ColumnType", ColumnTypeEnum.Status);
                        rowBuilder.AddAttribute(51, "ChildContent", (RenderFragment)(cellBuilder =>
                        {
                            cellBuilder.OpenComponent<AvBooleanView>(52);
                            cellBuilder.AddAttribute(53, "Value", category.IsActive);
                            cellBuilder.CloseComponent();
                        }));
                        rowBuilder.CloseComponent();
                    }));
                    builder.CloseComponent();
                    builder.AddMarkupContent(54, "\r\n                ");

                    builder.OpenComponent<AvPagination>(55);
                    builder.AddAttribute(56, "CurrentPage", pagination.PageNo);
                    builder.AddAttribute(57, "TotalPages", categoryTotalPages);
                    // Changing page updates pagination.PageNo and reloads. The pager appears only
                    // while the current page has rows.
                    builder.AddAttribute(58, "SelectedPageChanged", EventCallback.Factory.Create<int>(this, CategoryListPageChanged));
                    builder.CloseComponent();
                }
                else if (!ListDataBound)
                {
                    builder.OpenComponent<WaitingDefault>(59);
                    builder.CloseComponent();
                }
                else
                {
                    builder.OpenComponent<NoDataDefault>(60);
                    builder.CloseComponent();
                }

                builder.CloseElement();
            }
            else
            {
                builder.OpenComponent<WaitingDefault>(61);
                builder.CloseComponent();
            }

            builder.CloseElement();
            builder.AddMarkupContent(62, "\r\n");

            builder.OpenComponent<AvConfirmationDialog>(63);
            // OnConfirm runs the delete. OnCancel only hides the dialog and leaves
            // selectedIdToDelete as it was.
            builder.AddAttribute(64, "OnConfirm", EventCallback.Factory.Create(this, DeleteItemConfirmed));
            builder.AddAttribute(65, "OnCancel", EventCallback.Factory.Create(this, () => { DeleteConfirmation.Hide(); }));
            builder.AddAttribute(66, "Title", SystemMessages.Message2001Title);
            builder.AddAttribute(67, "ChildContent", (RenderFragment)(dialogBuilder =>
            {
                dialogBuilder.AddContent(68, SystemMessages.Message2001);
            }));
            // Captured reference that DeleteItem uses to show the dialog and DeleteItemConfirmed
            // uses to hide it.
            builder.AddComponentReferenceCapture(69, value => DeleteConfirmation = (AvConfirmationDialog)value);
            builder.CloseComponent();
        }

    }
}
