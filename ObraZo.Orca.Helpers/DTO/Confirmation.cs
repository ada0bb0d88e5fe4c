namespace ObraZo.Orca.Helpers.DTO
{
    /// <summary>
    /// An accept or reject of the item with this id.
    /// </summary>
    public class Confirmation
    {
        #region Properties

        public Guid Id { get; set; }

        public bool IsConfirmed { get; set; }

        #endregion
    }
}
