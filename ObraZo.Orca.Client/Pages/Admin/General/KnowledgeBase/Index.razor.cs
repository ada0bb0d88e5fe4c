/*
 * Runs the admin knowledge-base page, which lists content items of the knowledge-base part type
 * one page at a time, with a ContentForm3 editor above the list and a confirmation dialog for
 * deletion. Table and form events load an item by id into selectedDataItem and switch the form's
 * mode through the captured FullForm reference. The form reports its mode back into formMode,
 * which Submit uses to choose insert or edit. Deletion takes two steps: the id is stored and the
 * dialog shown, and only its confirm callback calls the service.
 */
using Microsoft.AspNetCore.Components;

namespace ObraZo.Orca.Client.Pages.Admin.General.KnowledgeBase;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components.Rendering;
using Client.Component.Core.NoData;
using Client.Component.Core.PageHeader;
using Client.Component.Core.Waiting;
using Client.Component.General.Content;
using Client.Infrastructure.PageBase;
using Client.Infrastructure.Setting;
using Client.Layout;
using Client.Services.General;
using Helpers.DTO;
using Helpers.Enum.General;
using Helpers.Infrastructure.Attributes;
using UI.Common.EnumDefintion;
using UI.Components.Button;
using UI.Components.Dialog;
using UI.Components.Pagination;
using UI.Components.Table;
using UI.Components.Viewer;
using ViewModels.General.Content;
using AdminPage = Client.Infrastructure.PageBase.AdminPage;


[Route("/admin/knowledge-base")]
[Roles(true, "KnowledgeBaseRole")]
[Layout(typeof(AdminLayout))]
public class Index : AdminPage
{
    [Inject] private ContentService ContentService { get; set; }
    [Inject] private WebAppSetting WebAppSetting { get; set; }
    /// <summary>
    /// Null until the first page loads; while it is null the list area shows the waiting indicator
    /// instead of the table.
    /// </summary>
    private IList<ContentViewModel> DataItems { get; set; }
    private int contentTotalPages;
    private Pagination pagination = new();
    /// <summary>
    /// Set only by the form's OnModeChanged callback, so Submit sees whatever mode the form last
    /// reported.
    /// </summary>
    private FormEditorModeEnum formMode;
    /// <summary>
    /// Assigned by the reference capture in BuildRenderTree, so it can only be used after the first
    /// render.
    /// </summary>
    private ContentForm3 FullForm;
    private ContentViewModel selectedDataItem { get; set; }
    private AvConfirmationDialog DeleteConfirmation;
    /// <summary>
    /// Holds the id between DeleteItem opening the dialog and DeleteItemConfirmed acting on it.
    /// </summary>
    private Guid selectedIdToDelete;
    private int selectedIndex = -1;

    private ContentPartTypeEnum PartType = ContentPartTypeEnum.KnowledgeBase;

    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();
        pagination.PageNo = 1;
        // The page size stays at this configured default; afterwards only PageNo changes.
        pagination.PageSize = WebAppSetting.GeneralSettings.DefaultPageSize;
        await GetDataList();
    }


    /// <summary>
    /// Receives the form's DataItem updates; a null item means nothing is selected, so the
    /// selection index is reset too.
    /// </summary>
    protected void FormDataItemChanged(ContentViewModel e)
    {
        if (e == null)
            selectedIndex = -1;
        selectedDataItem = e;
    }


    /// <summary>
    /// The table passes only an id, so the full item is fetched and becomes the form's DataItem on
    /// the next render.
    /// </summary>
    protected async Task ShowItem(Guid Id) => selectedDataItem = await ContentService.GetByIdAsync(Id);

    protected async Task NewItem()
    {
        await FullForm.ChangeMode(FormEditorModeEnum.Insert);
        selectedIndex = -1;
    }

    protected async Task EditItem(Guid Id)
    {
        selectedDataItem = await ContentService.GetByIdAsync(Id);
        // Requests a re-render so the loaded item can reach the form as its DataItem parameter
        // before the form switches to edit mode.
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
        if (await ContentService.DeleteAsync(selectedIdToDelete))
        {
            await GetDataList();
            // If the deleted item was the last one on a page after the first, step back a page and
            // reload, e.g. removing the only row on page 3 shows page 2.
            if (DataItems?.Count == 0 && pagination.PageNo > 1)
            {
                pagination.PageNo--;
                await GetDataList();
            }
            selectedDataItem = null;
            selectedIndex = -1;
        }

        // The dialog closes whether or not the service reported success; on failure the list and
        // selection stay as they were.
        DeleteConfirmation.Hide();
    }

    protected void CancelDelete()
    {
        selectedIndex = -1;
        DeleteConfirmation.Hide();
    }

    protected async Task ContentListPageChanged(int newPageIndex)
    {
        pagination.PageNo = newPageIndex;
        await GetDataList();
    }

    protected async Task Submit(ContentViewModel e)
    {
        // Any mode other than Insert is sent as an edit.
        if (formMode == FormEditorModeEnum.Insert)
        {
            ContentViewModel result = await ContentService.InsertAsync(e);
            // On success the saved item stays selected, the form closes and the list reloads; a
            // null result leaves the form open in its current mode.
            if (result is not null)
            {
                selectedDataItem = result;
                await FullForm.ChangeMode(FormEditorModeEnum.None);
                await GetDataList();
            }
        }
        else
        {
            ContentViewModel result = await ContentService.EditAsync(e);
            if (result is not null)
            {
                selectedDataItem = result;
                await FullForm.ChangeMode(FormEditorModeEnum.None);
                await GetDataList();
            }
        }
    }

    private async Task GetDataList()
    {
        PaginatedResponse<IList<ContentViewModel>> result = new();
        result = await ContentService.GetPaginatedAsync(pagination, PartType);

        // A null response keeps the previous rows and page count, but the page still re-renders.
        if (result != null)
        {
            DataItems = result.Data;
            contentTotalPages = result.TotalPages;
        }

        StateHasChanged();
    }

    /// <summary>
    /// Sequence numbers are fixed literals so Blazor can diff the tree between renders; the form
    /// renders on every pass, above the list area.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "container-lg pos-relative");

        builder.OpenComponent<AdminPageHeaderDefault>(2);
        builder.AddAttribute(3, "PageTitle", Translation.DataDictionary.KnowledgeBase);
        builder.AddAttribute(4, "PageDescription", Translation.DataDictionary.KnowledgeBaseDesc);
        builder.CloseComponent();

        builder.OpenComponent<ContentForm3>(6);
        builder.AddAttribute(7, "EnableMediaAttachment", false);
        builder.AddAttribute(8, "EnableCoverAttachment", false);
        builder.AddAttribute(9, "DataItem", selectedDataItem);
        builder.AddAttribute(10, "DataItemChanged", EventCallback.Factory.Create<ContentViewModel>(this, FormDataItemChanged));
        builder.AddAttribute(11, "OnItemDeleting", EventCallback.Factory.Create<Guid>(this, DeleteItem));
        // Mirrors the form's mode into formMode for Submit.
        builder.AddAttribute(12, "OnModeChanged", EventCallback.Factory.Create<FormEditorModeEnum>(this, mode => { formMode = mode; }));
        builder.AddAttribute(13, "OnValidSubmit", EventCallback.Factory.Create<ContentViewModel>(this, e => Submit(e)));
        builder.AddAttribute(14, "PartType", ContentPartTypeEnum.KnowledgeBase);
        // Captures the form instance so NewItem, EditItem and Submit can call ChangeMode on it.
        builder.AddComponentReferenceCapture(15, value => FullForm = (ContentForm3)value);
        builder.CloseComponent();

        if (DataItems != null)
        {
            builder.OpenElement(16, "div");
            builder.AddAttribute(17, "class", "av-data-list mt-3");

            // The header with the new-item button shows even when the page has no rows.
            builder.OpenComponent<AvTableHeader>(18);
            builder.AddAttribute(19, "ChildContent", (RenderFragment)(headerBuilder =>
            {
                headerBuilder.OpenComponent<AvNewButton>(20);
                headerBuilder.AddAttribute(21, "OnClick", EventCallback.Factory.Create<EventArgs>(this, NewItem));
                headerBuilder.CloseComponent();
            }));
            builder.CloseComponent();

            if (DataItems.Count > 0)
            {
                builder.OpenComponent<AvTable<ContentViewModel>>(22);
                // ToList hands the table a List copy of the current rows.
                builder.AddAttribute(23, "DataItems", DataItems.ToList());
                builder.AddAttribute(24, "OnItemView", EventCallback.Factory.Create<Guid>(this, ShowItem));
                builder.AddAttribute(25, "OnItemEdit", EventCallback.Factory.Create<Guid>(this, EditItem));
                builder.AddAttribute(26, "OnItemDeleting", EventCallback.Factory.Create<Guid>(this, DeleteItem));
                builder.AddAttribute(27, "HeaderTemplate", (RenderFragment)(headBuilder =>
                {
                    headBuilder.OpenComponent<AvTableHead>(28);
                    headBuilder.AddAttribute(29, "Text", Translation.DataDictionary.Title);
                    headBuilder.CloseComponent();
                    headBuilder.OpenComponent<AvTableHead>(31);
                    headBuilder.AddAttribute(32, "Text", Translation.DataDictionary.IsActive);
                    headBuilder.CloseComponent();
                }));
                // Each row shows the title and a centered active flag.
                builder.AddAttribute(33, "ItemTemplate", (RenderFragment<ContentViewModel>)(content => rowBuilder =>
                {
                    rowBuilder.OpenComponent<AvTableCol>(34);
                    rowBuilder.AddAttribute(35, "Text", content.Title);
                    rowBuilder.CloseComponent();
                    rowBuilder.OpenComponent<AvTableCol>(37);
                    rowBuilder.AddAttribute(38, "CssClass", "center");
                    rowBuilder.AddAttribute(39, "ChildContent", (RenderFragment)(cellBuilder =>
                    {
                        cellBuilder.OpenComponent<AvBooleanView>(40);
                        cellBuilder.AddAttribute(41, "Value", content.IsActive);
                        cellBuilder.CloseComponent();
                    }));
                    rowBuilder.CloseComponent();
                }));
                builder.CloseComponent();

                // Pagination renders only when the current page has rows.
                builder.OpenComponent<AvPagination>(43);
                builder.AddAttribute(44, "CurrentPage", pagination.PageNo);
                builder.AddAttribute(45, "TotalPages", contentTotalPages);
                builder.AddAttribute(46, "SelectedPageChanged", EventCallback.Factory.Create<int>(this, ContentListPageChanged));
                builder.CloseComponent();
            }
            else
            {
                builder.OpenComponent<NoDataDefault>(47);
                builder.CloseComponent();
            }

            builder.CloseElement();
        }
        else
        {
            builder.OpenComponent<WaitingDefault>(48);
            builder.CloseComponent();
        }

        builder.CloseElement();

        // The dialog sits outside the container div; its cancel callback only hides it, and the
        // stored id is overwritten by the next DeleteItem.
        builder.OpenComponent<AvConfirmationDialog>(50);
        builder.AddAttribute(51, "OnConfirm", EventCallback.Factory.Create(this, DeleteItemConfirmed));
        builder.AddAttribute(52, "OnCancel", EventCallback.Factory.Create(this, () => { DeleteConfirmation.Hide(); }));
        builder.AddAttribute(53, "Title", Translation.SystemMessages.Message2001Title);
        builder.AddAttribute(54, "ChildContent", (RenderFragment)(dialogBuilder =>
        {
            dialogBuilder.AddContent(55, Translation.SystemMessages.Message2001);
        }));
        // Captures the dialog so DeleteItem and DeleteItemConfirmed can show and hide it.
        builder.AddComponentReferenceCapture(56, value => DeleteConfirmation = (AvConfirmationDialog)value);
        builder.CloseComponent();
    }

}
