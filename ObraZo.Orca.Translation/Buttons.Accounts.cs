namespace ObraZo.Orca.Translation
{
    /// <summary>
    /// Captions of the account, profile and user pages.
    /// </summary>
    public static partial class Buttons
    {
        public static string Accept => "Accept";
        public static string ChangeOffice => "Change office";
        public static string RequestCode => "Send a new code";
        public static string Save => "Save";
        public static string Submit => "Submit";
    }
}
