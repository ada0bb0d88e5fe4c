/*
 * Drives an admin page that lists SMS templates one page at a time and edits them through a form
 * component. Initialization takes the page size from the web app settings and loads the first
 * page. Every successful insert, edit or delete reloads the current page through the same loader.
 * The list events, the confirmation dialog and the form submit share the selected item, the form
 * reference and the pending delete id.
 */
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Helpers.Infrastructure.Attributes;
using ObraZo.Orca.Translation;
using ObraZo.Orca.UI.Common.EnumDefintion;
using ObraZo.Orca.ViewModels.Common.SMSTemplate;
using ObraZo.Orca.Client.Services.Common;
using System.Linq.Expressions;
using ObraZo.Orca.Client.Infrastructure.PageBase;
using ObraZo.Orca.Client.Component.Common.SMSTemplate;
using Microsoft.AspNetCore.Components;
using ObraZo.Orca.UI.Components.Dialog;
using ObraZo.Orca.Client.Component.Core.Waiting;

namespace ObraZo.Orca.Client.Pages.Admin.Common.SMSTemplate;

[Roles(false)]
public partial class Index : AdminPage
{

    IList<SMSTemplateViewModel> DataItems;
    Helpers.DTO.Pagination pagination = new();
    private SMSTemplateViewModel SelectedDataItem;
    /// <summary>
    /// -1 means no row is selected; it is reset whenever the selection is cleared or a new item is
    /// started.
    /// </summary>
    private int selectedIndex = -1;
    private int SMSTemplateTotalPages;

    [Inject] private SMSTemplateService SMSTemplatetService { get; set; }
    [Inject] private WebAppSetting WebAppSetting { get; set; }


    #region Load

    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();
        pagination.PageSize = WebAppSetting.GeneralSettings.DefaultPageSize;
        await GetSMSLayouts();
    }


    protected void FormDataItemChanged(SMSTemplateViewModel e)
    {
        // A null item resets the row index, and the selection is still overwritten with null
        // below.
        if (e == null)
        {
            selectedIndex = -1;
        }

        SelectedDataItem = e;
    }

    private async Task GetSMSLayouts()
    {
        var result = new Helpers.DTO.PaginatedResponse<IList<SMSTemplateViewModel>>();

        // If the service returns null, DataItems and the page count keep their previous values.
        result = await SMSTemplatetService.GetPaginatedAsync(pagination);

        if (result != null)
        {
            DataItems = result.Data;
            SMSTemplateTotalPages = result.TotalPages;
        }

        StateHasChanged();
    }
    #endregion
    #region Events
    protected async Task ShowItem(Guid Id)
    {
        SelectedDataItem = await SMSTemplatetService.GetByIdAsync(Id);
    }

    protected async Task NewItem()
    {
        await FullForm.ChangeMode(FormEditorModeEnum.Insert);
        selectedIndex = -1;
    }

    protected async Task EditItem(Guid Id)
    {
        SelectedDataItem = await SMSTemplatetService.GetByIdAsync(Id);
        // Rerenders before switching mode so the form already holds the fetched item when it
        // enters edit mode.
        StateHasChanged();
        await FullForm.ChangeMode(FormEditorModeEnum.Edit);
    }

    Guid selectedIdToDelete = Guid.Empty;
    AvConfirmationDialog DeleteConfirmation;
    protected async Task DeleteItem(Guid Id)
    {

        // The id is kept until the dialog confirms, because DeleteItemConfirmed takes no argument.
        selectedIdToDelete = Id;
        await DeleteConfirmation.Show();
    }
    protected async Task DeleteItemConfirmed()
    {

        var res = await SMSTemplatetService.DeleteAsync(selectedIdToDelete);

        if (res)
        {
            await GetSMSLayouts();
            // For example, deleting the only item on page 3 returns an empty page, so the page
            // number drops to 2 and the list is fetched again; on page 1 an empty list is left as
            // is.
            if (DataItems?.Count == 0 && pagination.PageNo > 1)
            {
                pagination.PageNo--;
                await GetSMSLayouts();
            }
            SelectedDataItem = null;
            selectedIndex = -1;
        }
        // The dialog closes whether or not the delete succeeded.
        DeleteConfirmation.Hide();
    }
    protected async Task SMSTemplateListPageChanged(int newPageIndex)
    {
        pagination.PageNo = newPageIndex;
        await GetSMSLayouts();
    }

    #endregion
    #region SubmitForms
    FormEditorModeEnum formMode;
    SMSTemplateForm1 FullForm;

    protected async Task Submit(SMSTemplateViewModel e)
    {
        SelectedDataItem = e;
        // formMode is set only through the form's OnModeChanged callback, so anything other than
        // Insert, including View, is submitted as an edit.
        if (formMode == FormEditorModeEnum.Insert)
        {
            // A null result counts as failure, so the form stays in its current mode with the
            // entered values.
            if (await SMSTemplatetService.InsertAsync(SelectedDataItem) != null)
            {
                await FullForm.ChangeMode(FormEditorModeEnum.View);
                await GetSMSLayouts();
            }
        }
        else
        {
            if (await SMSTemplatetService.EditAsync(SelectedDataItem) != null)
            {
                await FullForm.ChangeMode(FormEditorModeEnum.View);
                await GetSMSLayouts();
            }
        }
    }

    #endregion
}
