namespace ObraZo.Orca.Helpers.DTO
{
    /// <summary>
    /// An answer to a request for a count: the count granted (0 when refused) and a note.
    /// </summary>
    public class ConfirmationCountDTO
    {
        #region Properties

        public Guid Id { get; set; }

        public int Count { get; set; }

        public string Note { get; set; }

        #endregion
    }
}
