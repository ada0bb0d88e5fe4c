namespace ObraZo.Orca.Helpers.DTO
{
    /// <summary>
    /// Which page of a list to ask for; sent as the pageNo and pageSize query parameters.
    /// </summary>
    public class Pagination
    {
        #region Properties

        /// <summary>
        /// 1-based.
        /// </summary>
        public int PageNo { get; set; } = 1;

        public int PageSize { get; set; } = 10;

        #endregion
    }
}
