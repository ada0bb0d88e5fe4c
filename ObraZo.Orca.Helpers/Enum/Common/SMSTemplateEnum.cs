using System.ComponentModel.DataAnnotations;

namespace ObraZo.Orca.Helpers.Enum.Common
{
    /// <summary>
    /// Which of the portal's text messages a template is for; 0 is "not chosen".
    /// </summary>
    public enum SMSTemplateEnum : byte
    {
        [Display(Name = "Mobile confirmation")]
        MobileConfirmation = 1,
        [Display(Name = "Sign-in code")]
        AuthenticationCode = 2
    }
}
