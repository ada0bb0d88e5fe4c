using ObraZo.Orca.ViewModels.Custom.Quota;

namespace ObraZo.Orca.ViewModels.Custom.ChangeQuotaRequest
{
    /// <summary>
    /// A university's request to change a quota's count, and the company's answer: the count it
    /// confirms (0 when refused) with a note.
    /// </summary>
    public class ChangeQuotaRequestViewModel
    {
        #region Properties

        public Guid Id { get; set; }

        public Guid QuotaId { get; set; }

        /// <summary>
        /// The quota, filled by the API when it answers.
        /// </summary>
        public QuotaViewModel Quota { get; set; }

        public int QuotaRequestedCount { get; set; }

        public int QuotaConfirmedCount { get; set; }

        public string Description { get; set; }

        public string ResponseNote { get; set; }

        public string CreateDatePersian { get; set; }

        /// <summary>
        /// Empty until the request is answered.
        /// </summary>
        public string ResponseDatePersian { get; set; }

        #endregion
    }
}
