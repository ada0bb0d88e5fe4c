/*
 * Holds a university's registration request for forms and API calls. Each Required attribute names
 * the SystemMessages resource entry Required as its failure message. Clone copies the object with
 * MemberwiseClone, which is shallow, but every member is a value type, an enum or an immutable
 * string, so changing the copy never changes the original.
 */
using System.ComponentModel.DataAnnotations;
using ObraZo.Orca.Helpers.Enum.Custom;
using ObraZo.Orca.Translation;

namespace ObraZo.Orca.ViewModels.Custom.UniversityRequest
{
    /// <summary>
    /// A university's request to register on the portal. The API gives it a FollowUpCode, by which
    /// (with the mobile number) the university follows it.
    /// </summary>
    public class UniversityRequestViewModel
    {
        #region Properties

        /// <summary>
        /// This is Guid.Empty until it is set, and no attribute requires it, so a new request still
        /// validates without one.
        /// </summary>
        public Guid Id { get; set; }

        public UniversityTypeEnum Type { get; set; }

        [Required(ErrorMessageResourceType = typeof(SystemMessages), ErrorMessageResourceName = nameof(SystemMessages.Required))]
        public string Name { get; set; }

        [Required(ErrorMessageResourceType = typeof(SystemMessages), ErrorMessageResourceName = nameof(SystemMessages.Required))]
        public string ContactFirstName { get; set; }

        [Required(ErrorMessageResourceType = typeof(SystemMessages), ErrorMessageResourceName = nameof(SystemMessages.Required))]
        public string ContactLastName { get; set; }

        [Required(ErrorMessageResourceType = typeof(SystemMessages), ErrorMessageResourceName = nameof(SystemMessages.Required))]
        public string OrganizationPosition { get; set; }

        [Required(ErrorMessageResourceType = typeof(SystemMessages), ErrorMessageResourceName = nameof(SystemMessages.Required))]
        public string PersonnelCode { get; set; }

        [Required(ErrorMessageResourceType = typeof(SystemMessages), ErrorMessageResourceName = nameof(SystemMessages.Required))]
        public string NationalCode { get; set; }

        /// <summary>
        /// Telephone is the only contact field without a Required attribute, so it may stay null or
        /// empty.
        /// </summary>
        public string Telephone { get; set; }

        [Required(ErrorMessageResourceType = typeof(SystemMessages), ErrorMessageResourceName = nameof(SystemMessages.Required))]
        public string MobileNo { get; set; }

        [Required(ErrorMessageResourceType = typeof(SystemMessages), ErrorMessageResourceName = nameof(SystemMessages.Required))]
        public string OrganizationEmail { get; set; }

        [Required(ErrorMessageResourceType = typeof(SystemMessages), ErrorMessageResourceName = nameof(SystemMessages.Required))]
        public string Address { get; set; }

        /// <summary>
        /// Status and RejectReason have no validation, so a submitted request passes with their
        /// defaults: the enum's zero value and null.
        /// </summary>
        public UniversityStatusEnum Status { get; set; }

        public string RejectReason { get; set; }

        /// <summary>
        /// This stays 0 until a code is assigned, since an int cannot be null.
        /// </summary>
        public int FollowUpCode { get; set; }

        public string CreateDatePersian { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// A copy for an edit form, so the shown item stays as it was until the edit is saved.
        /// </summary>
        public UniversityRequestViewModel Clone() => (UniversityRequestViewModel)MemberwiseClone();

        #endregion
    }
}
