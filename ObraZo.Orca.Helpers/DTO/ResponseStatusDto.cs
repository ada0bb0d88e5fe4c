namespace ObraZo.Orca.Helpers.DTO
{
    /// <summary>
    /// Outcome of an action call: whether it succeeded and the message that goes with it.
    /// </summary>
    public class ResponseStatusDto
    {
        #region Properties

        public bool Status { get; set; }

        public string Message { get; set; }

        #endregion
    }
}
