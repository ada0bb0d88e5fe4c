namespace ObraZo.Orca.Helpers.Enum.General
{
    /// <summary>
    /// The portal's roles, named by pages through nameof in their [Roles] attribute.
    /// </summary>
    public enum RoleEnum
    {
        CategoryRole
    }
}
