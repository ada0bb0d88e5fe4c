namespace ObraZo.Orca.Helpers.DTO
{
    /// <summary>
    /// The intern list's search; ToString gives it as the query string the API reads.
    /// </summary>
    public class InternFilterDto
    {
        #region Properties

        public string NationalCode { get; set; }

        public string StudentNumber { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Only the fields that hold text, e.g. "nationalCode=0012345678"; "" when none does.
        /// </summary>
        public override string ToString()
        {
            var parts = new List<string>();
            if (!string.IsNullOrWhiteSpace(NationalCode))
                parts.Add("nationalCode=" + Uri.EscapeDataString(NationalCode.Trim()));
            if (!string.IsNullOrWhiteSpace(StudentNumber))
                parts.Add("studentNumber=" + Uri.EscapeDataString(StudentNumber.Trim()));
            return string.Join("&", parts);
        }

        #endregion
    }
}
