namespace ObraZo.Orca.Translation
{
    /// <summary>
    /// Words naming an item's state in lists, one property per key.
    /// </summary>
    public static partial class EnumDescription
    {
        public static string Confirm => "Confirmed";
        public static string DontChecked => "Not checked";
        public static string Reject => "Rejected";
    }
}
