/*
 * Admin page that lists the documents of one selected document type with paging, and hosts a form
 * for viewing, inserting and editing them, plus a confirmation dialog for deletes. The type
 * dropdown drives the list: its first data-bound value triggers the initial fetch, and a change of
 * value clears the list, returns to page 1 and fetches again. Every fetch goes through GetData,
 * which stores the page of items and the total page count and recomputes the New button's state.
 * The form reports its mode back through a callback into formMode, which Submit uses to choose
 * between insert and edit, and which the header uses to lock the type filter while the form is
 * open.
 */
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.Helpers.Enum;
using ObraZo.Orca.Helpers.Enum.Custom;
using ObraZo.Orca.Helpers.Infrastructure.Attributes;
using ObraZo.Orca.Helpers.Utility;
using ObraZo.Orca.UI.Common.EnumDefintion;
using ObraZo.Orca.ViewModels.Custom.DocumentManager;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ObraZo.Orca.Client.Pages.Admin.Custom.DocumentManager;

[Roles(true, "TalvoVia", "DocumentManagerRole")]
[Route("/admin/document-manager")]
[Layout(typeof(Layout.AdminLayout))]
public class Index : Infrastructure.PageBase.AdminPage
{
	#region Injects

	[Inject] private Services.Custom.DocumentManagerService DocumentManagerService { get; set; } = null!;
	[Inject] private Infrastructure.Setting.WebAppSetting WebAppSetting { get; set; } = null!;

	#endregion

	#region Variables

	/// <summary>
	/// Null until the first fetch returns, and the render shows a waiting indicator while it is
	/// null.
	/// </summary>
	private IList<DocumentManagerViewModel>? DataItems { get; set; } = null;
	private int DocumentManagerTotalPages = 0;
	private int selectedIndex = -1;
	private Pagination pagination = new();
	private DocumentManagerViewModel? SelectedDataItem { get; set; } = null;
	private FormEditorModeEnum formMode = FormEditorModeEnum.None;
	private Component.Custom.DocumentManager.DocumentManagerForm1 FullForm = default!;
	private DocumentManagerEnum selecetedTypeEnum = DocumentManagerEnum.Default;
	/// <summary>
	/// Set once a fetch for the current type has returned, so the render can tell an empty result
	/// (no-data panel) apart from a list that is still loading.
	/// </summary>
	private bool ListDataBound = false;
	/// <summary>
	/// Passed to the New button as its Disabled value, so true disables the button.
	/// </summary>
	private bool EnableInsert = true;
	private UI.Components.Dialog.AvConfirmationDialog DeleteConfirmation = default!;
	/// <summary>
	/// Holds the id between DeleteItem opening the dialog and DeleteItemConfirmed deleting it.
	/// </summary>
	private Guid selectedIdToDelete = Guid.Empty;
	#endregion

	#region Methods

	protected override async Task OnInitializedAsync()
	{
		await base.OnInitializedAsync();

		// No data is fetched here; the first fetch comes from the dropdown's DataBound callback
		// once it reports a type.
		pagination.PageNo = 1;
		pagination.PageSize = WebAppSetting.GeneralSettings.DefaultPageSize;
	}

	protected async Task DocumentDataBound(DocumentManagerEnum e)
	{
		// The dropdown is built anew whenever the form closes and reports its first type again;
		// the type already listed stays.
		if (ListDataBound)
			return;
		selecetedTypeEnum = e;
		await GetData();
		ListDataBound = true;
	}

	protected async Task FilterEnumChanged(DocumentManagerEnum e)
	{
		selectedIndex = -1;
		SelectedDataItem = null;
		// Clearing the list and resetting ListDataBound makes the render show the waiting
		// indicator, not the previous type's rows, until the new page arrives.
		DataItems?.Clear();
		selecetedTypeEnum = e;
		ListDataBound = false;
		pagination.PageNo = 1;
		await GetData();
		SetEnableNewButton();
	}

	protected void FormDataItemChanged(DocumentManagerViewModel? e)
	{
		// A null item from the form also drops the row selection.
		if (e is null) { selectedIndex = -1; }
		SelectedDataItem = e;
	}
	protected async Task ShowItem(Guid Id)
	{
		SelectedDataItem = await DocumentManagerService.GetByIdAsync(Id);
	}
	protected async Task NewItem()
	{
		await FullForm.ChangeMode(FormEditorModeEnum.Insert);
		selectedIndex = -1;
	}
	protected async Task EditItem(Guid Id)
	{
		// The item is fetched again by id, not taken from the list row.
		SelectedDataItem = await DocumentManagerService.GetByIdAsync(Id);
		// Requests a render so the form is given the fetched item before it is switched to edit
		// mode.
		StateHasChanged();
		await FullForm.ChangeMode(FormEditorModeEnum.Edit);
	}
	protected async Task DeleteItem(Guid Id)
	{
		selectedIdToDelete = Id;
		await DeleteConfirmation.Show();
	}

	protected async Task DeleteItemConfirmed()
	{
		if (await DocumentManagerService.DeleteAsync(selectedIdToDelete))
		{
			await GetData();
			// If the deleted row was the only one on its page, the list steps back one page, e.g.
			// page 3 comes back empty, so page 2 is loaded instead; page 1 is never stepped below.
			if (DataItems?.Count == 0 && pagination.PageNo > 1)
			{
				pagination.PageNo--;
				await GetData();
			}
			SelectedDataItem = null;
			selectedIndex = -1;
		}
		// The dialog closes whether or not the delete succeeded; on failure the list and selection
		// are left as they were.
		DeleteConfirmation.Hide();
	}

	protected async Task DocumentManagerListPageChanged(int newPageIndex)
	{
		pagination.PageNo = newPageIndex;
		await GetData();
	}

	protected async Task Submit(DocumentManagerViewModel e)
	{
		SelectedDataItem = e;

		// formMode is kept current by the form's OnModeChanged callback; any mode other than
		// Insert is sent to EditAsync.
		if (formMode == FormEditorModeEnum.Insert)
		{
			var saved = await DocumentManagerService.InsertAsync(SelectedDataItem);
			// On a failed save the form keeps its mode and SelectedDataItem keeps the submitted
			// values.
			if (saved is not null)
			{
				SelectedDataItem = saved;
				await FullForm!.ChangeMode(FormEditorModeEnum.None);
				await GetData();
			}

		}
		else
		{
			var saved = await DocumentManagerService.EditAsync(SelectedDataItem);

			if (saved is not null)
			{
				SelectedDataItem = saved;
				await FullForm!.ChangeMode(FormEditorModeEnum.None);
				await GetData();
			}
		}
	}

	#endregion

	#region Utilities

	private async Task GetData()
	{
		PaginatedResponse<IList<DocumentManagerViewModel>?>? Result = new PaginatedResponse<IList<DocumentManagerViewModel>?>();

		Result = await DocumentManagerService.GetPaginatedAsync(pagination, selecetedTypeEnum);

		// A null response leaves the previous items, page count and ListDataBound unchanged.
		if (Result is not null)
		{
			DataItems = Result.Data;
			DocumentManagerTotalPages = Result.TotalPages;
			ListDataBound = true;
		}

		SetEnableNewButton();

		// Called from event handlers and callbacks alike, so the page rerenders after every fetch.
		StateHasChanged();
	}
	private void SetEnableNewButton()
	{
		// With a list loaded, the result is true only when the type does not allow multiple
		// documents and exactly one is listed, e.g. a single-document type with one row disables
		// New; with no list yet it is true as well.
		EnableInsert = DataItems is not null ? !DocumentManagerHelper.IsMultipleAllowed(selecetedTypeEnum) && DataItems.Count == 1 : true;
	}

	#endregion

	#region Render

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "container-lg pos-relative");

		builder.OpenComponent<Component.Core.PageHeader.AdminPageHeaderDefault>(2);
		builder.AddAttribute(3, "PageTitle", Translation.DataDictionary.Document);
		builder.AddAttribute(4, "PageDescription", Translation.DataDictionary.DocumentManager);
		builder.CloseComponent();

		// The form receives the selected item and type, and reports item changes, delete requests,
		// mode changes and valid submits back to this page; the captured reference is what
		// NewItem, EditItem and Submit call ChangeMode on.
		builder.OpenComponent<Component.Custom.DocumentManager.DocumentManagerForm1>(6);
		builder.AddAttribute(7, "DataItem", SelectedDataItem);
		builder.AddAttribute(8, "DataItemChanged", EventCallback.Factory.Create<DocumentManagerViewModel>(this, FormDataItemChanged));
		builder.AddAttribute(9, "OnItemDeleting", EventCallback.Factory.Create<Guid>(this, DeleteItem));
		builder.AddAttribute(10, "OnModeChanged", EventCallback.Factory.Create<FormEditorModeEnum>(this, (FormEditorModeEnum e) => { formMode = e; }));
		builder.AddAttribute(11, "OnValidSubmit", EventCallback.Factory.Create<DocumentManagerViewModel>(this, Submit));
		builder.AddAttribute(12, "SelectedDocumentManager", selecetedTypeEnum);
		builder.AddComponentReferenceCapture(13, value => FullForm = (Component.Custom.DocumentManager.DocumentManagerForm1)value);
		builder.CloseComponent();

		builder.OpenElement(15, "div");
		builder.AddAttribute(16, "class", "av-data-list mt-3");

		builder.OpenComponent<UI.Components.Table.AvTableHeader>(17);
		builder.AddAttribute(18, "TitleColCssClass", "col-12 col-sm-6");
		builder.AddAttribute(19, "ActionColCssClass", "col-12 col-sm-6");
		builder.AddAttribute(20, "ChildContent", (RenderFragment)(header =>
		{
			header.OpenElement(21, "div");
			header.AddAttribute(22, "class", "row mx-0");

			header.OpenElement(23, "div");
			header.AddAttribute(24, "class", "col-12 col-sm-6 col-md-8 col-lg-9");
			// While the form is open the filter is shown as read-only text of the current type, so
			// the listed type cannot change mid-edit; closing the form builds the dropdown again.
			if (formMode == FormEditorModeEnum.None)
			{
				header.OpenComponent<UI.Components.DropDown.AvEnumDropdown<DocumentManagerEnum, byte>>(25);
				header.AddAttribute(26, "RemoveValue", (byte?)0);
				header.AddAttribute(27, "DataBound", EventCallback.Factory.Create<DocumentManagerEnum>(this, DocumentDataBound));
				header.AddAttribute(28, "SelectedValueChanged", EventCallback.Factory.Create<DocumentManagerEnum>(this, FilterEnumChanged));
				header.CloseComponent();
			}
			else
			{
				header.OpenElement(29, "div");
				header.AddAttribute(30, "class", "mb-3");
				header.OpenElement(31, "div");
				header.AddAttribute(32, "class", "form-control");
				header.AddContent(33, Assistant.EnumUtility.GetDisplayName<DocumentManagerEnum>(selecetedTypeEnum));
				header.CloseElement();
				header.CloseElement();
			}
			header.CloseElement();

			header.OpenElement(35, "div");
			header.AddAttribute(36, "class", "col-12 col-sm-6 col-md-4 col-lg-3");
			header.OpenComponent<UI.Components.Button.AvNewButton>(37);
			header.AddAttribute(38, "OnClick", EventCallback.Factory.Create<EventArgs>(this, NewItem));
			header.AddAttribute(39, "FullWidth", true);
			header.AddAttribute(40, "Disabled", EnableInsert);
			header.CloseComponent();
			header.CloseElement();

			header.CloseElement();
		}));
		builder.CloseComponent();

		// Three states: rows with a pager; waiting, for a null list or an empty one before the
		// current fetch returns; and no data, for an empty list after a fetch.
		if (DataItems is not null)
		{
			if (DataItems.Count > 0)
			{
				builder.OpenComponent<UI.Components.Table.AvTable<DocumentManagerViewModel>>(41);
				builder.AddAttribute(42, "DataItems", DataItems.ToList());
				builder.AddAttribute(43, "OnItemView", EventCallback.Factory.Create<Guid>(this, ShowItem));
				builder.AddAttribute(44, "OnItemEdit", EventCallback.Factory.Create<Guid>(this, EditItem));
				builder.AddAttribute(45, "OnItemDeleting", EventCallback.Factory.Create<Guid>(this, DeleteItem));
				builder.AddAttribute(46, "HeaderTemplate", (RenderFragment)(head =>
				{
					head.OpenComponent<UI.Components.Table.AvTableHead>(47);
					head.AddAttribute(48, "Text", Translation.DataDictionary.Title);
					head.CloseComponent();
				}));
				builder.AddAttribute(49, "ItemTemplate", (RenderFragment<DocumentManagerViewModel>)(documentManager => row =>
				{
					row.OpenComponent<UI.Components.Table.AvTableCol>(50);
					row.AddAttribute(51, "Text", documentManager.Title);
					row.CloseComponent();

					row.OpenComponent<UI.Components.Table.AvTableCol>(53);
					row.AddAttribute(54, "CssClass", "action-col-sm center");
					row.AddAttribute(55, "ChildContent", (RenderFragment)(cell =>
					{
						// An icon is shown only for documents with an attachment, its URL built
						// from the attachment's data and the configured small-icon path.
						if (documentManager.FileAttachment is not null)
						{
							cell.OpenElement(56, "img");
							cell.AddAttribute(57, "src", UI.Common.Utility.WebAssistant.GetIconUrlByPath(documentManager.FileAttachment.Data, WebAppSetting.GeneralSettings.SmallIconPath));
							cell.CloseElement();
						}
					}));
					row.CloseComponent();
				}));
				builder.CloseComponent();

				builder.OpenComponent<UI.Components.Pagination.AvPagination>(59);
				// The pager shows the stored page number and page count from the last successful
				// fetch, and a page change triggers a new fetch for that page.
				builder.AddAttribute(60, "CurrentPage", pagination.PageNo);
				builder.AddAttribute(61, "TotalPages", DocumentManagerTotalPages);
				builder.AddAttribute(62, "SelectedPageChanged", EventCallback.Factory.Create<int>(this, DocumentManagerListPageChanged));
				builder.CloseComponent();
			}
			else if (!ListDataBound)
			{
				builder.OpenComponent<Component.Core.Waiting.WaitingDefault>(63);
				builder.CloseComponent();
			}
			else
			{
				builder.OpenComponent<Component.Core.NoData.NoDataDefault>(64);
				builder.CloseComponent();
			}
		}
		else
		{
			builder.OpenComponent<Component.Core.Waiting.WaitingDefault>(65);
			builder.CloseComponent();
		}

		builder.CloseElement();
		builder.CloseElement();

		// The captured dialog reference is used by DeleteItem and DeleteItemConfirmed; cancelling
		// only hides the dialog and leaves selectedIdToDelete as it was.
		builder.OpenComponent<UI.Components.Dialog.AvConfirmationDialog>(67);
		builder.AddAttribute(68, "OnConfirm", EventCallback.Factory.Create(this, DeleteItemConfirmed));
		builder.AddAttribute(69, "OnCancel", EventCallback.Factory.Create(this, () => { DeleteConfirmation.Hide(); }));
		builder.AddAttribute(70, "Title", Translation.SystemMessages.Message2001Title);
		builder.AddAttribute(71, "ChildContent", (RenderFragment)(content =>
		{
			content.AddContent(72, Translation.SystemMessages.Message2001);
		}));
		builder.AddComponentReferenceCapture(73, value => DeleteConfirmation = (UI.Components.Dialog.AvConfirmationDialog)value);
		builder.CloseComponent();
	}

	#endregion
}
