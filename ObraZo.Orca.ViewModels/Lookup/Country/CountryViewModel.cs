using System.ComponentModel.DataAnnotations;
using ObraZo.Orca.Translation;

namespace ObraZo.Orca.ViewModels.Lookup.Country
{
    /// <summary>
    /// A country, the top of the location chain (country, province, city, sector, area).
    /// </summary>
    public class CountryViewModel
    {
        #region Properties

        public Guid Id { get; set; }

        [Required(ErrorMessageResourceType = typeof(SystemMessages), ErrorMessageResourceName = nameof(SystemMessages.Required))]
        public string Name { get; set; }

        public string FIPS104 { get; set; }

        public string ISO2 { get; set; }

        public string ISO3 { get; set; }

        public string ISON { get; set; }

        public string Internet { get; set; }

        public string Capital { get; set; }

        public string MapReference { get; set; }

        public string NationalitySingular { get; set; }

        public string NationalityPlural { get; set; }

        public string Currency { get; set; }

        public string CurrencyCode { get; set; }

        /// <summary>
        /// The country's rank among the important ones.
        /// </summary>
        public int ImportantCountry { get; set; }

        public bool IsActive { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// A copy for an edit form, so the shown item stays as it was until the edit is saved.
        /// </summary>
        public CountryViewModel Clone() => (CountryViewModel)MemberwiseClone();

        #endregion
    }
}
