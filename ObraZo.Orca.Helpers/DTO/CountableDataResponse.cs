namespace ObraZo.Orca.Helpers.DTO
{
    /// <summary>
    /// A count of all records of a kind together with the caller's own record, if any.
    /// </summary>
    public class CountableDataResponse<T>
    {
        #region Properties

        public int TotalRecord { get; set; }

        public T Data { get; set; }

        #endregion
    }
}
