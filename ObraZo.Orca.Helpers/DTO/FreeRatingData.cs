namespace ObraZo.Orca.Helpers.DTO
{
    /// <summary>
    /// An item's ratings summed up (count and average) with the caller's own rating, if any.
    /// </summary>
    public class FreeRatingData<T>
    {
        #region Properties

        public T Data { get; set; }

        public int RateCount { get; set; }

        public double RateAvr { get; set; }

        #endregion
    }
}
