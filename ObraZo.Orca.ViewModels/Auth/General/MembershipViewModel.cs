using ObraZo.Orca.Helpers.Enum.Auth;

namespace ObraZo.Orca.ViewModels.Auth.General
{
    /// <summary>
    /// A new account as the sign-up forms send it.
    /// </summary>
    public class MembershipViewModel
    {
        #region Properties

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string MobileNo { get; set; }

        public RoleTypeEnum Role { get; set; }

        public string CaptchaResponse { get; set; }

        #endregion
    }
}
