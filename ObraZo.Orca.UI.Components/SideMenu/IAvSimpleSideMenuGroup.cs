namespace ObraZo.Orca.UI.Components.SideMenu
{
    /// <summary>
    /// A group that an AvSimpleSideMenu can hold and open.
    /// </summary>
    public interface IAvSimpleSideMenuGroup
    {
    }
}
