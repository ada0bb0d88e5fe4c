/*
 * Adds the internship and university-request messages to SystemMessages. Many of them are
 * composite-format strings that a caller fills with string.Format, passing one argument for each
 * slot index.
 */
namespace ObraZo.Orca.Translation
{
    public static partial class SystemMessages
    {
        public static string ConfirmUniversityRequest => "Your request has been confirmed. Sign in with the user name {0} and your national code as the password.";
        public static string DontCheckUniversityRequest => "Your request of {0} has not been checked yet.";
        public static string FollowUpRequestInfo => "Enter the follow-up code you were given and the mobile number you sent with the request to see where it stands.";
        /// <summary>
        /// Both slots need arguments. For example, string.Format(Message1014, "End date", "start
        /// date") gives "End date must be greater than start date."
        /// </summary>
        public static string Message1014 => "{0} must be greater than {1}.";
        public static string Message2020 => "Are you sure you want to confirm this {0}?";
        public static string Message2021 => "Are you sure you want to reject this {0}?";
        public static string Message2022 => "The answer has been saved.";
        public static string Message2235 => "The internship has started.";
        public static string Message2236 => "The intern has been rejected.";
        public static string Message5111 => "Your request has been registered. Your follow-up code is {0}.";
        public static string Message5113 => "Places left on this quota: {0}";
        public static string Message5114 => "No place is left on this quota for another {0}.";
        public static string Message5115 => "Your university has no confirmed quota yet, so no intern can be registered.";
        /// <summary>
        /// The text ends in a colon and a space and has no slot, so the caller appends the
        /// university details directly after it.
        /// </summary>
        public static string Message5117 => "More about the intern's university: ";
        public static string NoUniversityRequest => "No request matches this follow-up code and mobile number.";
        /// <summary>
        /// The range 1 to 99 is only stated in this text. Nothing in this class checks a count
        /// against it.
        /// </summary>
        public static string QuotaCountRange => "Ask for 1 to 99 places.";
        public static string SelectedDropDownRequired => "Please choose the {0}.";
        /// <summary>
        /// Slots 0 and 1 both need arguments. If only one argument is passed, string.Format throws
        /// a FormatException.
        /// </summary>
        public static string UnConfirmUniversityRequest => "Your request of {0} was not confirmed. Reason: {1}";
    }
}
