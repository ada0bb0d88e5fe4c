/*
 * Admin page that lists city sector areas one page at a time and lets a user view, insert, edit
 * and delete them through a form component and a confirmation dialog. On start it sets page 1 with
 * the configured default page size and loads the list. Each successful insert, edit or delete
 * reloads the list through GetDataList. SelectedDataItem holds the record shown in the form, and
 * selectedIdToDelete carries the id from DeleteItem across the dialog to DeleteItemConfirmed.
 * FullForm and DeleteConfirmation are component references filled in from the markup after
 * rendering.
 */
using ObraZo.Orca.Client.Component.Core.NoData;
using ObraZo.Orca.Client.Component.Core.PageHeader;
using ObraZo.Orca.Client.Component.Core.Waiting;
using ObraZo.Orca.Client.Component.Lookup.CitySectorArea;
using ObraZo.Orca.Client.Infrastructure.PageBase;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Layout;
using ObraZo.Orca.Client.Services.Lookup;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.Helpers.Infrastructure.Attributes;
using ObraZo.Orca.Translation;
using ObraZo.Orca.UI.Common.EnumDefintion;
using ObraZo.Orca.UI.Components.Dialog;
using ObraZo.Orca.UI.Components.Pagination;
using ObraZo.Orca.UI.Components.Table;
using ObraZo.Orca.ViewModels.Lookup.CitySectorArea;
using Microsoft.AspNetCore.Components;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
namespace ObraZo.Orca.Client.Pages.Admin.Lookup.CitySectorArea;

[Route("/admin/location/area")]
[Roles(false, "LocationRole")]
[Layout(typeof(AdminLayout))]
public partial class Index : AdminPage
{
    #region [property]

    [Inject]
    public CitySectorAreaService CitySectorAreaService { get; set; }
    [Inject]
    private WebAppSetting WebAppSetting { get; set; }
    /// <summary>
    /// Page numbers are 1-based here; this object is passed as is to GetPaginatedAsync.
    /// </summary>
    Pagination pagination = new();
    int CitySectorAreaTotalPages = 0;
    /// <summary>
    /// -1 means no row is selected; every path that clears the selection resets it to -1.
    /// </summary>
    private int selectedIndex = -1;
    private IList<CitySectorAreaViewModel> DataItems { get; set; }
    private CitySectorAreaViewModel SelectedDataItem { get; set; } = null;
    FormEditorModeEnum formMode;
    CitySectorAreaForm1 FullForm;
    AvConfirmationDialog DeleteConfirmation;
    Guid selectedIdToDelete;
    #endregion [property]

    #region [implementation]

    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();
        pagination.PageNo = 1;
        pagination.PageSize = WebAppSetting.GeneralSettings.DefaultPageSize;
        await GetDataList();
    }

    /// <summary>
    /// A null item from the form also clears the row selection, while a non-null item leaves
    /// selectedIndex unchanged.
    /// </summary>
    protected void FormDataItemChanged(CitySectorAreaViewModel e)
    {
        if (e == null)
        {
            this.selectedIndex = -1;
        }
        this.SelectedDataItem = e;
    }

    protected async Task ShowItem(Guid Id)
    {
        SelectedDataItem = await CitySectorAreaService.GetByIdAsync(Id);
    }

    protected async Task NewItem()
    {
        await FullForm.ChangeMode(FormEditorModeEnum.Insert);
        this.selectedIndex = -1;
    }

    protected async Task EditItem(Guid Id)
    {
        this.SelectedDataItem = await CitySectorAreaService.GetByIdAsync(Id);
        // Re-render first so the form gets the fetched item before it is switched to Edit.
        StateHasChanged();
        await FullForm.ChangeMode(FormEditorModeEnum.Edit);
    }

    protected async Task DeleteItem(Guid Id)
    {
        // The id is kept until the user answers the dialog, because DeleteItemConfirmed reads it
        // then.
        this.selectedIdToDelete = Id;
        await this.DeleteConfirmation.Show();
    }

    protected async Task DeleteItemConfirmed()
    {
        if (await CitySectorAreaService.DeleteAsync(this.selectedIdToDelete))
        {
            await GetDataList();
            // If the delete emptied a page past the first, step back one page and reload, so page
            // 3 holding one row shows page 2.
            if (DataItems?.Count == 0 && pagination.PageNo > 1)
            {
                pagination.PageNo--;
                await GetDataList();
            }
            this.SelectedDataItem = null;
            this.selectedIndex = -1;
        }
        // The dialog closes whether or not the delete succeeded.
        this.DeleteConfirmation.Hide();
    }

    protected async Task CitySectorAreaListPageChanged(int newPageIndex)
    {
        pagination.PageNo = newPageIndex;
        await GetDataList();
    }

    protected void CancelDelete()
    {
        this.DeleteConfirmation.Hide();
    }

    protected async Task Submit(CitySectorAreaViewModel e)
    {
        // formMode is only updated through the form's OnModeChanged callback; any mode other than
        // Insert is submitted as an edit.
        if (formMode == FormEditorModeEnum.Insert)
        {
            var saved = await CitySectorAreaService.InsertAsync(e);
            // On a null result the form keeps its mode and the list is not reloaded.
            if (saved != null)
            {
                SelectedDataItem = saved;
                await FullForm.ChangeMode(FormEditorModeEnum.None);
                await GetDataList();
            }
        }
        else
        {
            var saved = await CitySectorAreaService.EditAsync(e);
            if (saved != null)
            {
                SelectedDataItem = saved;
                await FullForm.ChangeMode(FormEditorModeEnum.None);
                await GetDataList();
            }
        }
    }

    #endregion [implementation]

    #region [Methods]

    private async Task GetDataList()
    {
        PaginatedResponse<IList<CitySectorAreaViewModel>> res = new();
        // The empty response is replaced. If the service returns null, DataItems and
        // CitySectorAreaTotalPages keep their previous values, but the page still re-renders.
        res = await CitySectorAreaService.GetPaginatedAsync(pagination);
        if (res != null)
        {
            DataItems = res.Data;
            CitySectorAreaTotalPages = res.TotalPages;
        }
        StateHasChanged();
    }

    #endregion [Methods]
}
