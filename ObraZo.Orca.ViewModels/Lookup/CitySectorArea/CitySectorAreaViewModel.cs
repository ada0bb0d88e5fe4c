using System.ComponentModel.DataAnnotations;
using ObraZo.Orca.Translation;
using ObraZo.Orca.ViewModels.Lookup.CitySector;

namespace ObraZo.Orca.ViewModels.Lookup.CitySectorArea
{
    /// <summary>
    /// An area of a city sector, the bottom of the location chain.
    /// </summary>
    public class CitySectorAreaViewModel
    {
        #region Properties

        public Guid Id { get; set; }

        public Guid CitySectorId { get; set; }

        /// <summary>
        /// The area's sector, filled by the API when it answers.
        /// </summary>
        public CitySectorViewModel CitySector { get; set; }

        [Required(ErrorMessageResourceType = typeof(SystemMessages), ErrorMessageResourceName = nameof(SystemMessages.Required))]
        public string AreaName { get; set; }

        public string AlternativeAreaName { get; set; }

        public int ViewingPriority { get; set; }

        public string Description { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// A copy for an edit form, so the shown item stays as it was until the edit is saved.
        /// </summary>
        public CitySectorAreaViewModel Clone() => (CitySectorAreaViewModel)MemberwiseClone();

        #endregion
    }
}
