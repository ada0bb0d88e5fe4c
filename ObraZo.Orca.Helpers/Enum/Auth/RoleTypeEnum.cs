namespace ObraZo.Orca.Helpers.Enum.Auth
{
    /// <summary>
    /// The kind of user a role stands for: members (People) or the portal's staff (Creator).
    /// </summary>
    public enum RoleTypeEnum : byte
    {
        None = 0,
        People = 1,
        Creator = 2
    }
}
