namespace ObraZo.Orca.Helpers.DTO
{
    /// <summary>
    /// An intern's evaluation at the end of the internship.
    /// </summary>
    public class EvaluateDto
    {
        #region Properties

        public Guid InternId { get; set; }

        public string EvaluatorName { get; set; }

        public string EvaluateDesc { get; set; }

        #endregion
    }
}
