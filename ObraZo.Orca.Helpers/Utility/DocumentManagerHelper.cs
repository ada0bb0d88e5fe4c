using ObraZo.Orca.Helpers.Enum.Custom;

namespace ObraZo.Orca.Helpers.Utility
{
    /// <summary>
    /// Rules of the document kinds.
    /// </summary>
    public static class DocumentManagerHelper
    {
        #region Methods

        /// <summary>
        /// Whether a kind may hold more than one document; the guide is a single document that is
        /// replaced rather than added to.
        /// </summary>
        public static bool IsMultipleAllowed(DocumentManagerEnum partType)
            => partType != DocumentManagerEnum.InternshipGuide;

        #endregion
    }
}
