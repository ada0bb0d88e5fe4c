namespace ObraZo.Orca.Client.Component.Core.Toast
{
    /// <summary>
    /// One toast held by ToastList: its id for removal and the time it was shown, for ordering.
    /// </summary>
    public class ToastInstance
    {
        public Guid Id { get; set; }
        public DateTime TimeStamp { get; set; }
        public ToastSettings ToastSettings { get; set; }
    }
}
