using System.Security.Claims;
using ObraZo.Orca.Helpers.Enum.Auth;

namespace ObraZo.Orca.Helpers.Utility.Auth
{
    /// <summary>
    /// Sorts users by their role claims: holders of MemberRole are members; any other role makes
    /// the user one of the portal's own users. Callers pass either all claims or only role claims.
    /// </summary>
    public static class RoleHelper
    {
        #region Fields

        public const string MemberRole = "MemberRole";

        #endregion

        #region Methods

        public static bool IsMemberUser(this IEnumerable<Claim> claims)
            => GetRoles(claims).Any(x => x == MemberRole);

        public static bool IsPortalUser(this IEnumerable<Claim> claims)
            => GetRoles(claims).Any(x => x != MemberRole);

        public static RoleTypeEnum GetRoleTypeByClaims(this IEnumerable<Claim> claims)
        {
            if (claims.IsPortalUser())
            {
                return RoleTypeEnum.Creator;
            }

            return claims.IsMemberUser() ? RoleTypeEnum.People : RoleTypeEnum.None;
        }

        private static IEnumerable<string> GetRoles(IEnumerable<Claim> claims)
            => claims == null
                ? Enumerable.Empty<string>()
                : claims.Where(x => x.Type == ClaimTypes.Role).Select(x => x.Value);

        #endregion
    }
}
