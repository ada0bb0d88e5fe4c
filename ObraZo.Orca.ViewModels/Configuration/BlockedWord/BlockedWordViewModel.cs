using System.ComponentModel.DataAnnotations;
using ObraZo.Orca.Translation;

namespace ObraZo.Orca.ViewModels.Configuration.BlockedWord
{
    /// <summary>
    /// A word that is not allowed in what visitors write: it is refused, or replaced by its
    /// alternative when it is not blocked outright.
    /// </summary>
    public class BlockedWordViewModel
    {
        #region Properties

        public Guid Id { get; set; }

        [Required(ErrorMessageResourceType = typeof(SystemMessages), ErrorMessageResourceName = nameof(SystemMessages.Required))]
        public string Word { get; set; }

        public string AlternativeWord { get; set; }

        public bool IsBlockedWord { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// A copy for an edit form, so the shown item stays as it was until the edit is saved.
        /// </summary>
        public BlockedWordViewModel Clone() => (BlockedWordViewModel)MemberwiseClone();

        #endregion
    }
}
