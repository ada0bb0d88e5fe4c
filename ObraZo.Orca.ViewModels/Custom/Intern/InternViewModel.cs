using System.ComponentModel.DataAnnotations;
using ObraZo.Orca.Helpers.Enum.Custom;
using ObraZo.Orca.Helpers.Enum.General;
using ObraZo.Orca.Translation;
using ObraZo.Orca.ViewModels.Custom.Quota;
using ObraZo.Orca.ViewModels.General.Category;

namespace ObraZo.Orca.ViewModels.Custom.Intern
{
    /// <summary>
    /// A student a university registers for an internship against one of its quotas, in an office,
    /// field of study and requested unit.
    /// </summary>
    public class InternViewModel
    {
        #region Properties

        public Guid Id { get; set; }

        public Guid OfficeId { get; set; }

        /// <summary>
        /// The office's title, filled by the API or the page when it answers.
        /// </summary>
        public string OfficeName { get; set; }

        public Guid FieldOfStudyId { get; set; }

        public string FieldOfStudyName { get; set; }

        public Guid QuotaId { get; set; }

        /// <summary>
        /// The quota with its university, filled by the API when it answers.
        /// </summary>
        public QuotaViewModel Quota { get; set; }

        public Guid UnitRequestedId { get; set; }

        public CategoryViewModel UnitRequested { get; set; }

        [Required(ErrorMessageResourceType = typeof(SystemMessages), ErrorMessageResourceName = nameof(SystemMessages.Required))]
        public string FirstName { get; set; }

        [Required(ErrorMessageResourceType = typeof(SystemMessages), ErrorMessageResourceName = nameof(SystemMessages.Required))]
        public string LastName { get; set; }

        [Required(ErrorMessageResourceType = typeof(SystemMessages), ErrorMessageResourceName = nameof(SystemMessages.Required))]
        public string FatherName { get; set; }

        [Required(ErrorMessageResourceType = typeof(SystemMessages), ErrorMessageResourceName = nameof(SystemMessages.Required))]
        public string NationalCode { get; set; }

        [Required(ErrorMessageResourceType = typeof(SystemMessages), ErrorMessageResourceName = nameof(SystemMessages.Required))]
        public string MobileNo { get; set; }

        public string Email { get; set; }

        [Required(ErrorMessageResourceType = typeof(SystemMessages), ErrorMessageResourceName = nameof(SystemMessages.Required))]
        public string StudentNumber { get; set; }

        /// <summary>
        /// The applicant's own field of study as typed, beside the chosen FieldOfStudyId.
        /// </summary>
        [Required(ErrorMessageResourceType = typeof(SystemMessages), ErrorMessageResourceName = nameof(SystemMessages.Required))]
        public string FieldOfStudy { get; set; }

        public int MandatoryInternshipHours { get; set; }

        public int SemeseterNumber { get; set; }

        public int UnitsPassedCount { get; set; }

        public double GPA { get; set; }

        public string Telephone { get; set; }

        public GenderEnum Gender { get; set; }

        public ICDLLevelEnum ICDLLevel { get; set; }

        public EnglishLanguageLevelEnum EnglishLanguageLevel { get; set; }

        public string OtherSpecializedSoftware { get; set; }

        [Required(ErrorMessageResourceType = typeof(SystemMessages), ErrorMessageResourceName = nameof(SystemMessages.Required))]
        public string Address { get; set; }

        public InternStatusEnum Status { get; set; }

        /// <summary>
        /// Who supervises the intern in the unit, and what the intern is to do there; set when the
        /// internship starts.
        /// </summary>
        public string ManagerName { get; set; }

        public string ActivityDesc { get; set; }

        public string EvaluatorName { get; set; }

        public string EvaluateDesc { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// A copy for an edit form, so the shown item stays as it was until the edit is saved.
        /// </summary>
        public InternViewModel Clone() => (InternViewModel)MemberwiseClone();

        public string GetPersonalName() => $"{FirstName} {LastName}".Trim();

        #endregion
    }
}
