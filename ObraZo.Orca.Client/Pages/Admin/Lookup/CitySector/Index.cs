/*
 * Admin page that lists city sectors in a paged table and lets the user view, add, edit and delete
 * them through one shared form component and a confirmation dialog. On start it sets page 1 with
 * the configured page size, and GetDataList loads that page from CitySectorService into DataItems
 * and CitySectorTotalPages. Row actions load an item by id into SelectedDataItem, which is passed
 * down to the form. The form reports its mode back into formMode, and Submit uses that mode to
 * choose between insert and edit. FullForm and DeleteConfirmation are set only by reference
 * capture during rendering, so the handlers that call them rely on a render having happened.
 */
using ObraZo.Orca.Client.Component.Core.PageHeader;
using ObraZo.Orca.Client.Component.Lookup.CitySector;
using ObraZo.Orca.Client.Infrastructure.PageBase;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Layout;
using ObraZo.Orca.Client.Services.Lookup;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.Helpers.Infrastructure.Attributes;
using ObraZo.Orca.Translation;
using ObraZo.Orca.UI.Common.EnumDefintion;
using ObraZo.Orca.UI.Components.Button;
using ObraZo.Orca.UI.Components.Pagination;
using ObraZo.Orca.UI.Components.Table;
using ObraZo.Orca.ViewModels.Lookup.CitySector;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System.ComponentModel;
using ObraZo.Orca.Client.Component.Core.NoData;
using ObraZo.Orca.Client.Component.Core.Waiting;
using ObraZo.Orca.UI.Components.Dialog;

namespace ObraZo.Orca.Client.Pages.Admin.Lookup.CitySector
{
    /// <summary>
    /// The page is served at this route and rendered inside AdminLayout; access is governed by the
    /// Roles attribute with the LocationRole name.
    /// </summary>
    [Route("/admin/location/sector")]
    [Helpers.Infrastructure.Attributes.Roles(false, "LocationRole")]
    [Layout(typeof(AdminLayout))]
    public class Index : AdminPage
    {
        [Inject]
        public CitySectorService CitySectorService { get; set; }

        [Inject]
        private WebAppSetting WebAppSetting { get; set; }

        /// <summary>
        /// Holds the page count from the last non-null response and is passed to AvPagination; it
        /// stays 0 until the first successful load.
        /// </summary>
        private int CitySectorTotalPages;
        /// <summary>
        /// Null until a load succeeds. The render uses null to show the waiting indicator and an
        /// empty list to show the no-data component.
        /// </summary>
        private IList<CitySectorViewModel> DataItems { get; set; }


        /// <summary>
        /// -1 stands for no selected row; it is reset when the form clears its item, when a new
        /// item is started and after a successful delete.
        /// </summary>
        private int selectedIndex = -1;
        private Pagination pagination = new Pagination();
        /// <summary>
        /// Kept in step with the form only through its OnModeChanged callback; Submit reads it to
        /// decide insert versus edit.
        /// </summary>
        private FormEditorModeEnum formMode;
        private CitySectorForm1 FullForm;
        private AvConfirmationDialog DeleteConfirmation;
        /// <summary>
        /// Carries the id from DeleteItem to DeleteItemConfirmed while the dialog is open.
        /// </summary>
        private Guid selectedIdToDelete;
        private CitySectorViewModel SelectedDataItem { get; set; }

        /// <summary>
        /// The base initialisation runs first; the first page is then loaded, and the table shows
        /// the waiting indicator until it arrives.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            pagination.PageNo = 1;
            pagination.PageSize = WebAppSetting.GeneralSettings.DefaultPageSize;
            await GetDataList();
        }

        /// <summary>
        /// Bound to the form's DataItemChanged, so the form can replace or clear the page's
        /// selection; a null item also clears the row index.
        /// </summary>
        protected void FormDataItemChanged(CitySectorViewModel e)
        {
            if (e == null)
            {
                selectedIndex = -1;
            }
            SelectedDataItem = e;
        }

        /// <summary>
        /// Fetches a fresh copy by id rather than using the row's data; the form receives it
        /// through its DataItem parameter on the next render.
        /// </summary>
        protected async Task ShowItem(Guid Id)
        {
            SelectedDataItem = await CitySectorService.GetByIdAsync(Id);
        }

        /// <summary>
        /// formMode is not set here; it changes only if the form raises OnModeChanged in response
        /// to ChangeMode.
        /// </summary>
        protected async Task NewItem()
        {
            await FullForm.ChangeMode(FormEditorModeEnum.Insert);
            selectedIndex = -1;
        }

        protected async Task EditItem(Guid Id)
        {
            SelectedDataItem = await CitySectorService.GetByIdAsync(Id);
            // Requests a render so the form's DataItem parameter carries the loaded item before
            // the form is switched to Edit.
            StateHasChanged();

            await FullForm.ChangeMode(FormEditorModeEnum.Edit);
        }

        /// <summary>
        /// Both the form and the table route their delete actions here; nothing is deleted until
        /// the dialog's OnConfirm fires.
        /// </summary>
        protected async Task DeleteItem(Guid Id)
        {
            selectedIdToDelete = Id;
            await DeleteConfirmation.Show();
        }

        protected async Task DeleteItemConfirmed()
        {
            // When DeleteAsync returns false, the list, the selection and the page number stay as
            // they were, and only the dialog is closed.
            if (await CitySectorService.DeleteAsync(selectedIdToDelete))
            {
                await GetDataList();
                // If the deleted row was the only one on its page, step back one page. For
                // example, deleting the single item on page 3 leaves page 3 empty, so PageNo
                // becomes 2 and the list is loaded again. If the reload failed and DataItems is
                // null, the null-conditional comparison is false and the page is kept.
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

        /// <summary>
        /// Called by AvPagination with the chosen page number; the page size is left unchanged.
        /// </summary>
        protected async Task CitySectorListPageChanged(int newPageIndex)
        {
            pagination.PageNo = newPageIndex;
            await GetDataList();
        }

        protected void CancelDelete()
        {
            DeleteConfirmation.Hide();
        }

        protected async Task Submit(CitySectorViewModel e)
        {
            // Any mode other than Insert is sent as an edit. A null result means the save failed: the
            // form keeps its mode, the list is not reloaded and SelectedDataItem is left as it was.
            if (formMode == FormEditorModeEnum.Insert)
            {
                var saved = await CitySectorService.InsertAsync(e);
                if (saved != null)
                {
                    // The object returned by the service replaces the selection, so the form shows
                    // the saved state rather than the submitted one.
                    SelectedDataItem = saved;
                    await FullForm.ChangeMode(FormEditorModeEnum.View);
                    await GetDataList();
                }
            }
            else
            {
                var saved = await CitySectorService.EditAsync(e);
                if (saved != null)
                {
                    SelectedDataItem = saved;
                    await FullForm.ChangeMode(FormEditorModeEnum.View);
                    await GetDataList();
                }
            }
        }

        /// <summary>
        /// A null response keeps the previous DataItems and page count. A render is still requested
        /// so the page reflects any change in pagination.
        /// </summary>
        private async Task GetDataList()
        {
            PaginatedResponse<IList<CitySectorViewModel>> response = new PaginatedResponse<IList<CitySectorViewModel>>();

            response = await CitySectorService.GetPaginatedAsync(pagination);
            if (response != null)
            {
                DataItems = response.Data;
                CitySectorTotalPages = response.TotalPages;
            }
            StateHasChanged();
        }

        /// <summary>
        /// The render tree is built by hand: a header, then the always-present form, then the list
        /// area, and finally the delete dialog outside the container.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "container-lg pos-relative");

            builder.OpenComponent<AdminPageHeaderDefault>(2);
            builder.AddAttribute(3, "PageTitle", DataDictionary.Sector);
            builder.AddAttribute(4, "PageDescription", DataDictionary.SectorDesc);
            builder.CloseComponent();
            builder.AddMarkupContent(5, "\r\n    ");

            builder.OpenComponent<CitySectorForm1>(6);
            // The form is rendered even while the list is loading; it receives SelectedDataItem,
            // which is null until something is selected.
            builder.AddAttribute(7, "DataItem", SelectedDataItem);
            builder.AddAttribute(8, "DataItemChanged", EventCallback.Factory.Create<CitySectorViewModel>(this, FormDataItemChanged));
            builder.AddAttribute(9, "OnItemDeleting", EventCallback.Factory.Create<Guid>(this, DeleteItem));
            // This lambda is the only place formMode is written.
            builder.AddAttribute(10, "OnModeChanged", EventCallback.Factory.Create<FormEditorModeEnum>(this, new Action<FormEditorModeEnum>(mode => formMode = mode)));
            builder.AddAttribute(11, "OnValidSubmit", EventCallback.Factory.Create<CitySectorViewModel>(this, Submit));
            // Stores the rendered form instance so NewItem, EditItem and Submit can call
            // ChangeMode on it.
            builder.AddComponentReferenceCapture(12, value => FullForm = (CitySectorForm1)value);
            builder.CloseComponent();

            // There are three list states: null shows WaitingDefault, an empty list shows the New
            // button with NoDataDefault, and a non-empty list shows the New button, the table and
            // the pager.
            if (DataItems != null)
            {
                builder.OpenElement(13, "div");
                builder.AddAttribute(14, "class", "av-data-list mt-3");

                builder.OpenComponent<AvTableHeader>(15);
                builder.AddAttribute(16, "ChildContent", (RenderFragment)(header =>
                {
                    header.OpenComponent<AvNewButton>(17);
                    header.AddAttribute(18, "OnClick", EventCallback.Factory.Create<EventArgs>(this, NewItem));
                    header.CloseComponent();
                }));
                builder.CloseComponent();

                if (DataItems.Count > 0)
                {
                    builder.OpenComponent<AvTable<CitySectorViewModel>>(19);
                    // The table receives a List copy of the current items.
                    builder.AddAttribute(20, "DataItems", DataItems.ToList());
                    builder.AddAttribute(21, "OnItemView", EventCallback.Factory.Create<Guid>(this, ShowItem));
                    builder.AddAttribute(70, "OnItemEdit", EventCallback.Factory.Create<Guid>(this, EditItem));
                    builder.AddAttribute(22, "OnItemDeleting", EventCallback.Factory.Create<Guid>(this, DeleteItem));
                    builder.AddAttribute(23, "HeaderTemplate", (RenderFragment)(head =>
                    {
                        head.OpenComponent<AvTableHead>(24);
                        head.AddAttribute(25, "Text", DataDictionary.CityName);
                        head.CloseComponent();
                        head.AddMarkupContent(26, "\r\n\t\t                ");
                        head.OpenComponent<AvTableHead>(27);
                        head.AddAttribute(28, "Text", DataDictionary.SectorName);
                        head.CloseComponent();
                        head.AddMarkupContent(29, "\r\n\t\t                ");
                        head.OpenComponent<AvTableHead>(30);
                        head.AddAttribute(31, "Text", DataDictionary.SectorAlternativeName);
                        head.CloseComponent();
                        head.AddMarkupContent(32, "\r\n                        ");
                        head.OpenComponent<AvTableHead>(33);
                        head.AddAttribute(34, "Text", DataDictionary.ViewingPriority);
                        head.CloseComponent();
                        head.AddMarkupContent(35, "\r\n                        ");
                        head.OpenComponent<AvTableHead>(36);
                        head.AddAttribute(37, "Text", DataDictionary.Description);
                        head.CloseComponent();
                    }));
                    // Each row reads citySector.City.CityName, so every item's City must be
                    // non-null for the row to render.
                    builder.AddAttribute(38, "ItemTemplate", (RenderFragment<CitySectorViewModel>)(citySector => row =>
                    {
                        row.OpenComponent<AvTableCol>(39);
                        row.AddAttribute(40, "Text", citySector.City.CityName);
                        row.CloseComponent();
                        row.AddMarkupContent(41, "\r\n\t\t                ");
                        row.OpenComponent<AvTableCol>(42);
                        row.AddAttribute(43, "Text", citySector.SectorName);
                        row.CloseComponent();
                        row.AddMarkupContent(44, "\r\n\t\t                ");
                        row.OpenComponent<AvTableCol>(45);
                        row.AddAttribute(46, "Text", citySector.SectorAlternativeName);
                        row.CloseComponent();
                        row.AddMarkupContent(47, "\r\n\t\t                ");
                        row.OpenComponent<AvTableCol>(48);
                        // ViewingPriority is converted to text because the column's Text attribute
                        // is given strings.
                        row.AddAttribute(49, "Text", citySector.ViewingPriority.ToString());
                        row.CloseComponent();
                        row.AddMarkupContent(50, "\r\n\t\t                ");
                        row.OpenComponent<AvTableCol>(51);
                        row.AddAttribute(52, "Text", citySector.Description);
                        row.CloseComponent();
                    }));
                    builder.CloseComponent();
                    builder.AddMarkupContent(53, "\r\n                ");

                    // The pager is shown only when the current page has items. Its CurrentPage
                    // comes from pagination.PageNo, and a selection goes to
                    // CitySectorListPageChanged.
                    builder.OpenComponent<AvPagination>(54);
                    builder.AddAttribute(55, "CurrentPage", pagination.PageNo);
                    builder.AddAttribute(56, "Radius", 10);
                    builder.AddAttribute(57, "ShowFirstLastButton", true);
                    builder.AddAttribute(58, "TotalPages", CitySectorTotalPages);
                    builder.AddAttribute(59, "SelectedPageChanged", EventCallback.Factory.Create<int>(this, CitySectorListPageChanged));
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

            // The dialog is rendered outside the list area and is never behind a condition, so
            // DeleteConfirmation is captured on the first render even while the list is still
            // loading.
            builder.OpenComponent<AvConfirmationDialog>(63);
            // Confirm performs the stored delete; cancel only hides the dialog and leaves
            // selectedIdToDelete as it is.
            builder.AddAttribute(64, "OnConfirm", EventCallback.Factory.Create(this, DeleteItemConfirmed));
            builder.AddAttribute(65, "OnCancel", EventCallback.Factory.Create(this, CancelDelete));
            builder.AddAttribute(66, "Title", SystemMessages.Message2001Title);
            builder.AddAttribute(67, "ChildContent", (RenderFragment)(content =>
            {
                content.AddContent(68, SystemMessages.Message2001);
            }));
            builder.AddComponentReferenceCapture(69, value => DeleteConfirmation = (AvConfirmationDialog)value);
            builder.CloseComponent();
        }
    }
}
