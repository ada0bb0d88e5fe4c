using System.ComponentModel.DataAnnotations;
using ObraZo.Orca.Translation;
using ObraZo.Orca.ViewModels.General.Category;

namespace ObraZo.Orca.ViewModels.General.GuestMessage
{
    /// <summary>
    /// A message a visitor sends from the contact page, with the portal's response to it. A
    /// confirmed, showable message is listed on the contact page with its response.
    /// </summary>
    public class GuestMessageViewModel
    {
        #region Properties

        public Guid Id { get; set; }

        /// <summary>
        /// The subject category the visitor picked.
        /// </summary>
        public Guid CategoryId { get; set; }

        /// <summary>
        /// The subject category, filled by the API when it answers.
        /// </summary>
        public CategoryViewModel Category { get; set; }

        public string MessageSubject { get; set; }

        [Required(ErrorMessageResourceType = typeof(SystemMessages), ErrorMessageResourceName = nameof(SystemMessages.Required))]
        public string MessageBody { get; set; }

        [Required(ErrorMessageResourceType = typeof(SystemMessages), ErrorMessageResourceName = nameof(SystemMessages.Required))]
        public string PersonalName { get; set; }

        public string MobileNo { get; set; }

        public string EmailAddress { get; set; }

        public string CaptchaResponse { get; set; }

        public string CreateDatePersian { get; set; }

        public string CreateTime { get; set; }

        public string ResponseSubject { get; set; }

        public string ResponseMessageBody { get; set; }

        public string ResponseDatePersian { get; set; }

        public string ResponseTime { get; set; }

        public bool IsShowable { get; set; }

        public bool IsConfirmed { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// A copy for an edit form, so the shown item stays as it was until the edit is saved.
        /// </summary>
        public GuestMessageViewModel Clone() => (GuestMessageViewModel)MemberwiseClone();

        #endregion
    }
}
