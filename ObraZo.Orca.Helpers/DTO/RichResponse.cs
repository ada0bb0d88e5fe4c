namespace ObraZo.Orca.Helpers.DTO
{
    /// <summary>
    /// An answer that carries data together with a message for the user.
    /// </summary>
    public class RichResponse<T>
    {
        #region Properties

        public T Data { get; set; }

        public string Message { get; set; }

        #endregion
    }
}
