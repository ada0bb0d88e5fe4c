using ObraZo.Orca.Helpers.Enum.General;

namespace ObraZo.Orca.ViewModels.General.Bookmark
{
    /// <summary>
    /// The signed-in user's bookmark of one item, named by its kind and id.
    /// </summary>
    public class BookmarkViewModel
    {
        #region Properties

        public Guid Id { get; set; }

        public BookmarkPartTypeEnum PartType { get; set; }

        public Guid SourceId { get; set; }

        #endregion
    }
}
