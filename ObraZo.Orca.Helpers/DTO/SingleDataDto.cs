namespace ObraZo.Orca.Helpers.DTO
{
    /// <summary>
    /// One value sent as a request body.
    /// </summary>
    public class SingleDataDto<T>
    {
        #region Properties

        public T Data { get; set; }

        #endregion
    }
}
