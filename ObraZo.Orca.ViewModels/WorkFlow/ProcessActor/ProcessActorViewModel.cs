using System.ComponentModel.DataAnnotations;
using ObraZo.Orca.Translation;

namespace ObraZo.Orca.ViewModels.WorkFlow.ProcessActor
{
    /// <summary>
    /// Who may act on a process task: the users holding any of Roles, and the Users named one by
    /// one. Both map an id to its title, as the check lists show them.
    /// </summary>
    public class ProcessActorViewModel
    {
        #region Properties

        public Guid Id { get; set; }

        [Required(ErrorMessageResourceType = typeof(SystemMessages), ErrorMessageResourceName = nameof(SystemMessages.Required))]
        public string Title { get; set; }

        public string Description { get; set; }

        public Dictionary<Guid, string> Roles { get; set; } = new();

        public Dictionary<Guid, string> Users { get; set; } = new();

        #endregion

        #region Methods

        /// <summary>
        /// A copy for an edit form; the role and user maps are copied too, so unticking a box in
        /// the form leaves the shown item as it was.
        /// </summary>
        public ProcessActorViewModel Clone()
        {
            var copy = (ProcessActorViewModel)MemberwiseClone();
            copy.Roles = Roles == null ? null : new Dictionary<Guid, string>(Roles);
            copy.Users = Users == null ? null : new Dictionary<Guid, string>(Users);
            return copy;
        }

        #endregion
    }
}
