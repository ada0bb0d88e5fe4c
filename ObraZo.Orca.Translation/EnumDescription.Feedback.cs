namespace ObraZo.Orca.Translation
{
    /// <summary>
    /// Names of the comment confirmation states.
    /// </summary>
    public static partial class EnumDescription
    {
        public static string NotSet => "Not set";
        public static string UnConfirm => "Not confirmed";
    }
}
