/*
 * Carries a sign-up request: the Required attributes, with messages taken from SystemMessages,
 * make data-annotation validation reject a null, empty or whitespace-only first name, last name,
 * company name or mobile number.
 */
using System.ComponentModel.DataAnnotations;
using ObraZo.Orca.Helpers.Enum.Auth;
using ObraZo.Orca.Translation;

namespace ObraZo.Orca.ViewModels.Auth.General
{
    /// <summary>
    /// A new account as the sign-up forms send it.
    /// </summary>
    public class MembershipViewModel
    {
        #region Properties

        /// <summary>
        /// Has no attribute of its own, so a null UserInfo passes this class's checks; the e-mail
        /// and password rules belong to UserInfo's members.
        /// </summary>
        public UserInfo UserInfo { get; set; }

        [Required(ErrorMessageResourceType = typeof(SystemMessages), ErrorMessageResourceName = nameof(SystemMessages.Required))]
        public string FirstName { get; set; }

        [Required(ErrorMessageResourceType = typeof(SystemMessages), ErrorMessageResourceName = nameof(SystemMessages.Required))]
        public string LastName { get; set; }

        [Required(ErrorMessageResourceType = typeof(SystemMessages), ErrorMessageResourceName = nameof(SystemMessages.Required))]
        public string CompanyName { get; set; }

        [Required(ErrorMessageResourceType = typeof(SystemMessages), ErrorMessageResourceName = nameof(SystemMessages.Required))]
        public string MobileNo { get; set; }

        /// <summary>
        /// Nothing requires a choice here, so an unset role holds the enum's zero value.
        /// </summary>
        public RoleTypeEnum Role { get; set; }

        /// <summary>
        /// Optional in this class; no attribute here checks it.
        /// </summary>
        public string CaptchaResponse { get; set; }

        #endregion
    }
}
