using ObraZo.Orca.Helpers.Enum.Auth;

namespace ObraZo.Orca.ViewModels.Security.Role
{
    public class OrcaRoleViewModel
    {
        #region Properties

        public Guid Id { get; set; }

        /// <summary>
        /// The role claim value, e.g. "MemberRole".
        /// </summary>
        public string Name { get; set; }

        public string Title { get; set; }

        public string Description { get; set; }

        public RoleTypeEnum RoleType { get; set; }

        #endregion
    }
}
