namespace ObraZo.Orca.ViewModels.Base
{
    /// <summary>
    /// Base of the view models whose items the API keeps by id; lists reach an item's Id through
    /// it.
    /// </summary>
    public class ViewModelSecuredWUser
    {
        #region Properties

        public Guid Id { get; set; }

        #endregion
    }
}
