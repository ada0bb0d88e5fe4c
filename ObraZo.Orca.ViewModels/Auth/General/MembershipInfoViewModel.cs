/*
 * A flat record of one user for a list, with no validation attributes; its only logic builds a
 * display name from the two name parts.
 */
namespace ObraZo.Orca.ViewModels.Auth.General
{
    /// <summary>
    /// One user in a list of users.
    /// </summary>
    public class MembershipInfoViewModel
    {
        #region Properties

        public Guid UserId { get; set; }

        public string UserName { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string Email { get; set; }

        public bool EmailConfirmed { get; set; }

        public string MobileNo { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Joins the parts with one space, then trims, so "Ana" with an empty last name gives "Ana"
        /// with no trailing space; when both are null the result is an empty string.
        /// </summary>
        public string GetPersonalName() => $"{FirstName} {LastName}".Trim();

        #endregion
    }
}
