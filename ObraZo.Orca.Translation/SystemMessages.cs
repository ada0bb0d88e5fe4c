/*
 * Exposes fixed English texts as static get-only properties of one partial class, so callers look
 * a text up by its key name. Keys with placeholders are passed to string.Format with their
 * arguments. The class holds no state, and each property returns the same literal on every read.
 */
namespace ObraZo.Orca.Translation
{
    /// <summary>
    /// Sentences shown to the user (toasts, hints, validation), one property per key. Keys with
    /// placeholders are format strings.
    /// </summary>
    public static partial class SystemMessages
    {
        #region Titles

        /// <summary>
        /// Heading words with no placeholders; Message4001Title is the only heading tied to one
        /// message.
        /// </summary>
        public static string ErrorTitle => "Error";
        public static string InfoTitle => "Information";
        public static string SuccessTitle => "Success";
        public static string WarningTitle => "Warning";

        #endregion

        #region Validation

        public static string Required => "This field is required.";

        #endregion

        #region Messages

        public static string Message2017 => "The item was added to your bookmarks.";
        public static string Message2018 => "The item was removed from your bookmarks.";
        public static string Message2101 => "The file is ready to upload.";
        public static string Message2102 => "The file is large; uploading it may take a while.";
        public static string Message2103 => "The file is empty.";
        public static string Message2104 => "The file is larger than the allowed size.";
        public static string Message2105 => "This file type is not allowed.";
        /// <summary>
        /// {0} fits the list that WebAssistant.GetWellknownFileType returns and {1} a megabyte
        /// number, e.g. "JPG, PNG" and 2 give "Allowed file types: JPG, PNG. Maximum size: 2 MB."
        /// </summary>
        public static string Message2110 => "Allowed file types: {0}. Maximum size: {1} MB.";
        public static string Message3124 => "The password was reset.";
        public static string Message4001 => "The information was saved.";
        public static string Message4001Title => "Saved";
        /// <summary>
        /// {0} names where the error happened and {1} gives its text; formatting it with fewer than
        /// two arguments throws a FormatException.
        /// </summary>
        public static string Message9000 => "An error occurred in {0}: {1}";
        public static string Message9010 => "The server could not be reached. Please check your connection and try again.";
        public static string Message9011 => "Your session has ended. Please sign in again.";
        public static string Message9012 => "You do not have permission to do this.";
        public static string Message9013 => "The requested item was not found.";
        public static string Message9014 => "The information sent is not valid.";
        public static string Message9015 => "The server could not complete the request. Please try again later.";
        public static string Message9016 => "You do not have access to this page.";

        #endregion
    }
}
