/*
 * Describes one role for the create and edit forms: Name and Title are Required, while Description
 * and RoleType are not validated.
 */
using System.ComponentModel.DataAnnotations;
using ObraZo.Orca.Helpers.Enum.Auth;
using ObraZo.Orca.Translation;

namespace ObraZo.Orca.ViewModels.Auth
{
    public class OrcaRoleViewModel
    {
        #region Properties

        /// <summary>
        /// Guid.Empty until a value is assigned; nothing in this class sets it.
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// The role claim value, e.g. "MemberRole".
        /// </summary>
        [Required(ErrorMessageResourceType = typeof(SystemMessages), ErrorMessageResourceName = nameof(SystemMessages.Required))]
        public string Name { get; set; }

        [Required(ErrorMessageResourceType = typeof(SystemMessages), ErrorMessageResourceName = nameof(SystemMessages.Required))]
        public string Title { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// Without a choice, this holds the enum's zero value.
        /// </summary>
        public RoleTypeEnum RoleType { get; set; }

        #endregion
    }
}
