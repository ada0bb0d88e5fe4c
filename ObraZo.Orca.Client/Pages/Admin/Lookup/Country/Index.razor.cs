/*
 * Renders a Blazor admin page that lists countries one page at a time, with an editor form above
 * the list and a confirmation dialog for deletes. On initialization, the page sets up the shared
 * pagination state and calls GetDataList, which fetches the current page from CountryService and
 * triggers a re-render. BuildRenderTree then draws the header, the form, and one of three things:
 * a waiting indicator, a no-data notice, or the table with its pager. It also captures references
 * to the form and the dialog, so FullForm and DeleteConfirmation stay null until the first render
 * has run. Form callbacks keep formMode and SelectedDataItem in step with the form, and Submit
 * reads formMode to choose between insert and edit.
 */
using ObraZo.Orca.Helpers.Infrastructure.Attributes;
using ObraZo.Orca.Client.Infrastructure.PageBase;
using ObraZo.Orca.Client.Layout;
using ObraZo.Orca.Client.Services.Lookup;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.Translation;
using ObraZo.Orca.UI.Common.EnumDefintion;
using ObraZo.Orca.UI.Components;
using ObraZo.Orca.UI.Components.Button;
using ObraZo.Orca.UI.Components.Dialog;
using ObraZo.Orca.UI.Components.Table;
using ObraZo.Orca.UI.Components.Viewer;
using ObraZo.Orca.ViewModels.Lookup.Country;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AvPagination = ObraZo.Orca.UI.Components.Pagination.AvPagination;

namespace ObraZo.Orca.Client.Pages.Admin.Lookup.Country
{
    [Route("/admin/location/country")]
    [Layout(typeof(AdminLayout))]
    [Roles(false, new[] { "LocationRole" })]
    public class Index : AdminPage
    {
		// Holds -1 when no row is selected; it is reset to -1 whenever the form clears its item, a
		// new item starts, or a delete succeeds.
		private int selectedIndex = -1;
		// Copied from the TotalPages of the last successful paginated response and passed to the
		// pager.
		private int CountryTotalPages = 0;
		// Holds the page number and page size sent to the service; the page number changes when
		// the user pages and when a delete empties the current page.
		private Pagination pagination = new Pagination();
		// Assigned by the component reference capture in BuildRenderTree, so it is null before the
		// first render.
		private Component.Lookup.Country.CountryForm1 FullForm;
        // Mirrors the form's current mode through its OnModeChanged callback and keeps the enum's
        // default value until the form reports a change.
        private FormEditorModeEnum formMode;
        private AvConfirmationDialog DeleteConfirmation;

        [Inject] public CountryService CountryService { get; set; }
        [Inject] private Infrastructure.Setting.WebAppSetting WebAppSetting { get; set; }
        // Null until the first successful load, and BuildRenderTree shows the waiting indicator
        // while it is null.
        private IList<CountryViewModel> DataItems { get; set; }
        private CountryViewModel SelectedDataItem { get; set; }

        // The dialog's confirm callback carries no id, so DeleteItem keeps the id here for
        // DeleteItemConfirmed to use.
        private Guid selectedIdToDelete;



        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
			pagination.PageNo = 1;
			// Page size comes from application settings, and every request starts on page 1.
			pagination.PageSize = WebAppSetting.GeneralSettings.DefaultPageSize;
            await GetDataList();
        }

        // Receives the form's current item; a null item means the form was cleared, so the row
        // selection is reset as well.
        protected void FormDataItemChanged(CountryViewModel e)
        {
            if (e == null)
            {
				selectedIndex = -1;
			}
            SelectedDataItem = e;
        }

        protected async Task ShowItem(Guid Id)
        {
            // Loads a fresh copy from the service, and the form receives it as its DataItem on the
            // next render.
            SelectedDataItem = await CountryService.GetByIdAsync(Id);
        }

        protected async Task NewItem()
        {
            // Only switches the form's mode; formMode itself changes later, through the form's
            // OnModeChanged callback.
            await FullForm.ChangeMode(FormEditorModeEnum.Insert);
            selectedIndex = -1;
        }

        protected async Task EditItem(Guid Id)
        {
            SelectedDataItem = await CountryService.GetByIdAsync(Id);
            // Requests a re-render so the fetched item is handed to the form as DataItem before
            // its mode is switched to Edit.
            StateHasChanged();
            await FullForm.ChangeMode(FormEditorModeEnum.Edit);
        }

        protected async Task DeleteItem(Guid Id)

        {
            selectedIdToDelete = Id;
             // Nothing is deleted at this point; the delete runs only when the dialog confirms.
             await DeleteConfirmation.Show();

        }

        protected async Task DeleteItemConfirmed()

        {
            // A false result leaves the list and the selection unchanged, but the dialog is still
            // hidden below.
            var result = await CountryService.DeleteAsync(selectedIdToDelete);

            if (result)
            {
                await GetDataList();
                // If deleting the only row on page 3 makes the reload return 0 items, this steps
                // back to page 2 and reloads. The PageNo > 1 guard keeps the page from dropping
                // below 1, so an empty page 1 shows the no-data notice.
                if (DataItems?.Count == 0 && pagination.PageNo > 1)
                {
                    pagination.PageNo--;
                    await GetDataList();
                }
                SelectedDataItem = null;
                selectedIndex = -1;
            }
           

            // Runs whether or not the delete succeeded.
            DeleteConfirmation.Hide();
        }

		protected async Task CountryListPageChanged(int newPageIndex)
		{
			// The pager's value is stored as the page number for the next request.
			pagination.PageNo = newPageIndex;
			await GetDataList();
		}



		protected void CancelDelete()

        {
            DeleteConfirmation.Hide();
		}

        protected async Task Submit(CountryViewModel e)
        {
            // Any mode other than Insert, including View, is sent to EditAsync.
            if(formMode == FormEditorModeEnum.Insert)
            {
                var saved = await CountryService.InsertAsync(e);

                // A null result leaves the form in its current mode and the list unreloaded.
                if (saved != null)
                {
                    SelectedDataItem = saved;
                    
                    // After a successful save, the form goes back to View with the saved item, and
                    // the list is reloaded to show the change.
                    await FullForm.ChangeMode(FormEditorModeEnum.View);
                    await GetDataList();
                    
                }
            }
            else
            {
                var saved = await CountryService.EditAsync(e);

                if (saved != null)
                {
                    SelectedDataItem = saved;

                    await FullForm.ChangeMode(FormEditorModeEnum.View);
                    await GetDataList();

                }
            }
        }


        private async Task GetDataList()
        {
			PaginatedResponse<IList<CountryViewModel>> result = new PaginatedResponse<IList<CountryViewModel>>();
			// The service result replaces the empty response created above. If it is null,
			// DataItems and CountryTotalPages keep their earlier values, so a failed first load
			// leaves the waiting indicator on screen.
			result = await CountryService.GetPaginatedAsync(pagination);
			if (result != null)
            {
                DataItems = result.Data;
                CountryTotalPages = result.TotalPages;
			}
            // Re-renders even when the fetch returned nothing.
            StateHasChanged();
        }

        // The sequence numbers are fixed constants that Blazor's diffing uses to match nodes
        // between renders. Each must stay unique and tied to its position in the code, so new
        // content needs fresh numbers rather than reused ones.
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "container-lg pos-relative");

            builder.OpenComponent<Component.Core.PageHeader.AdminPageHeaderDefault>(2);
            builder.AddAttribute(3, "PageTitle", DataDictionary.Country);
            builder.AddAttribute(4, "PageDescription", DataDictionary.CountryDesc);
            builder.CloseComponent();
            builder.AddMarkupContent(5, "\r\n    ");

            // The form is rendered in every state and always receives the current
            // SelectedDataItem.
            builder.OpenComponent<Component.Lookup.Country.CountryForm1>(6);
            builder.AddAttribute(7, "DataItem", SelectedDataItem);
            builder.AddAttribute(8, "DataItemChanged", EventCallback.Factory.Create<CountryViewModel>(this, FormDataItemChanged));
            builder.AddAttribute(9, "OnItemDeleting", EventCallback.Factory.Create<Guid>(this, DeleteItem));
            // Keeps formMode in step with the form, which Submit depends on to choose between
            // insert and edit.
            builder.AddAttribute(10, "OnModeChanged", EventCallback.Factory.Create<FormEditorModeEnum>(this, e => { formMode = e; }));
            builder.AddAttribute(11, "OnValidSubmit", EventCallback.Factory.Create<CountryViewModel>(this, Submit));
            builder.AddComponentReferenceCapture(12, value => FullForm = (Component.Lookup.Country.CountryForm1)value);
            builder.CloseComponent();

            // Null data shows the waiting indicator. An empty list shows the header and a no-data
            // notice. Otherwise the table and pager are shown.
            if (DataItems != null)
            {
                builder.OpenElement(13, "div");
                builder.AddAttribute(14, "class", "av-data-list mt-3");

                builder.OpenComponent<AvTableHeader>(15);
                builder.AddAttribute(16, "ChildContent", (RenderFragment)(headerBuilder =>
                {
                    headerBuilder.OpenComponent<AvNewButton>(17);
                    // The New button sits in the table header, so new items can be started even
                    // when the list is empty.
                    headerBuilder.AddAttribute(18, "OnClick", EventCallback.Factory.Create<EventArgs>(this, NewItem));
                    headerBuilder.CloseComponent();
                }));
                builder.CloseComponent();

                if (DataItems.Count > 0)
                {
                    builder.OpenComponent<AvTable<CountryViewModel>>(19);
                    // ToList gives the table a new List built from the current items on each
                    // render.
                    builder.AddAttribute(20, "DataItems", DataItems.ToList());
                    builder.AddAttribute(21, "OnItemView", EventCallback.Factory.Create<Guid>(this, ShowItem));
                    builder.AddAttribute(22, "OnItemEdit", EventCallback.Factory.Create<Guid>(this, EditItem));
                    builder.AddAttribute(23, "OnItemDeleting", EventCallback.Factory.Create<Guid>(this, DeleteItem));
                    builder.AddAttribute(24, "HeaderTemplate", (RenderFragment)(headBuilder =>
                    {
                        headBuilder.OpenComponent<AvTableHead>(25);
                        headBuilder.AddAttribute(26, "Text", DataDictionary.Name);
                        headBuilder.CloseComponent();
                        headBuilder.AddMarkupContent(27, "\r\n                        ");
                        headBuilder.OpenComponent<AvTableHead>(28);
                        headBuilder.AddAttribute(29, "Text", DataDictionary.Currency);
                        headBuilder.CloseComponent();
                        headBuilder.AddMarkupContent(30, "\r\n                        ");
                        headBuilder.OpenComponent<AvTableHead>(31);
                        headBuilder.AddAttribute(32, "Text", DataDictionary.ImportantCountry);
                        headBuilder.CloseComponent();
                        headBuilder.AddMarkupContent(33, "\r\n                        ");
                        headBuilder.OpenComponent<AvTableHead>(34);
                        headBuilder.AddAttribute(35, "Text", DataDictionary.IsActive);
                        headBuilder.CloseComponent();
                    }));
                    // Builds one row per country, with four cells in the same order as the four
                    // header cells above.
                    builder.AddAttribute(36, "ItemTemplate", (RenderFragment<CountryViewModel>)(country => rowBuilder =>
                    {
                        rowBuilder.OpenComponent<AvTableCol>(37);
                        rowBuilder.AddAttribute(38, "Text", country.Name);
                        rowBuilder.CloseComponent();
                        rowBuilder.AddMarkupContent(39, "\r\n\t\t                ");
                        rowBuilder.OpenComponent<AvTableCol>(40);
                        rowBuilder.AddAttribute(41, "Text", country.Currency);
                        rowBuilder.CloseComponent();
                        rowBuilder.AddMarkupContent(42, "\r\n\t\t                ");
                        rowBuilder.OpenComponent<AvTableCol>(43);
                        // ImportantCountry is shown as its ToString text, while IsActive below
                        // uses a boolean viewer in a centered cell.
                        rowBuilder.AddAttribute(44, "Text", country.ImportantCountry.ToString());
                        rowBuilder.CloseComponent();
                        rowBuilder.AddMarkupContent(45, "\r\n                        ");
                        rowBuilder.OpenComponent<AvTableCol>(46);
                        rowBuilder.AddAttribute(47, "CssClass", "center");
                        rowBuilder.AddAttribute(48, "ChildContent", (RenderFragment)(cellBuilder =>
                        {
                            cellBuilder.OpenComponent<AvBooleanView>(49);
                            cellBuilder.AddAttribute(50, "Value", country.IsActive);
                            cellBuilder.CloseComponent();
                        }));
                        rowBuilder.CloseComponent();
                    }));
                    builder.CloseComponent();
                    builder.AddMarkupContent(51, "\r\n                ");

                    builder.OpenComponent<AvPagination>(52);
                    // The pager shows the current page number and the total from the last load,
                    // and reports page clicks to CountryListPageChanged.
                    builder.AddAttribute(53, "CurrentPage", pagination.PageNo);
                    builder.AddAttribute(54, "Radius", 10);
                    builder.AddAttribute(55, "ShowFirstLastButton", true);
                    builder.AddAttribute(56, "TotalPages", CountryTotalPages);
                    builder.AddAttribute(57, "SelectedPageChanged", EventCallback.Factory.Create<int>(this, CountryListPageChanged));
                    builder.CloseComponent();
                }
                else
                {
                    builder.OpenComponent<Component.Core.NoData.NoDataDefault>(58);
                    builder.CloseComponent();
                }

                builder.CloseElement();
            }
            else
            {
                builder.OpenComponent<Component.Core.Waiting.WaitingDefault>(59);
                builder.CloseComponent();
            }

            builder.CloseElement();
            builder.AddMarkupContent(60, "\r\n");

            // The dialog sits outside the container and is rendered in every state, so its
            // reference exists before any delete is requested.
            builder.OpenComponent<AvConfirmationDialog>(61);
            // Confirming deletes the id stored by DeleteItem, and cancelling only hides the
            // dialog.
            builder.AddAttribute(62, "OnConfirm", EventCallback.Factory.Create(this, DeleteItemConfirmed));
            builder.AddAttribute(63, "OnCancel", EventCallback.Factory.Create(this, CancelDelete));
            builder.AddAttribute(64, "Title", SystemMessages.Message2001Title);
            builder.AddAttribute(65, "ChildContent", (RenderFragment)(dialogBuilder =>
            {
                dialogBuilder.AddContent(66, SystemMessages.Message2001);
            }));
            builder.AddComponentReferenceCapture(67, value => DeleteConfirmation = (AvConfirmationDialog)value);
            builder.CloseComponent();
        }

    }
}
