using System.ComponentModel.DataAnnotations;
using ObraZo.Orca.Helpers.Enum.General;
using ObraZo.Orca.Translation;
using ObraZo.Orca.ViewModels.General.Category;

namespace ObraZo.Orca.ViewModels.General.FAQ
{
    /// <summary>
    /// A frequently asked question and its answer (Body), filed under an FAQ category.
    /// </summary>
    public class FAQViewModel
    {
        #region Properties

        public Guid Id { get; set; }

        public Guid LanguageId { get; set; }

        public Guid CategoryId { get; set; }

        /// <summary>
        /// The question's category, filled by the API when it answers.
        /// </summary>
        public CategoryViewModel Category { get; set; }

        [Required(ErrorMessageResourceType = typeof(SystemMessages), ErrorMessageResourceName = nameof(SystemMessages.Required))]
        public string Title { get; set; }

        [Required(ErrorMessageResourceType = typeof(SystemMessages), ErrorMessageResourceName = nameof(SystemMessages.Required))]
        public string Body { get; set; }

        public string Tags { get; set; }

        public FAQPartTypeEnum PartType { get; set; }

        public int ViewingPriority { get; set; }

        public bool IsActive { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// A copy for an edit form, so the shown item stays as it was until the edit is saved.
        /// </summary>
        public FAQViewModel Clone() => (FAQViewModel)MemberwiseClone();

        #endregion
    }
}
