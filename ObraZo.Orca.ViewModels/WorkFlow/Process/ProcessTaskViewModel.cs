using System.ComponentModel.DataAnnotations;
using ObraZo.Orca.Translation;
using ObraZo.Orca.ViewModels.WorkFlow.ReportTypes;

namespace ObraZo.Orca.ViewModels.WorkFlow.Process
{
    /// <summary>
    /// One step of a process. NextSteps and RejectSteps list the step numbers (comma separated) a
    /// work order may be sent on or back to; ActionType is the step's action, read by the page of
    /// the process's part type.
    /// </summary>
    public class ProcessTaskViewModel
    {
        #region Properties

        public Guid Id { get; set; }

        public Guid ProcessId { get; set; }

        /// <summary>
        /// Filled by the API when it answers.
        /// </summary>
        public ProcessViewModel Process { get; set; }

        [Required(ErrorMessageResourceType = typeof(SystemMessages), ErrorMessageResourceName = nameof(SystemMessages.Required))]
        public string Title { get; set; }

        /// <summary>
        /// The status shown for a work order done at this step, e.g. "Under review".
        /// </summary>
        public string StatusTitle { get; set; }

        public string Description { get; set; }

        public int Step { get; set; }

        public string NextSteps { get; set; }

        public string RejectSteps { get; set; }

        /// <summary>
        /// Non-zero: a work order sent on from this step goes to the user who started the work
        /// order at that step, instead of a user picked by role.
        /// </summary>
        public int RsponsibleStep { get; set; }

        public byte ActionType { get; set; }

        public ReportTypeEnum ReportType { get; set; }

        public byte AttachmentCount { get; set; }

        public bool IsLastStep { get; set; }

        public bool IsAttachmentRequired { get; set; }

        public bool IsUserRequired { get; set; }

        public bool IsAttachmentIsPublic { get; set; }

        public bool IsEnableBlock { get; set; }

        /// <summary>
        /// The actors responsible for this step, id to title, as the form's check list edits them.
        /// </summary>
        public Dictionary<Guid, string> ProcessActors { get; set; } = new();

        /// <summary>
        /// The same actors with their records, filled by the API when it answers.
        /// </summary>
        public IList<ProcessTaskResponsibleActorViewModel> ProcessTaskResponsibleActors { get; set; }

        public IEnumerable<int> RejectStepList
            => (RejectSteps ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
                .Select(x => int.TryParse(x, out var step) ? step : 0)
                .Where(x => x > 0);

        #endregion

        #region Methods

        public ProcessTaskViewModel Clone()
        {
            var copy = (ProcessTaskViewModel)MemberwiseClone();
            copy.ProcessActors = ProcessActors == null ? null : new Dictionary<Guid, string>(ProcessActors);
            return copy;
        }

        #endregion
    }
}
