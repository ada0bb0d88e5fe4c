namespace ObraZo.Orca.Translation
{
    /// <summary>
    /// Button captions of the workflow pages.
    /// </summary>
    public static partial class Buttons
    {
        public static string Close => "Close";
    }
}
