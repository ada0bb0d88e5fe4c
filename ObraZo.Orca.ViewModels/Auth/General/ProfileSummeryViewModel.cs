namespace ObraZo.Orca.ViewModels.Auth.General
{
    /// <summary>
    /// A user named for a choice list.
    /// </summary>
    public class ProfileSummeryViewModel
    {
        #region Properties

        public Guid UserId { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        #endregion

        #region Methods

        public string GetPersonalName() => $"{FirstName} {LastName}".Trim();

        #endregion
    }
}
