namespace ObraZo.Orca.ViewModels.Auth.General
{
    /// <summary>
    /// Second step of the two-step sign-in: the user name with the code sent to the user.
    /// </summary>
    public class UserAccount2Step
    {
        #region Properties

        public string UserName { get; set; }

        public string Code { get; set; }

        #endregion
    }
}
