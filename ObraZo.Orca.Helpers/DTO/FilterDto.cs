using ObraZo.Orca.Helpers.Enum.General;

namespace ObraZo.Orca.Helpers.DTO
{
    /// <summary>
    /// A content search: an expression, where to look for it, and an optional category
    /// (Guid.Empty for all).
    /// </summary>
    public class FilterDto
    {
        #region Properties

        public Guid CategoryId { get; set; }

        public string Expression { get; set; }

        public FilterDetailEnum Filter { get; set; }

        #endregion
    }
}
