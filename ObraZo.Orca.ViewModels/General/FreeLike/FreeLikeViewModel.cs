using ObraZo.Orca.Helpers.Enum.General;

namespace ObraZo.Orca.ViewModels.General.FreeLike
{
    /// <summary>
    /// The signed-in user's like of one item, named by its kind and id.
    /// </summary>
    public class FreeLikeViewModel
    {
        #region Properties

        public Guid Id { get; set; }

        public Guid SourceID { get; set; }

        public FreeLikePartTypeEnum PartType { get; set; }

        #endregion
    }
}
