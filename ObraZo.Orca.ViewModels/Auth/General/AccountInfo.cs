/*
 * A plain data holder with four settable properties and no validation attributes or logic, so any
 * of them may arrive null or default.
 */
namespace ObraZo.Orca.ViewModels.Auth.General
{
    /// <summary>
    /// The signed-in user's account details.
    /// </summary>
    public class AccountInfo
    {
        #region Properties

        public string UserName { get; set; }

        public string Email { get; set; }

        public bool EmailConfirmed { get; set; }

        public string MobileNo { get; set; }

        #endregion
    }
}
