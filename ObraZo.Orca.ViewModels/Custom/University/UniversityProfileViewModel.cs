namespace ObraZo.Orca.ViewModels.Custom.University
{
    /// <summary>
    /// A university with its contact person and the user name of its member account.
    /// </summary>
    public class UniversityProfileViewModel : UniversityViewModel
    {
        #region Properties

        public string ContactFirstName { get; set; }

        public string ContactLastName { get; set; }

        public string OrganizationPosition { get; set; }

        public string PersonnelCode { get; set; }

        public string NationalCode { get; set; }

        public string MobileNo { get; set; }

        public string UserName { get; set; }

        #endregion
    }
}
