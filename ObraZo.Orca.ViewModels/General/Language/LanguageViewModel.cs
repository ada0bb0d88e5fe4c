/*
 * Describes a language by its names, its ISO 639-1 code and its culture settings. Name, NativeName
 * and ISO6391Code fail DataAnnotations validation when they are null or empty, and report the
 * Required message from SystemMessages.
 */
using System.ComponentModel.DataAnnotations;
using ObraZo.Orca.Translation;

namespace ObraZo.Orca.ViewModels.General.Language
{
    /// <summary>
    /// A language the portal's items can be written in.
    /// </summary>
    public class LanguageViewModel
    {
        #region Properties

        public Guid Id { get; set; }

        [Required(ErrorMessageResourceType = typeof(SystemMessages), ErrorMessageResourceName = nameof(SystemMessages.Required))]
        public string Name { get; set; }

        [Required(ErrorMessageResourceType = typeof(SystemMessages), ErrorMessageResourceName = nameof(SystemMessages.Required))]
        public string NativeName { get; set; }

        /// <summary>
        /// ISO 639-1 codes are two letters, for example en, but no length attribute enforces that
        /// here.
        /// </summary>
        [Required(ErrorMessageResourceType = typeof(SystemMessages), ErrorMessageResourceName = nameof(SystemMessages.Required))]
        public string ISO6391Code { get; set; }

        /// <summary>
        /// The Windows LCID, e.g. 1033 for en-US.
        /// </summary>
        public int CultureCode { get; set; }

        public string LanguageCultureName { get; set; }

        public bool IsRTL { get; set; }

        #endregion
    }
}
