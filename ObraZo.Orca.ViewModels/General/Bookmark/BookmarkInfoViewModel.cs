using ObraZo.Orca.Helpers.Enum.General;

namespace ObraZo.Orca.ViewModels.General.Bookmark
{
    /// <summary>
    /// A bookmark as the user's bookmark list shows it: the bookmarked item's title and the
    /// number public pages address it by.
    /// </summary>
    public class BookmarkInfoViewModel
    {
        #region Properties

        public Guid Id { get; set; }

        public BookmarkPartTypeEnum PartType { get; set; }

        public Guid SourceId { get; set; }

        public long SourceIndexId { get; set; }

        public string Title { get; set; }

        public string CreateDatePersian { get; set; }

        #endregion
    }
}
