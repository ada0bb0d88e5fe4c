/*
 * Admin page for listing and maintaining email layouts. It combines a paged table, one
 * EmailLayoutForm1 that views, inserts and edits a single item, and a confirmation dialog for
 * deletes. GetDataList fetches one page through EmailLayoutService using the shared pagination
 * state, and it runs again after each successful insert or edit, each successful delete, and each
 * page change. Table actions load an item by id into selectedDataItem, which the form receives as
 * DataItem, and switch the form's mode through the captured FullForm reference. The form reports
 * its mode back, and Submit uses that mode to choose between insert and edit. Deleting takes two
 * steps: DeleteItem stores the id and opens the dialog, and DeleteItemConfirmed performs the
 * delete.
 */
using ObraZo.Orca.Client.Component.Common.EmailLayout;
using ObraZo.Orca.Client.Component.Core.NoData;
using ObraZo.Orca.Client.Component.Core.PageHeader;
using ObraZo.Orca.Client.Component.Core.Waiting;
using ObraZo.Orca.Client.Infrastructure.PageBase;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Layout;
using ObraZo.Orca.Client.Services.Common;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.Helpers.Infrastructure.Attributes;
using ObraZo.Orca.Translation;
using ObraZo.Orca.UI.Common.EnumDefintion;
using ObraZo.Orca.UI.Components.Button;
using ObraZo.Orca.UI.Components.Dialog;
using ObraZo.Orca.UI.Components.Pagination;
using ObraZo.Orca.UI.Components.Table;
using ObraZo.Orca.ViewModels.Common.EmailMessage;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ObraZo.Orca.Client.Pages.Admin.Common.EmailLayout
{
    [Route("/admin/emaillayout")]
    [Roles(false)]
    [Layout(typeof(AdminLayout))]
    public class Index : AdminPage
    {
        #region Inject
        [Inject]
        private EmailLayoutService EmailLayoutService { get; set; }
        #endregion

        #region Components

        #region DataFrom
        /// <summary>
        /// Set by the reference capture in BuildRenderTree, so it is null until the first render.
        /// The form is rendered unconditionally, so handlers that run after that render can call
        /// it.
        /// </summary>
        private EmailLayoutForm1 FullForm;
        #endregion

        #region DeleteConfirmation
        /// <summary>
        /// Captured outside the list branch of the render, so it exists even while the list is
        /// loading or empty.
        /// </summary>
        private AvConfirmationDialog DeleteConfirmation;
        #endregion
        #endregion

        #region Properties
        private IList<EmailLayoutViewModel> DataItems;
        private EmailLayoutViewModel selectedDataItem;
        /// <summary>
        /// Total page count from the last successful page response, passed to the pager.
        /// </summary>
        private int emailLayoutTotalPages;
        private FormEditorModeEnum formMode;
        /// <summary>
        /// Holds the id from the moment the delete dialog opens until it is confirmed. Each
        /// DeleteItem call overwrites it.
        /// </summary>
        private Guid selectedIdToDelete;
        [Inject]
        private WebAppSetting WebAppSetting { get; set; }

        #endregion

        #region OnInitialized
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            // The page size is set before the first fetch because GetDataList sends the pagination
            // object exactly as it is.
            pagination.PageSize = WebAppSetting.GeneralSettings.DefaultPageSize;            
            await GetDataList();
        }
        #endregion

        #region Handeler
        #region Grid

        /// <summary>
        /// -1 marks "no selection". The handlers below reset it to this value whenever the
        /// selection is cleared.
        /// </summary>
        private int selectedIndex = -1;
        #endregion


        #region Form

        /// <summary>
        /// Called by the form when its item changes. A null item also clears the selection index.
        /// </summary>
        protected void FormDataItemChanged(EmailLayoutViewModel e)
        {
            if (e == null)
                selectedIndex = -1;
            selectedDataItem = e;
        }

        /// <summary>
        /// Only loads the item. The form's current mode is left unchanged.
        /// </summary>
        protected async Task ShowItem(Guid Id)
        {
            selectedDataItem = await EmailLayoutService.GetByIdAsync(Id);
        }

        protected async Task NewItem()
        {
            await FullForm.ChangeMode(FormEditorModeEnum.Insert);
            selectedIndex = -1;
        }

        /// <summary>
        /// Loads the item and requests a re-render so the form receives it as DataItem, then
        /// switches the form to Edit.
        /// </summary>
        protected async Task EditItem(Guid Id)
        {
            selectedDataItem = await EmailLayoutService.GetByIdAsync(Id);
            StateHasChanged();
            await FullForm.ChangeMode(FormEditorModeEnum.Edit);
        }

        /// <summary>
        /// Shared by the table's delete action and the form's OnItemDeleting. Nothing is deleted
        /// until the dialog is confirmed.
        /// </summary>
        protected async Task DeleteItem(Guid Id)
        {
            selectedIdToDelete = Id;

            await DeleteConfirmation.Show();
        }

        protected async Task DeleteItemConfirmed()
        {
            // The list is reloaded and the selection cleared only when DeleteAsync reports
            // success. The dialog is hidden in both cases.
            if (await EmailLayoutService.DeleteAsync(selectedIdToDelete))
            {
                await GetDataList();
                // Example: deleting the only row on page 3 reloads page 3 as empty, so PageNo
                // drops to 2 and the list is fetched again. The page is never stepped below 1, so
                // an empty first page shows the no-data message.
                if (DataItems?.Count == 0 && pagination.PageNo > 1)
                {
                    pagination.PageNo--;
                    await GetDataList();
                }
                // Clears the form's item as well as the table selection after a successful delete.
                selectedDataItem = null;
                selectedIndex = -1;
            }
            DeleteConfirmation.Hide();
        }

        protected void CancelDelete()
        {
            selectedIndex = -1;
            DeleteConfirmation.Hide();
        }
        #endregion


        #region List Pagination
        /// <summary>
        /// Shared by GetDataList, the pager and the step-back after a delete. It is created with
        /// the instance, so it exists before OnInitializedAsync sets its page size.
        /// </summary>
        private readonly Pagination pagination = new Pagination();

        /// <summary>
        /// Stores the page number reported by the pager before reloading, so the request asks for
        /// that page.
        /// </summary>
        protected async Task EmailLayoutListPageChanged(int newPageIndex)
        {
            pagination.PageNo = newPageIndex;
            await GetDataList();
        }
        #endregion
        #endregion

        #region Methods

        protected async Task Submit(EmailLayoutViewModel e)
        {
            selectedDataItem = e;

            // formMode is kept in step by the form's OnModeChanged callback. Any mode other than
            // Insert is submitted as an edit.
            if (formMode == FormEditorModeEnum.Insert)
            {
                // A null result from the service counts as failure: the form keeps its mode and
                // the list is not reloaded.
                if (await EmailLayoutService.InsertAsync(selectedDataItem) != null)
                {
                    await FullForm.ChangeMode(FormEditorModeEnum.View);
                    await GetDataList();
                }
            }
            else
            {
                if (await EmailLayoutService.EditAsync(selectedDataItem) != null)
                {
                    await FullForm.ChangeMode(FormEditorModeEnum.View);
                    await GetDataList();
                }
            }
        }

        /// <summary>
        /// A null response leaves DataItems and the page count unchanged. If the first load fails,
        /// DataItems stays null and the waiting indicator remains.
        /// </summary>
        private async Task GetDataList()
        {
            PaginatedResponse<IList<EmailLayoutViewModel>> response = new PaginatedResponse<IList<EmailLayoutViewModel>>();
            response = await EmailLayoutService.GetPaginatedAsync(pagination);
            if (response != null)
            {
                DataItems = response.Data;
                emailLayoutTotalPages = response.TotalPages;
            }
            // Requests a render whether or not the fetch succeeded.
            StateHasChanged();
        }
        #endregion

        #region Render
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "container-lg pos-relative");

            builder.OpenComponent<AdminPageHeaderDefault>(2);
            builder.AddAttribute(3, "PageTitle", DataDictionary.EmailLayout);
            builder.AddAttribute(4, "PageDescription", DataDictionary.EmailLayoutDesc);
            builder.CloseComponent();

            // The form is rendered before the list and independently of it, so its reference is
            // captured even while DataItems is null.
            builder.OpenComponent<EmailLayoutForm1>(6);
            builder.AddAttribute(7, "DataItem", selectedDataItem);
            builder.AddAttribute(8, "DataItemChanged", EventCallback.Factory.Create<EmailLayoutViewModel>(this, FormDataItemChanged));
            builder.AddAttribute(9, "OnItemDeleting", EventCallback.Factory.Create<Guid>(this, DeleteItem));
            builder.AddAttribute(10, "OnModeChanged", EventCallback.Factory.Create<FormEditorModeEnum>(this, mode => { formMode = mode; }));
            builder.AddAttribute(11, "OnValidSubmit", EventCallback.Factory.Create<EmailLayoutViewModel>(this, Submit));
            builder.AddComponentReferenceCapture(12, form => FullForm = (EmailLayoutForm1)form);
            builder.CloseComponent();

            // The list has three states: null shows the waiting indicator, empty shows the new
            // button with a no-data message, and a non-empty list shows the table and the pager.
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
                    builder.OpenComponent<AvTable<EmailLayoutViewModel>>(19);
                    // Passes a new list made by ToList rather than the field itself.
                    builder.AddAttribute(20, "DataItems", DataItems.ToList());
                    builder.AddAttribute(21, "OnItemView", EventCallback.Factory.Create<Guid>(this, ShowItem));
                    builder.AddAttribute(22, "OnItemEdit", EventCallback.Factory.Create<Guid>(this, EditItem));
                    builder.AddAttribute(23, "OnItemDeleting", EventCallback.Factory.Create<Guid>(this, DeleteItem));
                    builder.AddAttribute(24, "HeaderTemplate", (RenderFragment)(head =>
                    {
                        head.OpenComponent<AvTableHead>(25);
                        head.AddAttribute(26, "Text", DataDictionary.Title);
                        head.CloseComponent();
                        head.OpenComponent<AvTableHead>(28);
                        head.AddAttribute(29, "Text", DataDictionary.LayoutType);
                        head.CloseComponent();
                    }));
                    // Maps each row's item to the fragment that renders its two cells, in the same
                    // order as the header cells.
                    builder.AddAttribute(30, "ItemTemplate", (RenderFragment<EmailLayoutViewModel>)(Email => row =>
                    {
                        row.OpenComponent<AvTableCol>(31);
                        row.AddAttribute(32, "Text", Email.Title);
                        row.CloseComponent();
                        row.OpenComponent<AvTableCol>(34);
                        // LayoutType is shown as its ToString text.
                        row.AddAttribute(35, "Text", Email.LayoutType.ToString());
                        row.CloseComponent();
                    }));
                    builder.CloseComponent();

                    builder.OpenComponent<AvPagination>(37);
                    builder.AddAttribute(38, "CurrentPage", pagination.PageNo);
                    builder.AddAttribute(39, "TotalPages", emailLayoutTotalPages);
                    builder.AddAttribute(40, "SelectedPageChanged", EventCallback.Factory.Create<int>(this, EmailLayoutListPageChanged));
                    builder.CloseComponent();
                }
                else
                {
                    builder.OpenComponent<NoDataDefault>(41);
                    builder.CloseComponent();
                }

                builder.CloseElement();
            }
            else
            {
                builder.OpenComponent<WaitingDefault>(42);
                builder.CloseComponent();
            }

            builder.CloseElement();

            builder.OpenComponent<AvConfirmationDialog>(44);
            // Confirm deletes the item whose id is in selectedIdToDelete. Cancel only resets the
            // selection and hides the dialog.
            builder.AddAttribute(45, "OnConfirm", EventCallback.Factory.Create(this, DeleteItemConfirmed));
            builder.AddAttribute(46, "OnCancel", EventCallback.Factory.Create(this, CancelDelete));
            builder.AddAttribute(47, "Title", SystemMessages.Message2001Title);
            builder.AddAttribute(48, "ChildContent", (RenderFragment)(content =>
            {
                content.AddContent(49, SystemMessages.Message2001);
            }));
            builder.AddComponentReferenceCapture(50, dialog => DeleteConfirmation = (AvConfirmationDialog)dialog);
            builder.CloseComponent();
        }
        #endregion
    }
}
