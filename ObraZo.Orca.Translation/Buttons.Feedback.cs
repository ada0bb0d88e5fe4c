namespace ObraZo.Orca.Translation
{
    /// <summary>
    /// Captions of the feedback pages' buttons.
    /// </summary>
    public static partial class Buttons
    {
        public static string Reply => "Reply";
        public static string Send => "Send";
    }
}
