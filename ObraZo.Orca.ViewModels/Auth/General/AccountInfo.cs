namespace ObraZo.Orca.ViewModels.Auth.General
{
    /// <summary>
    /// The signed-in user's account details.
    /// </summary>
    public class AccountInfo
    {
        #region Properties

        public string Email { get; set; }

        #endregion
    }
}
