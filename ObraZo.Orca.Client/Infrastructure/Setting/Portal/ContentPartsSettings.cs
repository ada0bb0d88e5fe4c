/*
 * Holds a separate set of comment, like and rating flags for each content section listed.
 */
using ObraZo.Orca.Client.Infrastructure.Setting.Definitions;

namespace ObraZo.Orca.Client.Infrastructure.Setting.Portal
{
    public class ContentPartsSettings
    {
        /// <summary>
        /// Each property is its own DetailViewPageOptions object, so one section's flags never
        /// affect another's.
        /// </summary>
        public DetailViewPageOptions NewsPageOptions { get; set; }
        public DetailViewPageOptions ArticlePageOptions { get; set; }
        public DetailViewPageOptions FAQPageOptions { get; set; }
        public DetailViewPageOptions TermsPageOptions { get; set; }
        public DetailViewPageOptions AboutUsPageOptions { get; set; }
        public DetailViewPageOptions KnowlegeBasePageOptions { get; set; }
        public DetailViewPageOptions CompanyServicesPageOptions { get; set; }
        public DetailViewPageOptions LoanConditionPageOptions { get; set; }
        public DetailViewPageOptions BazarDevelopmentPageOptions { get; set; }
        public DetailViewPageOptions EvolutionPageOptions { get; set; }
        public DetailViewPageOptions IndustrialCatalogPageOptions { get; set; }
        public DetailViewPageOptions MachineBiographyPageOptions { get; set; }
        public DetailViewPageOptions MachineLineBiographyPageOptions { get; set; }
    }
}
