using System.ComponentModel.DataAnnotations;
using ObraZo.Orca.Translation;

namespace ObraZo.Orca.ViewModels.Auth.General
{
    /// <summary>
    /// The sign-in part of a new account: its e-mail address, which is also its user name, and
    /// its password.
    /// </summary>
    public class UserInfo
    {
        #region Properties

        [Required(ErrorMessageResourceType = typeof(SystemMessages), ErrorMessageResourceName = nameof(SystemMessages.Required))]
        [EmailAddress(ErrorMessageResourceType = typeof(SystemMessages), ErrorMessageResourceName = nameof(SystemMessages.InvalidEmail))]
        public string Email { get; set; }

        [Required(ErrorMessageResourceType = typeof(SystemMessages), ErrorMessageResourceName = nameof(SystemMessages.Required))]
        public string Password { get; set; }

        #endregion
    }
}
