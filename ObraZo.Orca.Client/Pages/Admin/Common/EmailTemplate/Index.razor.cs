/*
 * Admin page that lists email templates one page at a time and lets the user view, create, edit
 * and delete them through one form component and one confirmation dialog. On initialisation it
 * sets the page size from app settings and loads the first page. Every action that changes the
 * list reloads it through GetEmailLayouts, which refreshes DataItems and the page count. The form
 * reports its mode back through OnModeChanged, and Submit uses that stored mode to choose between
 * insert and edit. Deleting takes two steps: DeleteItem remembers the id and opens the dialog, and
 * DeleteItemConfirmed acts on it.
 */
using ObraZo.Orca.Client.Component.Common.EmailTemplate;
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
using ObraZo.Orca.UI.Components.Viewer;
using ObraZo.Orca.ViewModels.Common.EmailMessage;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ObraZo.Orca.Client.Pages.Admin.Common.EmailTemplate;

[Route("/admin/emailtemplate")]
[Roles]
[Layout(typeof(AdminLayout))]
public class Index:AdminPage
{

    #region Injects

    [Inject]
    private EmailTemplateService EmailTemplatetService { get; set; }

    [Inject]
    private WebAppSetting WebAppSetting { get; set; }

    #endregion

    #region Params and Properties
    /// <summary>
    /// Null means nothing has loaded yet, and the render shows the waiting component. A successful
    /// load replaces the whole list, while a null response keeps the previous one.
    /// </summary>
    private IList<EmailTemplateViewModel> DataItems;
    /// <summary>
    /// Shared by the service request and the pager; PageNo decides which page GetEmailLayouts
    /// fetches.
    /// </summary>
    private Pagination pagination=new Pagination();
    /// <summary>
    /// Item passed to the form as DataItem. View, edit, form changes and submit set it, and a
    /// successful delete clears it.
    /// </summary>
    private EmailTemplateViewModel SelectedDataItem;
    private int emailTemplateTotalPages;
    private int selectedIndex = -1;
    /// <summary>
    /// Assigned only by reference capture during rendering, so it is null before the first render.
    /// The handlers that use it are wired to rendered components.
    /// </summary>
    private EmailTemplateForm1 FullForm;
    private AvConfirmationDialog DeleteConfirmation;
    #endregion

    #region EventsMethods

    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();
        // Set before the first load so that the first request already uses the configured page
        // size.
        pagination.PageSize = WebAppSetting.GeneralSettings.DefaultPageSize;
        await GetEmailLayouts();
    }

    /// <summary>
    /// Last mode the form reported; until then it holds the enum's default value.
    /// </summary>
    private FormEditorModeEnum formMode;
    protected void FormDataItemChanged(EmailTemplateViewModel e)
    {
        if (e == null)
        {
			selectedIndex = -1;
        }
        SelectedDataItem = e;
    }

    /// <summary>
    /// Fetches a fresh copy by id and hands it to the form through DataItem without changing the
    /// form's mode.
    /// </summary>
    protected async Task ShowItem(Guid Id)
    {
        SelectedDataItem = await EmailTemplatetService.GetByIdAsync(Id);
    }
    protected async Task NewItem()
    {
        // Unlike EditItem, SelectedDataItem is left as is; the form is relied on to start a blank
        // item in Insert mode.
        await FullForm!.ChangeMode(FormEditorModeEnum.Insert);
		selectedIndex = -1;		
    }

    /// <summary>
    /// Asks for a re-render so the loaded item reaches the form's DataItem parameter before the
    /// form switches to Edit mode.
    /// </summary>
    protected async Task EditItem(Guid Id)
    {
        SelectedDataItem = await EmailTemplatetService.GetByIdAsync(Id);
        StateHasChanged();
        await FullForm.ChangeMode(FormEditorModeEnum.Edit);
    }
    /// <summary>
    /// Holds the id between opening the dialog and confirming. Cancelling leaves it set, and the
    /// next DeleteItem overwrites it.
    /// </summary>
    private Guid selectedIdToDelete;

    /// <summary>
    /// Reached both from the form and from a table row; nothing is deleted until the dialog is
    /// confirmed.
    /// </summary>
    protected async Task DeleteItem(Guid Id)
    {
        selectedIdToDelete = Id;
        await DeleteConfirmation.Show();
    }

    protected async Task DeleteItemConfirmed()
    {
        if (await EmailTemplatetService.DeleteAsync(selectedIdToDelete))
        {
            await GetEmailLayouts();
            // Steps back a page when the delete emptied the current page. For example, page 3 held
            // one item; the reload returns 0 items, so PageNo becomes 2 and loads again. A null
            // DataItems makes the test false.
            if (DataItems?.Count == 0 && pagination.PageNo > 1)
            {
                pagination.PageNo--;
                await GetEmailLayouts();
            }
			SelectedDataItem = null;
			selectedIndex = -1;		
        }
        // The dialog closes whether or not the delete succeeded.
        DeleteConfirmation.Hide();
    }

    /// <summary>
    /// Receives the page number chosen in the pager and fetches that page.
    /// </summary>
    protected async Task EmailTemplateListPageChanged(int newPageIndex)
    {
        pagination.PageNo = newPageIndex;
        await GetEmailLayouts();
    }

    protected async Task Submit(EmailTemplateViewModel e)
    {
        SelectedDataItem = e;
        // Any mode other than Insert, including View or the default value, is treated as an edit.
        if (formMode == FormEditorModeEnum.Insert)
        {
            // A null result counts as failure: the form keeps its mode and the list is not
            // reloaded.
            if (await EmailTemplatetService.InsertAsync(SelectedDataItem) != null)
            {
                await FullForm!.ChangeMode(FormEditorModeEnum.View);
                await GetEmailLayouts();
            }
        }
        else
        {
            if (await EmailTemplatetService.EditAsync(SelectedDataItem) != null)
            {
                await FullForm!.ChangeMode(FormEditorModeEnum.View);
                await GetEmailLayouts();
            }
        }
    }


    /// <summary>
    /// Fetches the page that pagination describes; the empty response created first is always
    /// replaced by the awaited result. Render is requested even when the response is null, so stale
    /// data stays on screen.
    /// </summary>
    private async Task GetEmailLayouts()
    {
        var emailTemplateResponse = new PaginatedResponse<IList<EmailTemplateViewModel>>();
        emailTemplateResponse = await EmailTemplatetService.GetPaginatedAsync(pagination);
        if (emailTemplateResponse is not null)
        {
            DataItems = emailTemplateResponse.Data;
            emailTemplateTotalPages = emailTemplateResponse.TotalPages;
        }
        StateHasChanged();
    }
    #endregion

    #region Render

    /// <summary>
    /// The sequence numbers are fixed literals that Blazor uses to diff renders, so each must stay
    /// unique and tied to its position.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "container-lg pos-relative");

        builder.OpenComponent<AdminPageHeaderDefault>(2);
        builder.AddAttribute(3, "PageTitle", DataDictionary.EmailTemplate);
        builder.AddAttribute(4, "PageDescription", DataDictionary.EmailTemplateDesc);
        builder.CloseComponent();
        builder.AddMarkupContent(5, "\r\n    ");

        builder.OpenComponent<EmailTemplateForm1>(6);
        builder.AddAttribute(7, "DataItem", SelectedDataItem);
        builder.AddAttribute(8, "DataItemChanged", EventCallback.Factory.Create<EmailTemplateViewModel>(this, FormDataItemChanged));
        builder.AddAttribute(9, "OnItemDeleting", EventCallback.Factory.Create<Guid>(this, DeleteItem));
        // Stores the form's reported mode, which Submit reads later to choose between insert and
        // edit.
        builder.AddAttribute(10, "OnModeChanged", EventCallback.Factory.Create<FormEditorModeEnum>(this, mode => { formMode = mode; }));
        builder.AddAttribute(11, "OnValidSubmit", EventCallback.Factory.Create<EmailTemplateViewModel>(this, Submit));
        builder.AddComponentReferenceCapture(12, value => FullForm = (EmailTemplateForm1)value);
        builder.CloseComponent();

        // The header with the New button appears only after a first successful load.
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

            // An empty page shows the no-data component instead of the table and the pager.
            if (DataItems.Count > 0)
            {
                builder.OpenComponent<AvTable<EmailTemplateViewModel>>(19);
                // ToList hands the table a new list rather than the field itself.
                builder.AddAttribute(20, "DataItems", DataItems.ToList());
                builder.AddAttribute(21, "OnItemView", EventCallback.Factory.Create<Guid>(this, ShowItem));
                builder.AddAttribute(22, "OnItemEdit", EventCallback.Factory.Create<Guid>(this, EditItem));
                builder.AddAttribute(23, "OnItemDeleting", EventCallback.Factory.Create<Guid>(this, DeleteItem));
                builder.AddAttribute(24, "HeaderTemplate", (RenderFragment)(headBuilder =>
                {
                    headBuilder.OpenComponent<AvTableHead>(25);
                    headBuilder.AddAttribute(26, "Text", DataDictionary.TemplateName);
                    headBuilder.CloseComponent();
                    headBuilder.AddMarkupContent(27, "\r\n                        ");
                    headBuilder.OpenComponent<AvTableHead>(28);
                    headBuilder.AddAttribute(29, "Text", DataDictionary.EmailSubject);
                    headBuilder.CloseComponent();
                    headBuilder.AddMarkupContent(30, "\r\n                        ");
                    headBuilder.OpenComponent<AvTableHead>(31);
                    headBuilder.AddAttribute(32, "Text", DataDictionary.IsActive);
                    headBuilder.CloseComponent();
                }));
                // Builds one row per item: name, subject, and a centred active flag.
                builder.AddAttribute(33, "ItemTemplate", (RenderFragment<EmailTemplateViewModel>)(item => rowBuilder =>
                {
                    rowBuilder.OpenComponent<AvTableCol>(34);
                    rowBuilder.AddAttribute(35, "Text", item.TemplateName);
                    rowBuilder.CloseComponent();
                    rowBuilder.AddMarkupContent(36, "\r\n                        ");
                    rowBuilder.OpenComponent<AvTableCol>(37);
                    rowBuilder.AddAttribute(38, "Text", item.EmailSubject);
                    rowBuilder.CloseComponent();
                    rowBuilder.AddMarkupContent(39, "\r\n                        ");
                    rowBuilder.OpenComponent<AvTableCol>(40);
                    rowBuilder.AddAttribute(41, "CssClass", "center");
                    rowBuilder.AddAttribute(42, "ChildContent", (RenderFragment)(cellBuilder =>
                    {
                        cellBuilder.OpenComponent<AvBooleanView>(43);
                        cellBuilder.AddAttribute(44, "Value", item.IsActive);
                        cellBuilder.CloseComponent();
                    }));
                    rowBuilder.CloseComponent();
                }));
                builder.CloseComponent();
                builder.AddMarkupContent(45, "\r\n                ");

                builder.OpenComponent<AvPagination>(46);
                builder.AddAttribute(47, "CurrentPage", pagination.PageNo);
                // The total comes from the last successful load, not from counting DataItems.
                builder.AddAttribute(48, "TotalPages", emailTemplateTotalPages);
                builder.AddAttribute(49, "SelectedPageChanged", EventCallback.Factory.Create<int>(this, EmailTemplateListPageChanged));
                builder.CloseComponent();
            }
            else
            {
                builder.OpenComponent<NoDataDefault>(50);
                builder.CloseComponent();
            }
            builder.CloseElement();
        }
        else
        {
            builder.OpenComponent<WaitingDefault>(51);
            builder.CloseComponent();
        }
        builder.CloseElement();
        builder.AddMarkupContent(52, "\r\n");

        // Rendered outside the main div and on every render, so DeleteConfirmation is captured
        // even while the list is still loading.
        builder.OpenComponent<AvConfirmationDialog>(53);
        builder.AddAttribute(54, "OnConfirm", EventCallback.Factory.Create(this, DeleteItemConfirmed));
        builder.AddAttribute(55, "OnCancel", EventCallback.Factory.Create(this, () => { DeleteConfirmation.Hide(); }));
        builder.AddAttribute(56, "Title", SystemMessages.Message2001Title);
        builder.AddAttribute(57, "ChildContent", (RenderFragment)(dialogBuilder =>
        {
            dialogBuilder.AddContent(58, SystemMessages.Message2001);
        }));
        builder.AddComponentReferenceCapture(59, value => DeleteConfirmation = (AvConfirmationDialog)value);
        builder.CloseComponent();
    }

    #endregion
}
