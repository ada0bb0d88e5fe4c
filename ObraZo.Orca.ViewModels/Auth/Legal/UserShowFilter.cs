namespace ObraZo.Orca.ViewModels.Auth.Legal
{
    /// <summary>
    /// Narrows a user list; it travels as its ToString text, a query string.
    /// </summary>
    public class UserShowFilter
    {
        #region Properties

        /// <summary>
        /// Part of a user's name, e-mail or mobile number.
        /// </summary>
        public string SearchText { get; set; }

        #endregion

        #region Methods

        public override string ToString()
            => string.IsNullOrWhiteSpace(SearchText) ? "" : "searchText=" + Uri.EscapeDataString(SearchText);

        #endregion
    }
}
