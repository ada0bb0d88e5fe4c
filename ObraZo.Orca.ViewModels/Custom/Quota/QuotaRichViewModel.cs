namespace ObraZo.Orca.ViewModels.Custom.Quota
{
    /// <summary>
    /// A quota as its university lists it: whether a change of its count has been asked for.
    /// </summary>
    public class QuotaRichViewModel : QuotaViewModel
    {
        #region Properties

        public bool ChangeRequested { get; set; }

        #endregion
    }
}
