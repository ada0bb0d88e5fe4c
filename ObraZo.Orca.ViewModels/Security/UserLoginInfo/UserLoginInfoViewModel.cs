using ObraZo.Orca.Helpers.Enum.Auth;

namespace ObraZo.Orca.ViewModels.Security.UserLoginInfo
{
    /// <summary>
    /// One sign-in of the user and, once it ended, how it ended.
    /// </summary>
    public class UserLoginInfoViewModel
    {
        #region Properties

        public Guid Id { get; set; }

        public string UserName { get; set; }

        public DateTime LoginDate { get; set; }

        public DateTime? LogoutDate { get; set; }

        public string IpAddress { get; set; }

        public string UserAgent { get; set; }

        public UserExitTypeEnum ExitTypeEnum { get; set; }

        #endregion
    }
}
