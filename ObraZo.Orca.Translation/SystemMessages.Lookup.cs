namespace ObraZo.Orca.Translation
{
    /// <summary>
    /// Messages of the location pages, shared by every list with a delete confirmation and every
    /// validated form.
    /// </summary>
    public static partial class SystemMessages
    {
        public static string Message2001 => "Are you sure you want to delete this item?";
        public static string Message2001Title => "Delete";
        public static string Message9004 => "Please fill in the marked fields correctly.";
    }
}
