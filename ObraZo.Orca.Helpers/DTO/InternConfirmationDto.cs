using ObraZo.Orca.Helpers.Enum.Custom;

namespace ObraZo.Orca.Helpers.DTO
{
    /// <summary>
    /// Starts an intern's internship: the status it moves to, the unit it is placed in and who
    /// supervises what.
    /// </summary>
    public class InternConfirmationDto
    {
        #region Properties

        public Guid InternId { get; set; }

        public InternStatusEnum InternStatus { get; set; }

        public Guid UnitRequestedId { get; set; }

        public string ManagerName { get; set; }

        public string ActivityDesc { get; set; }

        #endregion
    }
}
