/*
 * Blazor form for registering a customer membership: initialization loads customer roles into a
 * list and a name-to-title dictionary, each parameter update puts a new random password into the
 * bound DataItem, and a valid submit is passed to the parent through OnValidSubmit.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Configuration;
using Tewr.Blazor.FileReader;
using Microsoft.AspNetCore.Components.Forms;
using ObraZo.Orca.Helpers.Enum.General;
using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.Assistant;
using ObraZo.Orca.ViewModels.Auth.General;
using ObraZo.Orca.ViewModels.Auth;
using ObraZo.Orca.Client.Services.Auth;

namespace ObraZo.Orca.Client.Component.Auth.Customer;

public partial class CustomerRegisterForm1 : ComponentBase
{
    [Inject]
    RoleService RoleService { get; set; }

    [Inject]
    IToastService ToastService { get; set; }

    [Parameter]
    public EventCallback OnValidSubmit { get; set; }
    [Parameter] public InternalMembershipViewModel DataItem { get; set; } = default!;
    private Dictionary<string, string> roleDictionary = new Dictionary<string, string>();
    IList<OrcaRoleViewModel> roleList { get; set; } = default!;

    protected async override Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();
        await getRoles();
    }

    /// <summary>
    /// Runs on every parameter update, so each re-render by the parent replaces any password
    /// already in DataItem.
    /// </summary>
    protected override void OnParametersSet()
    {
        GeneratePassword();
    }

    private async Task HandleValidSubmit()
    {
        await OnValidSubmit.InvokeAsync();
    }

    private async Task getRoles()
    {
        roleList = await RoleService.GetCustomerRolesAsync();
        // A null result leaves the dictionary empty; a repeated role Name makes Add throw.
        if (roleList != null)
        {
            foreach (var r in roleList)
            {
                roleDictionary.Add(r.Name, r.Title);
            }
        }
    }

    private void GeneratePassword()
    {
        // DataItem and its UserInfo must be set by the parent before this runs.
        DataItem.UserInfo.Password = RandomUtility.GetRandomPassword(3, 2, 2, 1);
    }

}
