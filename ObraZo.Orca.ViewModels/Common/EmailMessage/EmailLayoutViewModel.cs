using System.ComponentModel.DataAnnotations;
using ObraZo.Orca.Helpers.Enum.Common;
using ObraZo.Orca.Translation;

namespace ObraZo.Orca.ViewModels.Common.EmailMessage
{
    /// <summary>
    /// The frame (header, footer, styling) that e-mail templates are put into.
    /// </summary>
    public class EmailLayoutViewModel
    {
        #region Properties

        public Guid Id { get; set; }

        [Required(ErrorMessageResourceType = typeof(SystemMessages), ErrorMessageResourceName = nameof(SystemMessages.Required))]
        public string Title { get; set; }

        public EmailLayoutEnum LayoutType { get; set; }

        public string Description { get; set; }

        [Required(ErrorMessageResourceType = typeof(SystemMessages), ErrorMessageResourceName = nameof(SystemMessages.Required))]
        public string LayoutBody { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// A copy for an edit form, so the shown item stays as it was until the edit is saved.
        /// </summary>
        public EmailLayoutViewModel Clone() => (EmailLayoutViewModel)MemberwiseClone();

        #endregion
    }
}
