/*
 * Backs an admin page that lists roles one page at a time and lets the user view, create, edit and
 * delete them through a single RoleForm1 editor. Each action loads or builds SelectedDataItem and
 * then switches the form's mode. GetRoles fetches the current page from RoleService again and
 * re-renders the page. Deleting takes two steps: DeleteItem stores the id and opens a confirmation
 * dialog, and DeleteItemConfirmed or CancelDelete finishes it. FullForm and DeleteConfirmation
 * must be set before any action method runs.
 */
using ObraZo.Orca.Client.Component.Auth.Role;
using ObraZo.Orca.Client.Infrastructure.PageBase;
using ObraZo.Orca.Client.Services.Auth;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.Helpers.Infrastructure.Attributes;
using ObraZo.Orca.UI.Common.EnumDefintion;
using ObraZo.Orca.UI.Components.Dialog;
using ObraZo.Orca.ViewModels.Auth;

using Microsoft.AspNetCore.Components;

namespace ObraZo.Orca.Client.Pages.Admin.Security.UserRole;

[Layout(typeof(ObraZo.Orca.Client.Layout.AdminLayout))]
[Route("/admin/role")]
[Roles(false)]
public partial class RoleManager : AdminPage
{

    [Inject]
    private RoleService RoleService { get; set; } = default!;

    [Inject]
    private WebAppSetting WebAppSetting { get; set; } = default!;

    private Pagination pagination = new Pagination();
    private AvConfirmationDialog DeleteConfirmation = default!;
    /// <summary>
    /// Minus one means no row is selected; it is reset on a new item, a cancelled or successful
    /// delete, and a cleared form item.
    /// </summary>
    private int selectedIndex = -1;
    /// <summary>
    /// Holds the id between DeleteItem and the confirmation handler, which reads it after the
    /// dialog closes.
    /// </summary>
    private Guid selectedIdToDelete = default!;
    private int recordsTotalPages;

    private IList<OrcaRoleViewModel> DataItems { get; set; } = default!;
    private OrcaRoleViewModel SelectedDataItem { get; set; } = default!;
    private FormEditorModeEnum formMode = FormEditorModeEnum.None;
    private RoleForm1 FullForm = default!;

    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();
        pagination.PageNo = 1;
        pagination.PageSize = WebAppSetting.GeneralSettings.DefaultPageSize;
        // The first page is loaded only after the page number and page size are set, since
        // GetRoles sends the pagination as it stands.
        await GetRoles();
    }

    protected void FormDataItemChanged(OrcaRoleViewModel e)
    {
        // A null item means the form cleared its selection, so the list highlight is dropped too.
        if (e == null)
        {
            selectedIndex = -1;
        }
        SelectedDataItem = e;
    }

    protected async Task ShowItem(Guid Id)
    {
        SelectedDataItem = await RoleService.GetByIdAsync(Id);
        // None mode shows the fetched role without opening it for editing.
        await FullForm.ChangeMode(FormEditorModeEnum.None);
        StateHasChanged();
    }

    protected async Task NewItem()
    {
        SelectedDataItem = new OrcaRoleViewModel();
        await FullForm.ChangeMode(FormEditorModeEnum.Insert);
        selectedIndex = -1;
        StateHasChanged();
    }

    protected async Task EditItem(Guid Id)
    {
        SelectedDataItem = await RoleService.GetByIdAsync(Id);
        await FullForm.ChangeMode(FormEditorModeEnum.Edit);
        StateHasChanged();
    }

    protected async Task DeleteItem(Guid Id)
    {
        selectedIdToDelete = Id;
        await DeleteConfirmation.Show();
    }

    protected async Task DeleteItemConfirmed()
    {
        if (await RoleService.DeleteAsync(selectedIdToDelete))
        {
            await GetRoles();
            // Deleting the only role on the last page leaves it empty, so step back a page and
            // reload; for example, page 3 holding one role becomes page 2.
            if (DataItems?.Count == 0 && pagination.PageNo > 1)
            {
                pagination.PageNo--;
                await GetRoles();
            }
            SelectedDataItem = null!;
            selectedIndex = -1;
        }
        // The dialog closes whether or not the delete succeeded.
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
        await GetRoles();
    }

    /// <summary>
    /// Inserts when the form last reported Insert mode, otherwise edits. The form returns to None
    /// and the list reloads only when the service returns a non-null result.
    /// </summary>
    protected async Task Submit(OrcaRoleViewModel e)
    {
        SelectedDataItem = e;
        if (formMode == FormEditorModeEnum.Insert)
        {
            if (await RoleService.InsertAsync(SelectedDataItem) != null)
            {
                await FullForm.ChangeMode(FormEditorModeEnum.None);
                await GetRoles();
            }
        }
        else
        {
            if (await RoleService.EditAsync(SelectedDataItem) != null)
            {
                await FullForm.ChangeMode(FormEditorModeEnum.None);
                await GetRoles();
            }
        }
    }

    private async Task GetRoles()
    {
        PaginatedResponse<IList<OrcaRoleViewModel>> roleResult = new PaginatedResponse<IList<OrcaRoleViewModel>>();
        roleResult = await RoleService.GetPaginatedAsync(pagination);
        // A null result keeps the previous list and page count, but the page still re-renders.
        if (roleResult != null)
        {
            DataItems = roleResult.Data!;
            recordsTotalPages = roleResult.TotalPages!;
        }
        StateHasChanged();
    }

}
