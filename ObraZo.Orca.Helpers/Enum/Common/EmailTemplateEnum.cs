using System.ComponentModel.DataAnnotations;

namespace ObraZo.Orca.Helpers.Enum.Common
{
    /// <summary>
    /// Which of the portal's e-mails a template is for; 0 is "not chosen".
    /// </summary>
    public enum EmailTemplateEnum : byte
    {
        [Display(Name = "E-mail confirmation")]
        EmailConfirmation = 1,
        [Display(Name = "Forgotten password")]
        ForgetPassword = 2,
        [Display(Name = "Sign-in code")]
        AuthenticationCode = 3
    }
}
