namespace ObraZo.Orca.ViewModels.Custom.PortalLink
{
    /// <summary>
    /// A link to another portal shown on this one.
    /// </summary>
    public class PortalLinkViewModel
    {
        #region Properties

        public Guid Id { get; set; }

        #endregion
    }
}
