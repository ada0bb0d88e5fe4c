using System.ComponentModel.DataAnnotations;
using ObraZo.Orca.Helpers.Enum.WorkFlow;
using ObraZo.Orca.Translation;
using ObraZo.Orca.ViewModels.Base;
using ObraZo.Orca.ViewModels.General.Category;

namespace ObraZo.Orca.ViewModels.WorkFlow.Process
{
    /// <summary>
    /// A workflow process: its owner category, what it handles (PartType) and, through its tasks,
    /// the steps a work order passes.
    /// </summary>
    public class ProcessViewModel : ViewModelSecuredWUser
    {
        #region Properties

        [Required(ErrorMessageResourceType = typeof(SystemMessages), ErrorMessageResourceName = nameof(SystemMessages.Required))]
        public string Title { get; set; }

        public string Description { get; set; }

        public ProcessPartTypeEnum PartType { get; set; }

        public Guid CategoryId { get; set; }

        /// <summary>
        /// Filled by the API when it answers; only CategoryId is sent.
        /// </summary>
        public CategoryViewModel Category { get; set; }

        public Guid HelpId { get; set; }

        #endregion

        #region Methods

        public ProcessViewModel Clone() => (ProcessViewModel)MemberwiseClone();

        #endregion
    }
}
