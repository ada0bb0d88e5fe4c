/*
 * Blazor code-behind that toggles which of the passed-in work orders is selected and, after the
 * first render, derives the user's role type from their claims. ShowData selects an item by id, or
 * clears the selection when given the current id again.
 */
using ObraZo.Orca.ViewModels.WorkFlow.WorkOrder;
using ObraZo.Orca.UI.Common.Skin;
using ObraZo.Orca.ViewModels.Base;
using ObraZo.Orca.Helpers.Utility.Auth;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using System.Security.Claims;
using ObraZo.Orca.Helpers.Enum.Auth;
using ObraZo.Orca.Helpers.Enum;
using ObraZo.Orca.Helpers.Enum.WorkFlow;

namespace ObraZo.Orca.Client.Component.WorkFlow.WorkOrder;

public partial class WorkOrderHistoryList2
{
    [Inject]
    public NavigationManager NavigationManager { get; set; }
    [Parameter]
    public List<WorkOrderViewModel> HistoryWorkOrderItems { get; set; }

    [Parameter]
    public GeneralUserTypeEnum ViewerUserType { get; set; }

    [CascadingParameter]
	private Task<AuthenticationState> AuthenticationState { get; set; }
	protected override async Task OnAfterRenderAsync(bool firstRender)
	{
		if (firstRender)
		{
			var authState = await AuthenticationState;
			var user = authState.User;
			// Unauthenticated users keep the enum's default role type.
			if (user.Identity.IsAuthenticated)
				currentUserRoleType = user.Claims.GetRoleTypeByClaims();
		}
	}

    private Guid selectedId = Guid.Empty;
    private WorkOrderViewModel selectedData;
    private RoleTypeEnum currentUserRoleType;

    protected void ShowData(Guid id)
    {
		if (selectedId != id)
		{
			selectedId = id;
			// Single throws unless exactly one item in the list has this id.
			selectedData = HistoryWorkOrderItems.Single(c => c.Id == selectedId);
		}
		else
		{
			// selectedData still holds the previous item here; only selectedId marks the cleared
			// state.
			selectedId = Guid.Empty;
		}
	}
}
