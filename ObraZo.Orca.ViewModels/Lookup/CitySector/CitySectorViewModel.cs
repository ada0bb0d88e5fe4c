using System.ComponentModel.DataAnnotations;
using ObraZo.Orca.Translation;
using ObraZo.Orca.ViewModels.Lookup.City;

namespace ObraZo.Orca.ViewModels.Lookup.CitySector
{
    /// <summary>
    /// A sector (district) of a city.
    /// </summary>
    public class CitySectorViewModel
    {
        #region Properties

        public Guid Id { get; set; }

        public Guid CityId { get; set; }

        /// <summary>
        /// The sector's city, filled by the API when it answers.
        /// </summary>
        public CityViewModel City { get; set; }

        [Required(ErrorMessageResourceType = typeof(SystemMessages), ErrorMessageResourceName = nameof(SystemMessages.Required))]
        public string SectorName { get; set; }

        public string SectorAlternativeName { get; set; }

        public int ViewingPriority { get; set; }

        public string Description { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// A copy for an edit form, so the shown item stays as it was until the edit is saved.
        /// </summary>
        public CitySectorViewModel Clone() => (CitySectorViewModel)MemberwiseClone();

        #endregion
    }
}
