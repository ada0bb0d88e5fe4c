/*
 * Holds the signed-in user's own profile for editing. Only the first and last names are Required,
 * so every other field may be left empty or at its default. Country, province and city are
 * nullable ids, which lets a profile have no place chosen at all.
 */
using System.ComponentModel.DataAnnotations;
using ObraZo.Orca.Helpers.Enum.Auth;
using ObraZo.Orca.Helpers.Enum.General;
using ObraZo.Orca.Translation;
using ObraZo.Orca.ViewModels.General.Attachment;

namespace ObraZo.Orca.ViewModels.Auth.General
{
    /// <summary>
    /// The signed-in user's own profile.
    /// </summary>
    public class ProfileViewModel
    {
        #region Properties

        public Guid UserId { get; set; }

        [Required(ErrorMessageResourceType = typeof(SystemMessages), ErrorMessageResourceName = nameof(SystemMessages.Required))]
        public string FirstName { get; set; }

        [Required(ErrorMessageResourceType = typeof(SystemMessages), ErrorMessageResourceName = nameof(SystemMessages.Required))]
        public string LastName { get; set; }

        public GenderEnum Gender { get; set; }

        /// <summary>
        /// Kept as calendar text rather than a DateTime, so no date parsing happens in this class.
        /// </summary>
        public string DateOfBirthPersian { get; set; }

        public Guid? CountryId { get; set; }

        public Guid? ProvinceId { get; set; }

        public Guid? CityId { get; set; }

        /// <summary>
        /// Not Required here, unlike the mobile number on the sign-up model.
        /// </summary>
        public string MobileNo { get; set; }

        public bool MobileConfirmed { get; set; }

        public bool EmailConfirmed { get; set; }

        public EducationLevelEnum EducationLevel { get; set; }

        public string FieldOfStudy { get; set; }

        public AttachmentData PhotoAttachment { get; set; }

        /// <summary>
        /// Neither subscription enum is validated, so each one defaults to its zero value when left
        /// unset.
        /// </summary>
        public EmailNotificationSubscriptionEnum EmailNotificationSubscription { get; set; }

        public SMSNotificationSubscriptionEnum SMSNotificationSubscription { get; set; }

        /// <summary>
        /// A private profile is not shown to other users.
        /// </summary>
        public bool IsPrivate { get; set; }

        #endregion
    }
}
