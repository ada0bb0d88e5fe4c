using System.ComponentModel.DataAnnotations;
using ObraZo.Orca.Translation;
using ObraZo.Orca.ViewModels.Lookup.Province;

namespace ObraZo.Orca.ViewModels.Lookup.City
{
    /// <summary>
    /// A city of a province.
    /// </summary>
    public class CityViewModel
    {
        #region Properties

        public Guid Id { get; set; }

        public Guid ProvinceId { get; set; }

        /// <summary>
        /// The city's province, filled by the API when it answers.
        /// </summary>
        public ProvinceViewModel Province { get; set; }

        [Required(ErrorMessageResourceType = typeof(SystemMessages), ErrorMessageResourceName = nameof(SystemMessages.Required))]
        public string CityName { get; set; }

        public float Latitude { get; set; }

        public float Longitude { get; set; }

        public string TimeZone { get; set; }

        public string DmaId { get; set; }

        public string Code { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// A copy for an edit form, so the shown item stays as it was until the edit is saved.
        /// </summary>
        public CityViewModel Clone() => (CityViewModel)MemberwiseClone();

        #endregion
    }
}
