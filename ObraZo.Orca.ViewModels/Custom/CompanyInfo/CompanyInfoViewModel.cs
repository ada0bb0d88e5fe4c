namespace ObraZo.Orca.ViewModels.Custom.CompanyInfo
{
    /// <summary>
    /// A company's profile.
    /// </summary>
    public class CompanyInfoViewModel
    {
        #region Properties

        public Guid Id { get; set; }

        #endregion
    }
}
