namespace ObraZo.Orca.Helpers.DTO
{
    /// <summary>
    /// The whole set of roles a user is to hold, keyed by role name with its title.
    /// </summary>
    public class UserRolesDTO
    {
        #region Properties

        public Guid UserId { get; set; }

        public Dictionary<string, string> Roles { get; set; }

        #endregion
    }
}
