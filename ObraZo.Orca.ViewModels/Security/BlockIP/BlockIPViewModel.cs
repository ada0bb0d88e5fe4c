using System.ComponentModel.DataAnnotations;
using ObraZo.Orca.Helpers.Enum.Security;
using ObraZo.Orca.Translation;

namespace ObraZo.Orca.ViewModels.Security.BlockIP
{
    /// <summary>
    /// A range of IPv4 addresses the portal refuses, from StartIPAddress to EndIPAddress.
    /// </summary>
    public class BlockIPViewModel
    {
        #region Properties

        public Guid Id { get; set; }

        [Required(ErrorMessageResourceType = typeof(SystemMessages), ErrorMessageResourceName = nameof(SystemMessages.Required))]
        public string StartIPAddress { get; set; }

        [Required(ErrorMessageResourceType = typeof(SystemMessages), ErrorMessageResourceName = nameof(SystemMessages.Required))]
        public string EndIPAddress { get; set; }

        public BlockedReasonEnum BlockedReason { get; set; }

        public string Note { get; set; }

        public bool IsActive { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// A copy for an edit form, so the shown item stays as it was until the edit is saved.
        /// </summary>
        public BlockIPViewModel Clone() => (BlockIPViewModel)MemberwiseClone();

        #endregion
    }
}
