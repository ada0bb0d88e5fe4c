/*
 * Renders the admin page that lists file manager items, filtered by root category and split into
 * pages, together with a form for inserting, viewing and editing an item and a confirmation dialog
 * for deletes. OnInitializedAsync sets up paging, loads the categories and fetches the first page
 * through GetDataList, which every later filter, page, delete or submit action calls again. The
 * list and form raise callbacks into ShowItem, EditItem and DeleteItem. The form also reports its
 * mode back into formMode, which Submit reads to choose between insert and edit. FullForm and
 * DeleteConfirmation are set only by reference capture during rendering, so the methods that use
 * them rely on an earlier render.
 */
using ObraZo.Orca.Client.Component.Core.List;
using ObraZo.Orca.Client.Component.Core.NoData;
using ObraZo.Orca.Client.Component.Core.PageHeader;
using ObraZo.Orca.Client.Component.General.FileManager;
using ObraZo.Orca.Client.Infrastructure.PageBase;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Layout;
using ObraZo.Orca.Client.Services.General;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.Helpers.Enum.General;
using ObraZo.Orca.Helpers.Infrastructure.Attributes;
using ObraZo.Orca.Translation;
using ObraZo.Orca.UI.Common;
using ObraZo.Orca.UI.Common.EnumDefintion;
using ObraZo.Orca.UI.Common.Skin;
using ObraZo.Orca.UI.Components.Alert;
using ObraZo.Orca.UI.Components.Button;
using ObraZo.Orca.UI.Components.DropDown;
using ObraZo.Orca.UI.Components.Pagination;
using ObraZo.Orca.UI.Components.Dialog;
using ObraZo.Orca.ViewModels.General.FileManager;
using ObraZo.Orca.ViewModels.General.Category;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using ObraZo.Orca.Client.Component.Core.Waiting;

namespace ObraZo.Orca.Client.Pages.Admin.General.FileManager
{
	[Roles(true, "TalvoVia", "FileManagerRole")]
	[Route("/admin/file-manager")]
	[Layout(typeof(AdminLayout))]
	public class Index : AdminPage
	{
		#region Service

		[Inject]
		FileManagerService FileManagerService { get; set; }

		[Inject]
		CategoryService CategoryService { get; set; }

		[Inject]
		WebAppSetting WebAppSetting { get; set; }

		#endregion

		/// <summary>
		/// Taken from the last non-null paged response and passed to AvPagination as the page
		/// count.
		/// </summary>
		int fileManagerTotalPages;

		/// <summary>
		/// Written only by the form's OnModeChanged callback, so it holds the enum's default until
		/// the form first reports a mode.
		/// </summary>
		FormEditorModeEnum formMode;
		/// <summary>
		/// Assigned by AddComponentReferenceCapture in BuildRenderTree and null before the first
		/// render.
		/// </summary>
		private FileManagerForm1 FullForm;
		private IList<CategoryViewModel> categotyList;
		private AvConfirmationDialog DeleteConfirmation;
		/// <summary>
		/// Holds the id between DeleteItem opening the dialog and DeleteItemConfirmed using it.
		/// Cancelling leaves the old id in place.
		/// </summary>
		private Guid selectedIdToDelete;
		/// <summary>
		/// -1 means no row is highlighted. The list component updates it through
		/// SelectedIndexChanged.
		/// </summary>
		private int selectedIndex = -1;
		/// <summary>
		/// Null until the first successful load. While it is null the page shows a waiting
		/// indicator instead of the list.
		/// </summary>
		private IList<FileManagerViewModel> DataItems { get; set; }
		private FileManagerViewModel SelectedDataItem { get; set; }

		Pagination pagination = new Pagination();
		/// <summary>
		/// Guid.Empty is the same value the category dropdown uses for its first item, and it is
		/// passed to the service unchanged.
		/// </summary>
		private Guid selectedCategoryId = Guid.Empty;

		/// <summary>
		/// Paging and the category list are set up before GetDataList because that call reads
		/// pagination and selectedCategoryId.
		/// </summary>
		protected override async Task OnInitializedAsync()
		{
			await base.OnInitializedAsync();
			pagination.PageNo = 1;
			pagination.PageSize = WebAppSetting.GeneralSettings.DefaultPageSize;

			categotyList = await CategoryService.GetRootCategoriesAsync(CategoryPartTypeEnum.FileManager);

			await GetDataList();
		}

		protected void HandleDataBound()
		{
			// Only marks the first category as selected for the dropdown's Selected flags. The
			// list is not fetched again, so it keeps whatever filter it was last loaded with.
			if (categotyList?.Count > 0) selectedCategoryId = categotyList[0].Id;
		}

		protected async Task FilterParentCategoryChanged(Guid id)
		{
			selectedCategoryId = id;
			// Going back to page 1 avoids asking for a page number the new filter may not have.
			pagination.PageNo = 1;
			await GetDataList();
		}

		protected void FormDataItemChanged(FileManagerViewModel e)
		{
			// A null item means the form was cleared, so the row highlight is removed too. A
			// non-null item leaves selectedIndex unchanged.
			if (e == null)
				selectedIndex = -1;
			SelectedDataItem = e;
		}

		protected async Task ShowItem(Guid Id)
		{
			SelectedDataItem = await FileManagerService.GetByIdAsync(Id);
		}

		protected async Task NewItem()
		{
			// Does not clear SelectedDataItem. It only switches the form to Insert and removes the
			// row highlight.
			await FullForm.ChangeMode(FormEditorModeEnum.Insert);
			selectedIndex = -1;
		}

		protected async Task EditItem(Guid Id)
		{
			SelectedDataItem = await FileManagerService.GetByIdAsync(Id);
			// Renders before the mode switch so that the form has the freshly loaded DataItem when
			// it enters Edit.
			StateHasChanged();
			await FullForm.ChangeMode(FormEditorModeEnum.Edit);
		}

		protected async Task DeleteItem(Guid Id)
		{
			selectedIdToDelete = Id;
			// Used by both the form and the list. The delete itself waits for the dialog's
			// OnConfirm.
			await DeleteConfirmation.Show();
		}

		protected async Task DeleteItemConfirmed()
		{
			// The list is reloaded and the selection cleared only when the service reports
			// success. The dialog is hidden either way.
			if (await FileManagerService.DeleteAsync(selectedIdToDelete))
			{
				await GetDataList();
				// For example, if page 3 held one item and it was deleted, the reload returns an
				// empty page 3, so PageNo drops to 2 and the list is fetched again. A null
				// DataItems does not match because the comparison is then false.
				if (DataItems?.Count == 0 && pagination.PageNo > 1)
				{
					pagination.PageNo--;
					await GetDataList();
				}
				SelectedDataItem = null;
				selectedIndex = -1;
			}
			DeleteConfirmation.Hide();
		}

		protected void CancelDelete()
		{
			// Clears the row highlight as well as hiding the dialog. The dialog's own OnCancel
			// lambda only hides it.
			selectedIndex = -1;
			DeleteConfirmation.Hide();
		}

		protected async Task FileManagerListPageChanged(int newPageIndex)
		{
			// The index from AvPagination is used directly as the page number.
			pagination.PageNo = newPageIndex;
			await GetDataList();
		}

		protected async Task Submit(FileManagerViewModel e)
		{
			SelectedDataItem = e;

			// formMode is only set through the form's OnModeChanged callback; any mode other than
			// Insert is submitted as an edit.
			if (formMode == FormEditorModeEnum.Insert)
			{
				FileManagerViewModel result = await FileManagerService.InsertAsync(SelectedDataItem);
				// A null result counts as failure: SelectedDataItem is kept and the form keeps its
				// current mode.
				if (result != null)
				{
					SelectedDataItem = result;
					await FullForm.ChangeMode(FormEditorModeEnum.View);
					await GetDataList();
				}
			}
			else
			{
				// Same rule as insert: a null result leaves the form in its current mode and the
				// list is not reloaded.
				FileManagerViewModel result = await FileManagerService.EditAsync(SelectedDataItem);
				if (result != null)
				{
					SelectedDataItem = result;
					await FullForm.ChangeMode(FormEditorModeEnum.View);
					await GetDataList();
				}
			}

		}

		private async Task GetDataList()
		{
			PaginatedResponse<IList<FileManagerViewModel>> filteredDataItems = new PaginatedResponse<IList<FileManagerViewModel>>();
			filteredDataItems = await FileManagerService.GetPaginatedWithCategoryAndFilterAsync(pagination, selectedCategoryId, null);
			// A null response keeps the previous DataItems and page count. The render request
			// below still runs.
			if (filteredDataItems != null)
			{
				DataItems = filteredDataItems.Data;
				fileManagerTotalPages = filteredDataItems.TotalPages;
			}
			// Needed because this is reached from async handlers after awaits, where a re-render
			// is not otherwise guaranteed at this point.
			StateHasChanged();
		}

		#region Render

		/// <summary>
		/// Sequence numbers are fixed constants, because Blazor diffs the render tree by them. Each
		/// number must stay unique within this method and must not depend on runtime values.
		/// </summary>
		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			builder.OpenElement(0, "div");
			builder.AddAttribute(1, "class", "container-lg pos-relative");

			builder.OpenComponent<AdminPageHeaderDefault>(2);
			builder.AddAttribute(3, "PageTitle", DataDictionary.FileManager);
			builder.AddAttribute(4, "PageDescription", DataDictionary.FileManagerDesc);
			builder.CloseComponent();

			builder.OpenComponent<FileManagerForm1>(5);
			builder.AddAttribute(6, "DataItem", SelectedDataItem);
			builder.AddAttribute(7, "CategoryList", categotyList);
			builder.AddAttribute(8, "DataItemChanged", EventCallback.Factory.Create<FileManagerViewModel>(this, FormDataItemChanged));
			builder.AddAttribute(9, "OnItemDeleting", EventCallback.Factory.Create<Guid>(this, DeleteItem));
			builder.AddAttribute(10, "OnModeChanged", EventCallback.Factory.Create<FormEditorModeEnum>(this, mode => { formMode = mode; }));
			builder.AddAttribute(11, "OnValidSubmit", EventCallback.Factory.Create<FileManagerViewModel>(this, Submit));
			builder.AddComponentReferenceCapture(12, value => FullForm = (FileManagerForm1)value);
			builder.CloseComponent();

			// Three display states: null shows a waiting indicator, an empty list shows the header
			// with a no-data notice, and any items show the list plus pagination.
			if (DataItems != null)
			{
				builder.OpenElement(13, "div");
				builder.AddAttribute(14, "class", "av-data-list");

				builder.OpenComponent<ListHeader1>(15);
				builder.AddAttribute(16, "TitleColCssClass", "col-12 col-sm-6");
				builder.AddAttribute(17, "ActionColCssClass", "col-12 col-sm-6");
				builder.AddAttribute(18, "ChildContent", (RenderFragment)RenderListHeader);
				builder.CloseComponent();

				if (DataItems.Count > 0)
				{
					builder.OpenComponent<FileManagerList1>(19);
					// ToList hands the list component a new List instance on every render.
					builder.AddAttribute(20, "DataItems", DataItems.ToList());
					builder.AddAttribute(21, "OnSelectedItemIdChanged", EventCallback.Factory.Create<Guid>(this, ShowItem));
					builder.AddAttribute(22, "OnItemDeleting", EventCallback.Factory.Create<Guid>(this, DeleteItem));
					builder.AddAttribute(23, "OnItemEdit", EventCallback.Factory.Create<Guid>(this, EditItem));
					builder.AddAttribute(24, "SelectedIndex", selectedIndex);
					builder.AddAttribute(25, "SelectedIndexChanged", EventCallback.Factory.Create<int>(this, index => { selectedIndex = index; }));
					builder.CloseComponent();

					builder.OpenComponent<AvPagination>(26);
					builder.AddAttribute(27, "CurrentPage", pagination.PageNo);
					builder.AddAttribute(28, "TotalPages", fileManagerTotalPages);
					builder.AddAttribute(29, "SelectedPageChanged", EventCallback.Factory.Create<int>(this, FileManagerListPageChanged));
					builder.CloseComponent();
				}
				else
				{
					builder.OpenComponent<NoDataDefault>(30);
					builder.CloseComponent();
				}

				builder.CloseElement();
			}
			else
			{
				builder.OpenComponent<WaitingDefault>(31);
				builder.CloseComponent();
			}

			builder.AddMarkupContent(32, "<br>");

			builder.OpenComponent<AvAlert>(33);
			builder.AddAttribute(34, "Title", DataDictionary.Guide);
			builder.AddAttribute(35, "Theme", (ThemeTypeEnum?)ThemeTypeEnum.Info);
			builder.AddAttribute(36, "ChildContent", (RenderFragment)RenderGuideTable);
			builder.CloseComponent();

			builder.OpenComponent<AvAlert>(37);
			builder.AddAttribute(38, "Title", DataDictionary.Example);
			builder.AddAttribute(39, "Theme", (ThemeTypeEnum?)ThemeTypeEnum.Info);
			builder.AddAttribute(40, "ChildContent", (RenderFragment)RenderExampleTable);
			builder.CloseComponent();

			builder.CloseElement();

			builder.OpenComponent<AvConfirmationDialog>(41);
			builder.AddAttribute(42, "OnConfirm", EventCallback.Factory.Create(this, DeleteItemConfirmed));
			// Cancelling from the dialog only hides it and leaves selectedIndex and
			// selectedIdToDelete as they are.
			builder.AddAttribute(43, "OnCancel", EventCallback.Factory.Create(this, () => DeleteConfirmation.Hide()));
			builder.AddAttribute(44, "Title", SystemMessages.Message2001Title);
			builder.AddAttribute(45, "ChildContent", (RenderFragment)(content => content.AddContent(0, SystemMessages.Message2001)));
			builder.AddComponentReferenceCapture(46, value => DeleteConfirmation = (AvConfirmationDialog)value);
			builder.CloseComponent();
		}

		private void RenderListHeader(RenderTreeBuilder builder)
		{
			builder.OpenElement(0, "div");
			builder.AddAttribute(1, "class", "row mx-0");

			builder.OpenElement(2, "div");
			builder.AddAttribute(3, "class", "col-12 col-sm-6 col-md-8 col-lg-9");
			builder.OpenComponent<AvDropdown<CategoryViewModel, Guid>>(4);
			builder.AddAttribute(5, "DataItems", categotyList);
			builder.AddAttribute(6, "FirstItemText", DataDictionary.All);
			// The string form of Guid.Empty, the same value selectedCategoryId starts with.
			builder.AddAttribute(7, "FirstItemValue", Guid.Empty.ToString());
			builder.AddAttribute(8, "DataBound", EventCallback.Factory.Create(this, HandleDataBound));
			builder.AddAttribute(9, "SelectedValueChanged", EventCallback.Factory.Create<Guid>(this, FilterParentCategoryChanged));
			builder.AddAttribute(10, "ItemTemplate", (RenderFragment<CategoryViewModel>)(Category => item =>
			{
				item.OpenComponent<AvDropdownItem>(0);
				item.AddAttribute(1, "Text", Category.Title);
				item.AddAttribute(2, "Value", Category.Id);
				// Recomputed on each render, so HandleDataBound or a filter change moves the
				// Selected flag to the matching category.
				item.AddAttribute(3, "Selected", selectedCategoryId == Category.Id);
				item.CloseComponent();
			}));
			builder.CloseComponent();
			builder.CloseElement();

			builder.OpenElement(11, "div");
			builder.AddAttribute(12, "class", "col-12 col-sm-6 col-md-4 col-lg-3");
			builder.OpenComponent<AvNewButton>(13);
			builder.AddAttribute(14, "OnClick", EventCallback.Factory.Create<EventArgs>(this, NewItem));
			builder.AddAttribute(15, "FullWidth", true);
			builder.CloseComponent();
			builder.CloseElement();

			builder.CloseElement();
		}

		private void RenderGuideTable(RenderTreeBuilder builder)
		{
			builder.OpenElement(0, "table");
			builder.AddAttribute(1, "class", "table table-sm table-striped");

			builder.OpenElement(2, "thead");
			builder.AddAttribute(3, "class", "table-dark");
			builder.OpenElement(4, "tr");
			builder.OpenElement(5, "td");
			builder.AddContent(6, DataDictionary.Class);
			builder.CloseElement();
			builder.OpenElement(7, "td");
			builder.AddContent(8, DataDictionary.Explanation);
			builder.CloseElement();
			builder.CloseElement();
			builder.CloseElement();

			builder.OpenElement(9, "tbody");
			// Each row uses its base number through base+4, for example 20 to 24, so bases spaced
			// 10 apart never share a sequence number.
			RenderGuideRow(builder, 10, "w-25", DataDictionary.FileExplorerExplanation1);
			RenderGuideRow(builder, 20, "w-50", DataDictionary.FileExplorerExplanation2);
			RenderGuideRow(builder, 30, "w-75", DataDictionary.FileExplorerExplanation3);
			RenderGuideRow(builder, 40, "w-100", DataDictionary.FileExplorerExplanation4);
			RenderGuideRow(builder, 50, "p-(1 to 5)", DataDictionary.FileExplorerExplanation5);
			builder.CloseElement();

			builder.CloseElement();
		}

		/// <summary>
		/// Writes one table row with the given CSS class text in the first cell and its explanation
		/// in the second.
		/// </summary>
		private static void RenderGuideRow(RenderTreeBuilder builder, int sequence, string cssClass, string explanation)
		{
			builder.OpenElement(sequence, "tr");
			builder.OpenElement(sequence + 1, "td");
			builder.AddContent(sequence + 2, cssClass);
			builder.CloseElement();
			builder.OpenElement(sequence + 3, "td");
			builder.AddContent(sequence + 4, explanation);
			builder.CloseElement();
			builder.CloseElement();
		}

		private void RenderExampleTable(RenderTreeBuilder builder)
		{
			builder.OpenElement(0, "table");
			builder.AddAttribute(1, "class", "table table-sm table-striped");

			builder.OpenElement(2, "thead");
			builder.AddAttribute(3, "class", "table-dark");
			builder.OpenElement(4, "tr");
			builder.OpenElement(5, "td");
			builder.AddContent(6, DataDictionary.Number);
			builder.CloseElement();
			builder.OpenElement(7, "td");
			builder.AddContent(8, DataDictionary.Example);
			builder.CloseElement();
			builder.CloseElement();
			builder.CloseElement();

			// Added as raw markup, so the braces and quotes are emitted as written and not
			// escaped.
			builder.AddMarkupContent(9, "<tbody><tr><td>1</td><td class=\"ltrtext\">{123456}.{w-75}</td></tr><tr><td>2</td><td class=\"ltrtext\">{123456}.{p-3}</td></tr></tbody>");

			builder.CloseElement();
		}

		#endregion
	}
}
