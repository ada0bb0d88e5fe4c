namespace ObraZo.Orca.Helpers.DTO
{
    /// <summary>
    /// Places an intern in another unit of its office.
    /// </summary>
    public class ChooseUnitDto
    {
        #region Properties

        public Guid InternId { get; set; }

        public Guid UnitRequestedId { get; set; }

        #endregion
    }
}
