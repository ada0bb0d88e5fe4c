namespace ObraZo.Orca.Translation
{
    /// <summary>
    /// Button captions of the content and portal pages.
    /// </summary>
    public static partial class Buttons
    {
        public static string Filter => "Filter";
        public static string Next => "Next";
        public static string Previous => "Previous";
    }
}
