using ObraZo.Orca.ViewModels.WorkFlow.ProcessActor;

namespace ObraZo.Orca.ViewModels.WorkFlow.Process
{
    /// <summary>
    /// An actor responsible for a process task.
    /// </summary>
    public class ProcessTaskResponsibleActorViewModel
    {
        #region Properties

        public Guid ProcessTaskId { get; set; }

        public Guid ProcessActorId { get; set; }

        public ProcessActorViewModel ProcessActor { get; set; }

        #endregion
    }
}
