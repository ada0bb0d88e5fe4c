/*
 * Shows an admin page that lists portal landing entries one page at a time and lets the user add,
 * edit or delete them. The markup is built by hand in BuildRenderTree. GetData loads a page from
 * PortalLandingService into DataItems and the total page count, which the table and pager then
 * show. The form component sends its mode changes and edited items back through callbacks. The
 * form and the confirmation dialog are reached through references captured during rendering, so
 * the handlers that call them need at least one render to have happened.
 */
#region using ...

using ObraZo.Orca.Client.Component.Core.NoData;
using ObraZo.Orca.Client.Component.Core.PageHeader;
using ObraZo.Orca.Client.Component.Core.Waiting;
using ObraZo.Orca.Client.Component.General.PortalLanding;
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
using ObraZo.Orca.UI.Components.Pagination;
using ObraZo.Orca.UI.Components.Table;
using ObraZo.Orca.UI.Components.Viewer;
using ObraZo.Orca.ViewModels.General.PortalLanding;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

#endregion

namespace ObraZo.Orca.Client.Pages.Admin.General.PortalLanding;

[Route("/admin/portal-landing")]
[Roles(true, "PortalLandingRole")]
[Layout(typeof(AdminLayout))]
public class PortalLandingPage : AdminPage
{
	/// <summary>
	/// Total page count from the last non-null paged response. It is passed to the pager as
	/// TotalPages.
	/// </summary>
	private int portalLandingTotalPages;

	/// <summary>
	/// Copy of the form's current mode, updated by the OnModeChanged callback. Submit reads it to
	/// choose between inserting and editing.
	/// </summary>
	private FormEditorModeEnum formMode;

	private PortalLandingForm1 FullForm;

	private AvConfirmationDialog DeleteConfirmation;

	/// <summary>
	/// Holds the id chosen in DeleteItem while the dialog is open, so DeleteItemConfirmed knows
	/// which entry to remove.
	/// </summary>
	private Guid selectedIdToDelete;

	private Pagination pagination = new Pagination();

	private int selectedIndex = -1;

	[Inject]
	private PortalLandingService PortalLandingService { get; set; }

	[Inject]
	private WebAppSetting WebAppSetting { get; set; }

	private IList<PortalLandingViewModel> DataItems { get; set; }

	private PortalLandingViewModel SelectedDataItem { get; set; }

	protected override async Task OnInitializedAsync()
	{
		await base.OnInitializedAsync();
		// The first fetch always starts on page 1, using the default page size from the app
		// settings.
		pagination.PageNo = 1;
		pagination.PageSize = WebAppSetting.GeneralSettings.DefaultPageSize;
		await GetData();
	}

	protected void FormDataItemChanged(PortalLandingViewModel e)
	{
		// When the form reports a null item, the selection index is cleared as well as the
		// selected item.
		if (e == null)
		{
			selectedIndex = -1;
		}
		SelectedDataItem = e;
	}

	protected async Task ShowItem(Guid Id)
	{
		SelectedDataItem = await PortalLandingService.GetByIdAsync(Id);
	}

	protected async Task NewItem()
	{
		await FullForm.ChangeMode(FormEditorModeEnum.Insert);
		selectedIndex = -1;
	}

	protected async Task EditItem(Guid Id)
	{
		SelectedDataItem = await PortalLandingService.GetByIdAsync(Id);
		// Asks for a render with the fetched item before the form is switched to edit mode, so the
		// form is bound to the new item.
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
		// If the service reports failure, the list and selection are left as they were. The dialog
		// is hidden in both cases.
		if (await PortalLandingService.DeleteAsync(selectedIdToDelete))
		{
			await GetData();
			// If the delete emptied the current page, the page goes back by one and data is
			// fetched again. For example, deleting the only row on page 3 shows page 2. If
			// DataItems is null, the null-conditional comparison is false and no second fetch
			// happens.
			if (DataItems?.Count == 0 && pagination.PageNo > 1)
			{
				pagination.PageNo--;
				await GetData();
			}
			SelectedDataItem = null;
			selectedIndex = -1;
		}
		DeleteConfirmation.Hide();
	}

	protected void CancelDelete()
	{
		selectedIndex = -1;
		DeleteConfirmation.Hide();
	}

	protected async Task ListPageChanged(int newPageIndex)
	{
		pagination.PageNo = newPageIndex;
		await GetData();
	}

	protected async Task Submit(PortalLandingViewModel e)
	{
		SelectedDataItem = e;
		// Any mode other than Insert goes to EditAsync. In both branches a null result keeps the
		// form open and skips the refresh.
		if (formMode == FormEditorModeEnum.Insert)
		{
			if ((await PortalLandingService.InsertAsync(SelectedDataItem)) != null)
			{
				await FullForm.ChangeMode(FormEditorModeEnum.None);
				await GetData();
			}
		}
		else if ((await PortalLandingService.EditAsync(SelectedDataItem)) != null)
		{
			await FullForm.ChangeMode(FormEditorModeEnum.None);
			await GetData();
		}
	}

	private async Task GetData()
	{
		PaginatedResponse<IList<PortalLandingViewModel>> response = new PaginatedResponse<IList<PortalLandingViewModel>>();
		// The response created above is always replaced by the service result.
		response = await PortalLandingService.GetPaginatedAsync(pagination);
		// A null response keeps the previous list and page count but still triggers a render.
		if (response != null)
		{
			DataItems = response.Data;
			portalLandingTotalPages = response.TotalPages;
		}
		StateHasChanged();
	}

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		// Sequence numbers are fixed literals for each call site, so Blazor's diffing can match
		// frames between renders. They must stay constant and unique within each builder.
		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "container-lg pos-relative");

		builder.OpenComponent<AdminPageHeaderDefault>(2);
		builder.AddAttribute(3, "PageTitle", DataDictionary.PortalLanding);
		builder.AddAttribute(4, "PageDescription", DataDictionary.PortalLandingDesc);
		builder.CloseComponent();
		builder.AddMarkupContent(5, "\r\n\r\n    ");

		builder.OpenComponent<PortalLandingForm1>(6);
		builder.AddAttribute(7, "DataItem", SelectedDataItem);
		builder.AddAttribute(8, "OnValidSubmit", EventCallback.Factory.Create<PortalLandingViewModel>(this, Submit));
		builder.AddAttribute(9, "DataItemChanged", EventCallback.Factory.Create<PortalLandingViewModel>(this, FormDataItemChanged));
		builder.AddAttribute(10, "OnItemDeleting", EventCallback.Factory.Create<Guid>(this, DeleteItem));
		builder.AddAttribute(11, "OnModeChanged", EventCallback.Factory.Create<FormEditorModeEnum>(this, mode => { formMode = mode; }));
		builder.AddComponentReferenceCapture(12, value => FullForm = (PortalLandingForm1)value);
		builder.CloseComponent();

		// While DataItems is null, before the first successful fetch, a waiting indicator is
		// shown. An empty list shows the no-data component instead.
		if (DataItems != null)
		{
			builder.OpenElement(13, "div");
			builder.AddAttribute(14, "class", "av-data-list mt-3");

			builder.OpenComponent<AvTableHeader>(15);
			builder.AddAttribute(16, "ChildContent", (RenderFragment)(headerBuilder =>
			{
				headerBuilder.OpenComponent<AvNewButton>(17);
				headerBuilder.AddAttribute(18, "OnClick", EventCallback.Factory.Create<EventArgs>(this, NewItem));
				headerBuilder.CloseComponent();
			}));
			builder.CloseComponent();

			if (DataItems.Count > 0)
			{
				builder.OpenComponent<AvTable<PortalLandingViewModel>>(19);
				// The table receives a new List built from DataItems, not DataItems itself.
				builder.AddAttribute(20, "DataItems", DataItems.ToList());
				builder.AddAttribute(21, "OnItemView", EventCallback.Factory.Create<Guid>(this, ShowItem));
				builder.AddAttribute(22, "OnItemEdit", EventCallback.Factory.Create<Guid>(this, EditItem));
				builder.AddAttribute(23, "OnItemDeleting", EventCallback.Factory.Create<Guid>(this, DeleteItem));
				builder.AddAttribute(24, "HeaderTemplate", (RenderFragment)(headBuilder =>
				{
					headBuilder.OpenComponent<AvTableHead>(25);
					headBuilder.AddAttribute(26, "Text", DataDictionary.Title);
					headBuilder.CloseComponent();
					headBuilder.AddMarkupContent(27, "\r\n\t\t                ");
					headBuilder.OpenComponent<AvTableHead>(28);
					headBuilder.AddAttribute(29, "Text", DataDictionary.IsActive);
					headBuilder.CloseComponent();
				}));
				// Each row renders two cells, the title and a boolean view of IsActive. These
				// match the two header columns above, so adding a column means changing both
				// templates.
				builder.AddAttribute(30, "ItemTemplate", (RenderFragment<PortalLandingViewModel>)(portalLanding => rowBuilder =>
				{
					rowBuilder.OpenComponent<AvTableCol>(31);
					rowBuilder.AddAttribute(32, "Text", portalLanding.Title);
					rowBuilder.CloseComponent();
					rowBuilder.AddMarkupContent(33, "\r\n                        ");
					rowBuilder.OpenComponent<AvTableCol>(34);
					rowBuilder.AddAttribute(35, "CssClass", "center");
					rowBuilder.AddAttribute(36, "ChildContent", (RenderFragment)(cellBuilder =>
					{
						cellBuilder.OpenComponent<AvBooleanView>(37);
						cellBuilder.AddAttribute(38, "Value", portalLanding.IsActive);
						cellBuilder.CloseComponent();
					}));
					rowBuilder.CloseComponent();
				}));
				builder.CloseComponent();
				builder.AddMarkupContent(39, "\r\n                ");

				builder.OpenComponent<AvPagination>(40);
				builder.AddAttribute(41, "CurrentPage", pagination.PageNo);
				builder.AddAttribute(42, "TotalPages", portalLandingTotalPages);
				builder.AddAttribute(43, "SelectedPageChanged", EventCallback.Factory.Create<int>(this, ListPageChanged));
				builder.CloseComponent();
			}
			else
			{
				builder.OpenComponent<NoDataDefault>(44);
				builder.CloseComponent();
			}

			builder.CloseElement();
		}
		else
		{
			builder.OpenComponent<WaitingDefault>(45);
			builder.CloseComponent();
		}

		builder.CloseElement();
		builder.AddMarkupContent(46, "\r\n");

		builder.OpenComponent<AvConfirmationDialog>(47);
		builder.AddAttribute(48, "OnConfirm", EventCallback.Factory.Create(this, DeleteItemConfirmed));
		// Cancel only hides the dialog. The stored id stays until the next DeleteItem overwrites
		// it.
		builder.AddAttribute(49, "OnCancel", EventCallback.Factory.Create(this, () => { DeleteConfirmation.Hide(); }));
		builder.AddAttribute(50, "Title", SystemMessages.Message2001Title);
		builder.AddAttribute(51, "ChildContent", (RenderFragment)(dialogBuilder =>
		{
			dialogBuilder.AddContent(52, SystemMessages.Message2001);
		}));
		// Stores the rendered dialog instance so DeleteItem can call Show and the handlers can
		// call Hide.
		builder.AddComponentReferenceCapture(53, value => DeleteConfirmation = (AvConfirmationDialog)value);
		builder.CloseComponent();
	}
}
