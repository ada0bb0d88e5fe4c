namespace ObraZo.Orca.ViewModels.Base
{
    /// <summary>
    /// Base of the view models whose items the API keeps by id.
    /// </summary>
    public class ViewModelSecuredWUser
    {
        #region Properties

        public Guid Id { get; set; }

        #endregion
    }
}
