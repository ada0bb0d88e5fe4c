namespace ObraZo.Orca.Helpers.Enum.Auth
{
    /// <summary>
    /// How a user's session ended.
    /// </summary>
    public enum UserExitTypeEnum : byte
    {
        None = 0,
        ManualLogout = 1
    }
}
