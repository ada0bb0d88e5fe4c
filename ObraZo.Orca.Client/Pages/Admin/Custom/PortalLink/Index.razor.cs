/*
 * An admin page that lists portal links and lets the user view, create, edit and delete them, with
 * its markup built by hand in BuildRenderTree. The list is loaded from PortalLinkService on
 * initialization and reloaded after each successful save or delete. A single PortalLinkForm1 shows
 * the selected item and reports its mode back through OnModeChanged into formMode, which Submit
 * reads to choose between insert and edit. Deletes go through a confirmation dialog, with the
 * target id held in a field between the request and the confirmation.
 */
using ObraZo.Orca.Client.Component.Core.NoData;
using ObraZo.Orca.Client.Component.Core.PageHeader;
using ObraZo.Orca.Client.Component.Core.Waiting;
using ObraZo.Orca.Client.Component.Custom.PortalLink;
using ObraZo.Orca.Client.Infrastructure.PageBase;
using ObraZo.Orca.Client.Layout;
using ObraZo.Orca.Client.Services.Custom;
using ObraZo.Orca.Helpers.Infrastructure.Attributes;
using ObraZo.Orca.Translation;
using ObraZo.Orca.UI.Common.EnumDefintion;
using ObraZo.Orca.UI.Components.Alert;
using ObraZo.Orca.UI.Components.Button;
using ObraZo.Orca.UI.Components.Dialog;
using ObraZo.Orca.UI.Components.Table;
using ObraZo.Orca.ViewModels.Custom.PortalLink;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ObraZo.Orca.Client.Pages.Admin.Custom.PortalLink;

[Route("/admin/portal-link")]
[Roles(true, "PortalLinkRole")]
[Layout(typeof(AdminLayout))]
public class Index : AdminPage
{
    [Inject]
    private PortalLinkService PortalLinkService { get; set; }


    PortalLinkForm1 FullForm;
    AvConfirmationDialog DeleteConfirmation;
    /// <summary>
    /// Set by DeleteItem and read by DeleteItemConfirmed. Cancelling or confirming does not clear
    /// it.
    /// </summary>
    Guid selectedIdToDelete;
    /// <summary>
    /// Reset to -1 whenever the selection is cleared or a new item is started.
    /// </summary>
    int selectedIndex = -1;
    /// <summary>
    /// Holds the enum's default value until the form first reports a mode. Submit treats every
    /// value other than Insert as an edit.
    /// </summary>
    FormEditorModeEnum formMode;
    /// <summary>
    /// Null means the list has not loaded yet, so the waiting component is rendered. An empty list
    /// renders the no-data component instead.
    /// </summary>
    IList<PortalLinkViewModel>? DataItems { get; set; }
    PortalLinkViewModel? selectedDataItem { get; set; }

    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();
        await GetDataList();
    }

    protected void FormDataItemChanged(PortalLinkViewModel e)
    {
        // A null item from the form clears the index before the null is stored as the selection.
        if (e == null)
        {
            selectedIndex = -1;
        }
        selectedDataItem = e;
    }
    protected async Task ShowItem(Guid Id)
    {
        selectedDataItem = await PortalLinkService.GetByIdAsync(Id);
    }
    protected async Task NewItem()
    {
        // The form's OnModeChanged callback then sets formMode to Insert, which Submit depends on
        // to call InsertAsync.
        await FullForm.ChangeMode(FormEditorModeEnum.Insert);
        selectedIndex = -1;
    }
    protected async Task EditItem(Guid Id)
    {
        selectedDataItem = await PortalLinkService.GetByIdAsync(Id);
        // Requests a re-render so the freshly loaded item can reach the form's DataItem parameter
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
        // The list is reloaded and the selection cleared only when the service reports success.
        // The dialog is hidden in both cases.
        if (await PortalLinkService.DeleteAsync(selectedIdToDelete))
        {
            await GetDataList();
            selectedDataItem = null;
            selectedIndex = -1;
        }
        DeleteConfirmation.Hide();
    }
    protected async Task Submit(PortalLinkViewModel e)
    {
        PortalLinkViewModel? saved;
        if (formMode == FormEditorModeEnum.Insert)
        {
            saved = await PortalLinkService.InsertAsync(e);
        }
        else
        {
            saved = await PortalLinkService.EditAsync(e);
        }
        // A null result leaves the form in its current mode and the list untouched, so the user
        // can correct the data and submit again.
        if (saved != null)
        {
            selectedDataItem = saved;
            await FullForm.ChangeMode(FormEditorModeEnum.None);
            await GetDataList();
        }
    }
    private async Task GetDataList()
    {
        // The explicit render shows the loaded list straight away, including the first load from
        // OnInitializedAsync.
        DataItems = await PortalLinkService.GetAsync();
        StateHasChanged();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The literal sequence numbers identify each frame's source position for Blazor's diffing.
        // Each is used once and stays the same across renders.
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "container-lg pos-relative");

        builder.OpenComponent<AdminPageHeaderDefault>(2);
        builder.AddAttribute(3, "PageTitle", DataDictionary.PortalLink);
        builder.AddAttribute(4, "PageDescription", DataDictionary.PortalLinkDesc);
        builder.CloseComponent();
        builder.AddMarkupContent(5, "\r\n    ");

        builder.OpenComponent<PortalLinkForm1>(6);
        builder.AddAttribute(7, "DataItem", selectedDataItem);
        builder.AddAttribute(8, "DataItemChanged", EventCallback.Factory.Create<PortalLinkViewModel>(this, FormDataItemChanged));
        builder.AddAttribute(9, "OnItemDeleting", EventCallback.Factory.Create<Guid>(this, DeleteItem));
        builder.AddAttribute(10, "OnModeChanged", EventCallback.Factory.Create<FormEditorModeEnum>(this, e => { formMode = e; }));
        builder.AddAttribute(11, "OnValidSubmit", EventCallback.Factory.Create<PortalLinkViewModel>(this, Submit));
        // FullForm is only assigned here during rendering, so NewItem, EditItem and Submit work
        // only after the first render.
        builder.AddComponentReferenceCapture(12, value => FullForm = (PortalLinkForm1)value);
        builder.CloseComponent();

        if (DataItems != null)
        {
            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "av-data-list");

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
                builder.OpenComponent<AvTable<PortalLinkViewModel>>(19);
                // ToList passes the table a new List built from the current items on every render.
                builder.AddAttribute(20, "DataItems", DataItems.ToList());
                builder.AddAttribute(21, "OnItemView", EventCallback.Factory.Create<Guid>(this, ShowItem));
                builder.AddAttribute(22, "OnItemEdit", EventCallback.Factory.Create<Guid>(this, EditItem));
                builder.AddAttribute(23, "OnItemDeleting", EventCallback.Factory.Create<Guid>(this, DeleteItem));
                builder.AddAttribute(24, "HeaderTemplate", (RenderFragment)(headBuilder =>
                {
                    headBuilder.OpenComponent<AvTableHead>(25);
                    headBuilder.AddAttribute(26, "Text", DataDictionary.Title);
                    headBuilder.CloseComponent();
                }));
                builder.AddAttribute(27, "ItemTemplate", (RenderFragment<PortalLinkViewModel>)(portalLink => colBuilder =>
                {
                    colBuilder.OpenComponent<AvTableCol>(28);
                    colBuilder.AddAttribute(29, "Text", portalLink.Title);
                    colBuilder.CloseComponent();
                }));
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

        builder.CloseElement();
        builder.AddMarkupContent(32, "\r\n");

        builder.OpenComponent<AvConfirmationDialog>(33);
        builder.AddAttribute(34, "OnConfirm", EventCallback.Factory.Create(this, DeleteItemConfirmed));
        // Cancelling only hides the dialog and leaves the stored id in place until the next
        // DeleteItem call overwrites it.
        builder.AddAttribute(35, "OnCancel", EventCallback.Factory.Create(this, () => { DeleteConfirmation.Hide(); }));
        builder.AddAttribute(36, "Title", SystemMessages.Message2001Title);
        builder.AddAttribute(37, "ChildContent", (RenderFragment)(contentBuilder =>
        {
            contentBuilder.AddContent(38, SystemMessages.Message2001);
        }));
        // DeleteItem calls Show on this captured reference, so delete requests work only after the
        // dialog has rendered once.
        builder.AddComponentReferenceCapture(39, value => DeleteConfirmation = (AvConfirmationDialog)value);
        builder.CloseComponent();
    }
}
