using ObraZo.Orca.Helpers.Enum.General;
using ObraZo.Orca.ViewModels.General.Attachment;

namespace ObraZo.Orca.ViewModels.Auth.General
{
    /// <summary>
    /// Everything an administrator sees of one user: profile, account state and roles. Dates come
    /// as Persian (solar) calendar text.
    /// </summary>
    public class MembershipDetailViewModel
    {
        #region Properties

        public Guid Id { get; set; }

        public Guid UserId { get; set; }

        public string Email { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string DateOfBirthPersian { get; set; }

        public GenderEnum Gender { get; set; }

        public string MobileNo { get; set; }

        public AttachmentData PhotoAttachment { get; set; }

        public EducationLevelEnum EducationLevel { get; set; }

        public string FieldOfStudy { get; set; }

        public Guid CountryId { get; set; }

        public Guid ProvinceId { get; set; }

        public Guid CityId { get; set; }

        /// <summary>
        /// The user's office.
        /// </summary>
        public Guid CategoryId { get; set; }

        public string Description { get; set; }

        public string CreateDatePersian { get; set; }

        public string PasswordChangeDatePersian { get; set; }

        public string LastUpdatePersian { get; set; }

        public bool EmailConfirmationSent { get; set; }

        public bool EmailConfirmed { get; set; }

        /// <summary>
        /// A disabled user cannot sign in until enabled again.
        /// </summary>
        public bool Disabled { get; set; }

        public string DisabledDatePersian { get; set; }

        public string DisabledReason { get; set; }

        /// <summary>
        /// A deactivated user is closed for good.
        /// </summary>
        public bool Deactive { get; set; }

        public string DeactiveDatePersian { get; set; }

        /// <summary>
        /// Role name to role title.
        /// </summary>
        public Dictionary<string, string> Roles { get; set; }

        #endregion

        #region Methods

        public string GetPersonalName() => $"{FirstName} {LastName}".Trim();

        #endregion
    }
}
