using System.ComponentModel.DataAnnotations;
using ObraZo.Orca.Translation;

namespace ObraZo.Orca.ViewModels.Auth.General
{
    /// <summary>
    /// Sign-in form: the credentials and the captcha answer the API checks with them.
    /// </summary>
    public class UserAccount
    {
        #region Properties

        [Required(ErrorMessageResourceType = typeof(SystemMessages), ErrorMessageResourceName = nameof(SystemMessages.Required))]
        public string UserName { get; set; }

        [Required(ErrorMessageResourceType = typeof(SystemMessages), ErrorMessageResourceName = nameof(SystemMessages.Required))]
        public string Password { get; set; }

        public string CaptchaResponse { get; set; }

        #endregion
    }
}
