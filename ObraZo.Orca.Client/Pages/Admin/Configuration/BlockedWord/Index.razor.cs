/*
 * Admin page for listing, creating, editing and deleting blocked words; it carries a Roles
 * attribute naming BlockedWordsRole. GetBlockedWords loads one page through BlockedWordService
 * into DataItems and blockedWordTotalPages, and BuildRenderTree turns these into an AvTable with
 * an AvPagination pager. A single BlockedWordForm1, captured into FullForm, shows
 * SelectedDataItem. Its OnModeChanged callback keeps formMode current, and Submit uses that value
 * to choose between insert and edit. A delete from the table or the form first stores the id and
 * opens the captured AvConfirmationDialog; only the dialog's OnConfirm calls the service.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using ObraZo.Orca.Client.Component.Configuration.BlockedWord;
using ObraZo.Orca.Client.Component.Core.NoData;
using ObraZo.Orca.Client.Component.Core.PageHeader;
using ObraZo.Orca.Client.Component.Core.Waiting;
using ObraZo.Orca.Client.Services.Common;
using ObraZo.Orca.Client.Services.Configuration;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.Translation;
using ObraZo.Orca.UI.Common.EnumDefintion;
using ObraZo.Orca.UI.Components.Button;
using ObraZo.Orca.UI.Components.Dialog;
using ObraZo.Orca.UI.Components.Pagination;
using ObraZo.Orca.UI.Components.Table;
using ObraZo.Orca.ViewModels.Configuration.BlockedWord;
using ObraZo.Orca.UI.Components.Viewer;
using ObraZo.Orca.Helpers.Infrastructure.Attributes;
using ObraZo.Orca.Client.Infrastructure.PageBase;
using ObraZo.Orca.Client.Layout;

namespace ObraZo.Orca.Client.Pages.Admin.Configuration.BlockedWord;

[Route("/admin/blocked-word")]
[Roles(true, new string[] { "BlockedWordsRole" })]
[Layout(typeof(AdminLayout))]
public class Index : AdminPage
{
    #region fields

    [Inject]
    private BlockedWordService BlockedWordService { get; set; }

    [Inject]
    private WebAppSetting WebAppSetting { get; set; }

    // Assigned only by the component reference capture in BuildRenderTree, so NewItem and EditItem
    // depend on the page having rendered once.
    private BlockedWordForm1 FullForm;

    // Mirrors the form's mode as reported through OnModeChanged. Submit treats Insert as an insert
    // and every other value as an edit.
    private FormEditorModeEnum formMode;

    private AvConfirmationDialog DeleteConfirmation;

    // Holds the id from the moment DeleteItem opens the dialog until DeleteItemConfirmed acts on
    // it.
    private Guid selectedIdToDelete;

    #endregion

    #region init

    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();

        // PageNo is not set here, so the first fetch uses whatever default new Pagination()
        // provides.
        pagination.PageSize = WebAppSetting.GeneralSettings.DefaultPageSize;

        await GetBlockedWords();
    }

    #endregion

    #region list

    private IList<BlockedWordViewModel> DataItems;

    private BlockedWordViewModel SelectedDataItem;

    private Pagination pagination = new Pagination();

    private int blockedWordTotalPages = 0;

    #endregion

    #region methods

    #region CURD

    // The record goes into SelectedDataItem, and the form receives it as DataItem on the next
    // render. That render is triggered by the EventCallback that invokes this method.
    protected async Task ShowItem(Guid Id)
    {
        SelectedDataItem = await BlockedWordService.GetByIdAsync(Id);
    }

    // Switches the form to Insert and leaves SelectedDataItem as it was.
    protected async Task NewItem()
    {
        await FullForm.ChangeMode(FormEditorModeEnum.Insert);
    }

    protected async Task EditItem(Guid Id)
    {
        // The record is fetched into SelectedDataItem before the form switches to Edit.
        SelectedDataItem = await BlockedWordService.GetByIdAsync(Id);
        await FullForm.ChangeMode(FormEditorModeEnum.Edit);
        StateHasChanged();
    }

    protected async Task DeleteItem(Guid Id)
    {
        selectedIdToDelete = Id;
        await DeleteConfirmation.Show();
    }

    // Runs from the dialog's OnConfirm. After a successful delete the current page is reloaded. If
    // that page comes back empty and its number is above the default first page, the page number
    // drops by one and the list is fetched again. For example, deleting the only word on page 3
    // leaves page 3 empty, so page 2 is loaded instead. The dialog is hidden whether or not the
    // delete succeeded.
    protected async Task DeleteItemConfirmed()
    {

        if (await BlockedWordService.DeleteAsync(selectedIdToDelete))
        {
            await GetBlockedWords();
            if (DataItems != null && DataItems.Count == 0 && pagination.PageNo > new Pagination().PageNo)
            {
                pagination.PageNo--;
                await GetBlockedWords();
            }
            // Clears the form's record, but only after a successful delete.
            SelectedDataItem = null;
        }

        DeleteConfirmation.Hide();
    }

    #endregion

    #region List
    protected async Task BlockedWordListPageChanged(int newPageIndex)
    {
        pagination.PageNo = newPageIndex;
        await GetBlockedWords();
    }

    #endregion

    #endregion

    // Called by the form's OnValidSubmit with the submitted model. A non-null result from
    // InsertAsync or EditAsync counts as success: the form returns to View and the list reloads. A
    // null result leaves the form in its current mode and the list is not refreshed.
    protected async Task Submit(BlockedWordViewModel e)
    {
        SelectedDataItem = e;

        if (formMode == FormEditorModeEnum.Insert)
        {

            if (await BlockedWordService.InsertAsync(SelectedDataItem) != null)
            {
                await FullForm.ChangeMode(FormEditorModeEnum.View);
                await GetBlockedWords();
            }
        }
        else
        {
            if (await BlockedWordService.EditAsync(SelectedDataItem) != null)
            {
                await FullForm.ChangeMode(FormEditorModeEnum.View);
                await GetBlockedWords();
            }
        }
    }

    private async Task GetBlockedWords()
    {

        var response = new PaginatedResponse<IList<BlockedWordViewModel>>();
        response = await BlockedWordService.GetPaginatedAsync(pagination);

        // A null response keeps the previous DataItems and blockedWordTotalPages. A response whose
        // Data is null sets DataItems to null, and the page then shows WaitingDefault.
        if (response != null)
        {
            DataItems = response.Data;
            blockedWordTotalPages = response.TotalPages;
        }

        StateHasChanged();
    }

    #region render

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "container-lg pos-relative");

        builder.OpenComponent<AdminPageHeaderDefault>(2);
        builder.AddAttribute(3, "PageTitle", DataDictionary.BlockedWord);
        builder.AddAttribute(4, "PageDescription", DataDictionary.BlockedWordDesc);
        builder.CloseComponent();

        // The form is rendered whether or not the list has loaded, so FullForm is captured on the
        // first render.
        builder.OpenComponent<BlockedWordForm1>(5);
        builder.AddAttribute(6, "DataItem", SelectedDataItem);
        builder.AddAttribute(7, "OnItemDeleting", EventCallback.Factory.Create<Guid>(this, DeleteItem));
        // Keeps formMode in step with the form so that Submit knows which service call to make.
        builder.AddAttribute(8, "OnModeChanged", EventCallback.Factory.Create<FormEditorModeEnum>(this, mode => { formMode = mode; }));
        builder.AddAttribute(9, "OnValidSubmit", EventCallback.Factory.Create<BlockedWordViewModel>(this, Submit));
        builder.AddComponentReferenceCapture(10, component => FullForm = (BlockedWordForm1)component);
        builder.CloseComponent();

        // DataItems is null until the first response arrives, and during that time WaitingDefault
        // is shown. An empty list still shows the New button, followed by NoDataDefault.
        if (DataItems != null)
        {
            builder.OpenElement(11, "div");
            builder.AddAttribute(12, "class", "av-data-list mt-3");

            RenderFragment tableHeaderContent = content =>
            {
                content.OpenComponent<AvNewButton>(0);
                content.AddAttribute(1, "OnClick", EventCallback.Factory.Create<EventArgs>(this, NewItem));
                content.CloseComponent();
            };

            builder.OpenComponent<AvTableHeader>(13);
            builder.AddAttribute(14, "ChildContent", tableHeaderContent);
            builder.CloseComponent();

            if (DataItems.Count > 0)
            {
                RenderFragment headerTemplate = content =>
                {
                    content.OpenComponent<AvTableHead>(0);
                    content.AddAttribute(1, "Text", DataDictionary.Word);
                    content.CloseComponent();

                    content.OpenComponent<AvTableHead>(2);
                    content.AddAttribute(3, "Text", DataDictionary.AlternativeWord);
                    content.CloseComponent();

                    content.OpenComponent<AvTableHead>(4);
                    content.AddAttribute(5, "Text", DataDictionary.IsBlockedWord);
                    content.CloseComponent();
                };

                // Each row shows Word, AlternativeWord, and a centred AvBooleanView of
                // IsBlockedWord.
                RenderFragment<BlockedWordViewModel> itemTemplate = blockedWord => content =>
                {
                    content.OpenComponent<AvTableCol>(0);
                    content.AddAttribute(1, "Text", blockedWord.Word);
                    content.CloseComponent();

                    content.OpenComponent<AvTableCol>(2);
                    content.AddAttribute(3, "Text", blockedWord.AlternativeWord);
                    content.CloseComponent();

                    RenderFragment booleanContent = inner =>
                    {
                        inner.OpenComponent<AvBooleanView>(0);
                        inner.AddAttribute(1, "Value", blockedWord.IsBlockedWord);
                        inner.CloseComponent();
                    };

                    content.OpenComponent<AvTableCol>(4);
                    content.AddAttribute(5, "CssClass", "center");
                    content.AddAttribute(6, "ChildContent", booleanContent);
                    content.CloseComponent();
                };

                builder.OpenComponent<AvTable<BlockedWordViewModel>>(15);
                builder.AddAttribute(16, "DataItems", DataItems.ToList());
                // Each row action passes the item's Guid. View and edit both fetch the record
                // again by id, and delete goes through the confirmation dialog.
                builder.AddAttribute(17, "OnItemView", EventCallback.Factory.Create<Guid>(this, ShowItem));
                builder.AddAttribute(18, "OnItemEdit", EventCallback.Factory.Create<Guid>(this, EditItem));
                builder.AddAttribute(19, "OnItemDeleting", EventCallback.Factory.Create<Guid>(this, DeleteItem));
                builder.AddAttribute(20, "HeaderTemplate", headerTemplate);
                builder.AddAttribute(21, "ItemTemplate", itemTemplate);
                builder.CloseComponent();

                builder.OpenComponent<AvPagination>(22);
                builder.AddAttribute(23, "CurrentPage", pagination.PageNo);
                builder.AddAttribute(24, "TotalPages", blockedWordTotalPages);
                builder.AddAttribute(25, "SelectedPageChanged", EventCallback.Factory.Create<int>(this, BlockedWordListPageChanged));
                builder.CloseComponent();
            }
            else
            {
                builder.OpenComponent<NoDataDefault>(26);
                builder.CloseComponent();
            }

            builder.CloseElement();
        }
        else
        {
            builder.OpenComponent<WaitingDefault>(27);
            builder.CloseComponent();
        }

        builder.CloseElement();

        RenderFragment confirmationContent = content =>
        {
            content.AddContent(0, SystemMessages.Message2001);
        };

        // The dialog sits outside the page container and is always rendered, so DeleteConfirmation
        // is captured for DeleteItem to show. Cancel only hides the dialog, and selectedIdToDelete
        // keeps its value until the next DeleteItem overwrites it.
        builder.OpenComponent<AvConfirmationDialog>(28);
        builder.AddAttribute(29, "OnConfirm", EventCallback.Factory.Create(this, DeleteItemConfirmed));
        builder.AddAttribute(30, "OnCancel", EventCallback.Factory.Create(this, () => { DeleteConfirmation.Hide(); }));
        builder.AddAttribute(31, "Title", SystemMessages.Message2001Title);
        builder.AddAttribute(32, "ChildContent", confirmationContent);
        builder.AddComponentReferenceCapture(33, component => DeleteConfirmation = (AvConfirmationDialog)component);
        builder.CloseComponent();
    }

    #endregion
}
