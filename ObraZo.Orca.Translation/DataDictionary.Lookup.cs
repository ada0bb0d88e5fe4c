/*
 * Provides the labels of the location pages, whose descriptions arrange places as a chain:
 * countries hold provinces, provinces hold cities, cities hold sectors and sectors hold areas. The
 * properties join the shared static DataDictionary partial class, and each returns a fixed English
 * literal. Generic keys such as Name, Code, Description and IsActive are defined here but serve
 * any page, because partial members have no file scope.
 */
namespace ObraZo.Orca.Translation
{
    /// <summary>
    /// Labels of the location pages: countries, provinces, cities, sectors and areas.
    /// </summary>
    public static partial class DataDictionary
    {
        public static string ADM1Code => "ADM1 code";
        public static string AlternativeAreaName => "Alternative area name";
        public static string Area => "Area";
        public static string AreaDesc => "The areas of each city sector.";
        public static string AreaName => "Area name";
        public static string Capital => "Capital";
        public static string Choose => "Choose...";
        public static string ChooseCity => "Choose a city";
        public static string ChooseCountry => "Choose a country";
        public static string ChooseProvince => "Choose a province";
        public static string ChooseSector => "Choose a sector";
        public static string City => "City";
        public static string CityDesc => "The cities of each province.";
        public static string CityName => "City name";
        public static string Code => "Code";
        /// <summary>
        /// ComponentModeEdit and ComponentModeInsert give two mode words, Edit and New. Unlike the
        /// rest of this file, they name no location field.
        /// </summary>
        public static string ComponentModeEdit => "Edit";
        public static string ComponentModeInsert => "New";
        public static string Country => "Country";
        public static string CountryDesc => "The countries, the top of the location lists.";
        public static string Currency => "Currency";
        public static string CurrencyCode => "Currency code";
        public static string Description => "Description";
        public static string DmaId => "DMA id";
        /// <summary>
        /// Keys for coding standards, such as FIPS104, ISO2, ISO3 and ISON, keep the standard's
        /// name in their text, so the label matches the code it sits beside.
        /// </summary>
        public static string FIPS104 => "FIPS 10-4";
        public static string ImportantCountry => "Importance";
        public static string Internet => "Internet domain";
        public static string IsActive => "Active";
        public static string ISO2 => "ISO 2";
        public static string ISO3 => "ISO 3";
        public static string ISON => "ISO number";
        public static string Latitude => "Latitude";
        public static string Longitude => "Longitude";
        public static string MapReference => "Map reference";
        public static string Name => "Name";
        public static string NationalityPlural => "Nationality (plural)";
        public static string NationalitySingular => "Nationality (singular)";
        public static string Province => "Province";
        public static string ProvinceDesc => "The provinces of each country.";
        public static string Sector => "Sector";
        public static string SectorAlternativeName => "Alternative sector name";
        public static string SectorDesc => "The sectors of each city.";
        public static string SectorName => "Sector name";
        public static string TimeZone => "Time zone";
        public static string ViewingPriority => "Viewing priority";
    }
}
