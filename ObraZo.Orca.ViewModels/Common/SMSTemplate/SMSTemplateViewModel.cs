using System.ComponentModel.DataAnnotations;
using ObraZo.Orca.Helpers.Enum.Common;
using ObraZo.Orca.Translation;

namespace ObraZo.Orca.ViewModels.Common.SMSTemplate
{
    /// <summary>
    /// The text of one of the portal's text messages.
    /// </summary>
    public class SMSTemplateViewModel
    {
        #region Properties

        public Guid Id { get; set; }

        public Guid LanguageId { get; set; }

        [Required(ErrorMessageResourceType = typeof(SystemMessages), ErrorMessageResourceName = nameof(SystemMessages.Required))]
        public string TemplateName { get; set; }

        public SMSTemplateEnum TemplateType { get; set; }

        /// <summary>
        /// Seconds to wait before sending.
        /// </summary>
        public int DelaySend { get; set; }

        [Required(ErrorMessageResourceType = typeof(SystemMessages), ErrorMessageResourceName = nameof(SystemMessages.Required))]
        public string SMSBody { get; set; }

        public bool IsActive { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// A copy for an edit form, so the shown item stays as it was until the edit is saved.
        /// </summary>
        public SMSTemplateViewModel Clone() => (SMSTemplateViewModel)MemberwiseClone();

        #endregion
    }
}
