/*
 * Wraps a single UserExitTypeEnum value, which defaults to the enum's zero member.
 */
using ObraZo.Orca.Helpers.Enum.Auth;

namespace ObraZo.Orca.ViewModels.Auth.General
{
    public class UserLogoutInfo
    {
        #region Properties

        public UserExitTypeEnum ExitTypeEnum { get; set; }

        #endregion
    }
}
