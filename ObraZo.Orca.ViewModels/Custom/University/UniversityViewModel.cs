using ObraZo.Orca.Helpers.Enum.Custom;

namespace ObraZo.Orca.ViewModels.Custom.University
{
    /// <summary>
    /// A university whose registration request was confirmed; UserId is its member account.
    /// </summary>
    public class UniversityViewModel
    {
        #region Properties

        public Guid Id { get; set; }

        public string Name { get; set; }

        public UniversityTypeEnum Type { get; set; }

        public string Telephone { get; set; }

        public string OrganizationEmail { get; set; }

        public string Address { get; set; }

        public Guid UniversityRequestId { get; set; }

        public Guid UserId { get; set; }

        #endregion
    }
}
