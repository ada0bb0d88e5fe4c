/*
 * Holds a password change with its data-annotation rules. Required rejects null, empty and
 * whitespace-only values in all three fields. ConfirmPassword must also equal NewPassword. Error
 * texts come from the SystemMessages resources.
 */
using System.ComponentModel.DataAnnotations;
using ObraZo.Orca.Translation;

namespace ObraZo.Orca.Helpers.DTO
{
    public class ChangePasswordDTO
    {
        #region Properties

        [Required(ErrorMessageResourceType = typeof(SystemMessages), ErrorMessageResourceName = nameof(SystemMessages.Required))]
        public string CurrentPassword { get; set; }

        [Required(ErrorMessageResourceType = typeof(SystemMessages), ErrorMessageResourceName = nameof(SystemMessages.Required))]
        public string NewPassword { get; set; }

        /// <summary>
        /// Compare checks this value against NewPassword's value and reports
        /// ConfirmPasswordNotMatch on a mismatch.
        /// </summary>
        [Required(ErrorMessageResourceType = typeof(SystemMessages), ErrorMessageResourceName = nameof(SystemMessages.Required))]
        [Compare(nameof(NewPassword), ErrorMessageResourceType = typeof(SystemMessages), ErrorMessageResourceName = nameof(SystemMessages.ConfirmPasswordNotMatch))]
        public string ConfirmPassword { get; set; }

        #endregion
    }
}
