/*
 * Holds the English labels of the content and portal admin pages as members of the partial
 * DataDictionary class, which the other DataDictionary files extend into one static class. Each
 * property is a getter-only static string whose expression body returns a literal, so reading one
 * keeps no state and needs no setup or call order. C# interns string literals, so each read yields
 * the same string instance. Because every partial file adds to the same class, a property name
 * used here cannot be declared again in any other DataDictionary file without a compile error.
 */
namespace ObraZo.Orca.Translation
{
    /// <summary>
    /// Labels of the content and portal pages: categories, contents, FAQ, languages, portal links,
    /// landing parts and slide shows.
    /// </summary>
    public static partial class DataDictionary
    {
        public static string AboutUs => "About us";
        public static string AboutUsDesc => "The texts of the about-us page.";
        public static string Body => "Text";
        public static string CategoryDesc => "The categories of each part of the portal.";
        public static string CategoryParentTitle => "No parent (a root category)";
        public static string ChooseGroup => "Choose a group";
        public static string ColorCode => "Colour";
        /// <summary>
        /// The address is a fixed literal with no format slots, so it is shown exactly as written.
        /// Changing it means editing this text.
        /// </summary>
        public static string CompanyAddress => "ObraZo Orca, 12 Sample Street, Sample City";
        public static string ContactUs => "Contact us";
        public static string ContentDate => "Date";
        public static string CultureCode => "Culture code";
        public static string FAQ => "Frequently asked questions";
        public static string FAQDesc => "The questions and answers of the FAQ page.";
        public static string FAQSearchTitle => "Search the questions";
        public static string FAQType => "Question type";
        public static string FilesLabel => "Files";
        public static string ISO6391Code => "ISO 639-1 code";
        public static string IsRTL => "Right to left";
        public static string ItemPartType => "Item type";
        public static string KnowledgeBase => "Knowledge base";
        public static string KnowledgeBaseDesc => "The articles of the knowledge base.";
        public static string Language => "Language";
        public static string LanguageCultureName => "Culture name";
        public static string LanguageDesc => "The languages the portal's texts are written in.";
        public static string Logo => "Logo";
        /// <summary>
        /// MediaAttachmentLabel and MediaLabel return the same text, but callers reach them by
        /// name, so editing one leaves the other unchanged.
        /// </summary>
        public static string MediaAttachmentLabel => "Media picture";
        public static string MediaLabel => "Media picture";
        public static string ParentID => "Parent category";
        public static string PartType => "Part";
        public static string Photo => "Photo";
        public static string PhotoAttachment => "Photo";
        /// <summary>
        /// PortalLanding and PortalLandingDesc follow the pattern used across these files: a short
        /// name, plus a Desc key with a sentence describing that page.
        /// </summary>
        public static string PortalLanding => "Landing banner";
        public static string PortalLandingDesc => "The banners shown at the top of every page.";
        public static string PortalLink => "Portal links";
        public static string PortalLinkDesc => "Links to other portals shown at the foot of every page.";
        public static string PrivacyDesc => "The texts of the privacy page.";
        public static string ReferenceTitle => "Source";
        public static string ReferenceUrl => "Source address";
        public static string SelectFile => "Choose a file";
        public static string SelectMedia => "Choose a media picture";
        public static string ShowLink => "As shown";
        public static string SlideDescription => "Slide text";
        public static string SlideShow => "Slide show";
        public static string SlideShowDesc => "The slides of the portal's pages.";
        public static string SlideTitle => "Slide title";
        public static string Summary => "Summary";
        public static string TermsDesc => "The texts of the terms page.";
        public static string Url => "Address";
        public static string View => "View";
        public static string ViewType => "Shown as";
    }
}
