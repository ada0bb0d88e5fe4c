using ObraZo.Orca.Helpers.Enum.General;

namespace ObraZo.Orca.ViewModels.General.FreeRating
{
    /// <summary>
    /// The signed-in user's rating (1 to 5 stars) of one item, named by its kind and id.
    /// </summary>
    public class FreeRatingViewModel
    {
        #region Properties

        public Guid Id { get; set; }

        public Guid SourceID { get; set; }

        public FreeRatingPartTypeEnum PartType { get; set; }

        public int Rate { get; set; }

        #endregion
    }
}
