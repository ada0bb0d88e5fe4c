namespace ObraZo.Orca.ViewModels.General.Bookmark
{
    /// <summary>
    /// A bookmark as the user's bookmark list shows it.
    /// </summary>
    public class BookmarkInfoViewModel
    {
        #region Properties

        public Guid Id { get; set; }

        #endregion
    }
}
