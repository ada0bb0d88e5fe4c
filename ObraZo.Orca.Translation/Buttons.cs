namespace ObraZo.Orca.Translation
{
    /// <summary>
    /// Button captions, one property per key.
    /// </summary>
    public static partial class Buttons
    {
        public static string Bookmark => "Bookmark";
        public static string Delete => "Delete";
    }
}
