/*
 * Adds the content-page messages to SystemMessages. Message2004Title shares its number with
 * Message2004, and no text here has a format slot.
 */
namespace ObraZo.Orca.Translation
{
    /// <summary>
    /// Sentences of the content and portal pages.
    /// </summary>
    public static partial class SystemMessages
    {
        public static string Message2004Title => "No category yet";
        public static string Message2004 => "This part has no category yet; add one on the categories page first.";
        public static string Message2009 => "The start date must come before the end date.";
        public static string Message9003 => "Nothing matches the search.";
    }
}
