/*
 * Empty ComponentBase subclass whose only content is a Layout attribute naming AdminLayout.
 */
using ObraZo.Orca.Client.Layout;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.ViewModels.Security.UserLoginInfo;
using Microsoft.AspNetCore.Components;
namespace ObraZo.Orca.Client.Pages.Admin
{
    [Layout(typeof(AdminLayout))]
    public class _Imports: ComponentBase
    {
    }
}
