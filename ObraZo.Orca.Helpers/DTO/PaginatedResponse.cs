namespace ObraZo.Orca.Helpers.DTO
{
    /// <summary>
    /// One page of a list with the number of pages the whole list spans.
    /// </summary>
    public class PaginatedResponse<T>
    {
        #region Properties

        public T Data { get; set; }

        public int TotalPages { get; set; }

        #endregion
    }
}
