using System.ComponentModel.DataAnnotations;
using ObraZo.Orca.Helpers.Enum.General;
using ObraZo.Orca.Translation;

namespace ObraZo.Orca.ViewModels.Auth.General
{
    /// <summary>
    /// A user an administrator adds, with the roles and office the user starts with.
    /// </summary>
    public class InternalMembershipViewModel
    {
        #region Properties

        public Guid Id { get; set; }

        public UserInfo UserInfo { get; set; }

        [Required(ErrorMessageResourceType = typeof(SystemMessages), ErrorMessageResourceName = nameof(SystemMessages.Required))]
        public string FirstName { get; set; }

        [Required(ErrorMessageResourceType = typeof(SystemMessages), ErrorMessageResourceName = nameof(SystemMessages.Required))]
        public string LastName { get; set; }

        public GenderEnum Gender { get; set; }

        [Required(ErrorMessageResourceType = typeof(SystemMessages), ErrorMessageResourceName = nameof(SystemMessages.Required))]
        public string MobileNo { get; set; }

        /// <summary>
        /// Role name to role title.
        /// </summary>
        public Dictionary<string, string> Roles { get; set; }

        /// <summary>
        /// The office the user works in.
        /// </summary>
        public Guid CategoryId { get; set; }

        #endregion
    }
}
