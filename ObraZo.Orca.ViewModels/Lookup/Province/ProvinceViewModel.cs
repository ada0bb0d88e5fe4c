using System.ComponentModel.DataAnnotations;
using ObraZo.Orca.Translation;
using ObraZo.Orca.ViewModels.Lookup.Country;

namespace ObraZo.Orca.ViewModels.Lookup.Province
{
    /// <summary>
    /// A province of a country.
    /// </summary>
    public class ProvinceViewModel
    {
        #region Properties

        public Guid Id { get; set; }

        public Guid CountryId { get; set; }

        /// <summary>
        /// The province's country, filled by the API when it answers.
        /// </summary>
        public CountryViewModel Country { get; set; }

        [Required(ErrorMessageResourceType = typeof(SystemMessages), ErrorMessageResourceName = nameof(SystemMessages.Required))]
        public string Name { get; set; }

        public string ADM1Code { get; set; }

        public string Code { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// A copy for an edit form, so the shown item stays as it was until the edit is saved.
        /// </summary>
        public ProvinceViewModel Clone() => (ProvinceViewModel)MemberwiseClone();

        #endregion
    }
}
