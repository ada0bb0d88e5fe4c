using System.ComponentModel.DataAnnotations;
using ObraZo.Orca.Helpers.Enum.Common;
using ObraZo.Orca.Translation;

namespace ObraZo.Orca.ViewModels.Common.EmailMessage
{
    /// <summary>
    /// The text of one of the portal's e-mails, sent inside its layout.
    /// </summary>
    public class EmailTemplateViewModel
    {
        #region Properties

        public Guid Id { get; set; }

        public Guid EmailLayoutId { get; set; }

        public Guid EmailAccount { get; set; }

        public Guid LanguageId { get; set; }

        [Required(ErrorMessageResourceType = typeof(SystemMessages), ErrorMessageResourceName = nameof(SystemMessages.Required))]
        public string TemplateName { get; set; }

        public EmailTemplateEnum TemplateType { get; set; }

        [Required(ErrorMessageResourceType = typeof(SystemMessages), ErrorMessageResourceName = nameof(SystemMessages.Required))]
        public string EmailSubject { get; set; }

        public string BCC { get; set; }

        /// <summary>
        /// Seconds to wait before sending.
        /// </summary>
        public int DelaySend { get; set; }

        public string EmailBody { get; set; }

        public bool IsActive { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// A copy for an edit form, so the shown item stays as it was until the edit is saved.
        /// </summary>
        public EmailTemplateViewModel Clone() => (EmailTemplateViewModel)MemberwiseClone();

        #endregion
    }
}
