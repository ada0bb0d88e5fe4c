/*
 * Adds the comment and moderation messages to the SystemMessages partial class. The texts are
 * fixed with no format slots, and Message4005Title shares its number with Message4005.
 */
namespace ObraZo.Orca.Translation
{
    /// <summary>
    /// Messages of the feedback pages: comments and their moderation.
    /// </summary>
    public static partial class SystemMessages
    {
        public static string Message2003 => "Thank you. Your comment was received and will be shown once it is confirmed.";
        public static string Message2008 => "No comments yet. Be the first to write one.";
        public static string Message4005 => "The comment's status was saved.";
        public static string Message4005Title => "Saved";
        public static string Message9001 => "The operation could not be completed.";
    }
}
