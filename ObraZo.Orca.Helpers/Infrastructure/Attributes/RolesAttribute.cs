using Microsoft.AspNetCore.Authorization;

namespace ObraZo.Orca.Helpers.Infrastructure.Attributes
{
    /// <summary>
    /// Marks a routed page as needing a signed-in user who holds at least one of Roles (any
    /// signed-in user when none are named). With IsRedirectToUnauthorized a user lacking the roles
    /// is sent to the unauthorized page; otherwise the page is just not shown to them. As
    /// IAuthorizeData it is checked by the router's AuthorizeRouteView.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public class RolesAttribute : Attribute, IAuthorizeData
    {
        #region Constructors

        public RolesAttribute(bool isRedirectToUnauthorized = false, params string[] roles)
        {
            IsRedirectToUnauthorized = isRedirectToUnauthorized;
            Roles = roles ?? Array.Empty<string>();
        }

        #endregion

        #region Properties

        public bool IsRedirectToUnauthorized { get; }

        public string[] Roles { get; }

        #endregion

        #region IAuthorizeData

        string IAuthorizeData.Policy { get; set; }

        string IAuthorizeData.Roles
        {
            get => Roles.Length == 0 ? null : string.Join(",", Roles);
            set { }
        }

        string IAuthorizeData.AuthenticationSchemes { get; set; }

        #endregion
    }
}
