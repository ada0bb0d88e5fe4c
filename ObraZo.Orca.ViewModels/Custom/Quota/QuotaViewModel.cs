using System.ComponentModel.DataAnnotations;
using ObraZo.Orca.Helpers.Enum.Custom;
using ObraZo.Orca.Translation;
using ObraZo.Orca.ViewModels.Custom.University;
using ObraZo.Orca.ViewModels.General.Category;

namespace ObraZo.Orca.ViewModels.Custom.Quota
{
    /// <summary>
    /// A university's request for internship places in one field of study of an office, for the
    /// current year, and the places the company grants.
    /// </summary>
    public class QuotaViewModel
    {
        #region Properties

        public Guid Id { get; set; }

        [Required(ErrorMessageResourceType = typeof(SystemMessages), ErrorMessageResourceName = nameof(SystemMessages.Required))]
        public string Title { get; set; }

        public Guid UniversityId { get; set; }

        /// <summary>
        /// The university, filled by the API when it answers.
        /// </summary>
        public UniversityViewModel University { get; set; }

        public Guid OfficeId { get; set; }

        /// <summary>
        /// The office's title, filled by the API or the page when it answers.
        /// </summary>
        public string Office { get; set; }

        public Guid FieldOfStudyId { get; set; }

        public CategoryViewModel FieldOfStudy { get; set; }

        [Range(1, 99, ErrorMessageResourceType = typeof(SystemMessages), ErrorMessageResourceName = nameof(SystemMessages.QuotaCountRange))]
        public int RequestedQuotaCount { get; set; }

        public int ConfirmedQuotaCount { get; set; }

        public int ReservedQuotaCount { get; set; }

        /// <summary>
        /// Confirmed places not yet taken by a registered intern; computed by the API.
        /// </summary>
        public int RemainingQuotaCapacity { get; set; }

        public QuotaStatusEnum Status { get; set; }

        /// <summary>
        /// Solar Hijri dates as "yyyy/MM/dd".
        /// </summary>
        public string StartDatePersian { get; set; }

        public string EndDatePersian { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// A copy for an edit form, so the shown item stays as it was until the edit is saved.
        /// </summary>
        public QuotaViewModel Clone() => (QuotaViewModel)MemberwiseClone();

        #endregion
    }
}
