namespace ObraZo.Orca.Helpers.DTO
{
    /// <summary>
    /// An administrator's forced reset of another user's password.
    /// </summary>
    public class CustomResetPasswordDTO
    {
    }
}
