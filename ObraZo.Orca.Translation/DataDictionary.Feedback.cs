/*
 * Adds the labels of the feedback, moderation, message-template and blocking pages to the shared
 * DataDictionary partial class. Every member is a static read-only property that returns a fixed
 * English literal with no format slots, so callers can show the text directly rather than passing
 * it to string.Format. The names share one scope with the other DataDictionary files, so a generic
 * word such as Yes or No exists once for the whole portal.
 */
namespace ObraZo.Orca.Translation
{
    /// <summary>
    /// Labels of the feedback pages: comments, guest messages, bookmarks, notifications, message templates and security settings.
    /// </summary>
    public static partial class DataDictionary
    {
        public static string AlternativeWord => "Alternative word";
        public static string Average => "Average";
        /// <summary>
        /// The range wording matches the StartIPAddress and EndIPAddress labels defined later in
        /// this file.
        /// </summary>
        public static string BlockIPDesc => "IP address ranges that may not use the portal.";
        public static string BlockedReason => "Reason";
        public static string BlockedWordDesc => "Words that may not be used in what visitors write.";
        public static string BookmarkList => "Bookmarks";
        public static string Comment => "Comment";
        public static string CommentManagement => "Review, confirm and answer visitors' comments.";
        public static string Comments => "Comments";
        public static string ConfirmStatus => "Status";
        public static string Count => "Count";
        /// <summary>
        /// The label names the unit, seconds. The value itself belongs to whatever field this text
        /// labels, not to this class.
        /// </summary>
        public static string DelaySend => "Send delay (seconds)";
        public static string EmailBCC => "BCC";
        public static string EmailBody => "E-mail body";
        public static string EmailLayoutDesc => "The frames the e-mail templates are sent in.";
        public static string EmailSubject => "E-mail subject";
        public static string EmailTemplateDesc => "The texts of the e-mails the portal sends.";
        public static string EndIPAddress => "End IP address";
        public static string GuestMessage => "Guest messages";
        public static string GuestMessageDesc => "Messages visitors send from the contact page, and the responses to them.";
        public static string GuestMessageHint => "Write to us: choose a subject, write your message and leave a way to reach you.";
        public static string HealthCheck => "Health check";
        public static string HealthCheckDesc => "Whether the portal can read its data through every layer.";
        public static string HealthCheckNewsCategory => "News categories";
        public static string IsBlockedWord => "Blocked";
        public static string IsConfirmed => "Confirmed";
        /// <summary>
        /// IsExist and NotExist are paired result words, Readable and Not readable. Their property
        /// names differ from their wording, so search for them by name rather than by text.
        /// </summary>
        public static string IsExist => "Readable";
        public static string IsShowable => "Shown on the contact page";
        public static string LayoutBody => "Layout body";
        public static string LayoutType => "Type";
        public static string MessageBody => "Message";
        public static string MessageContent => "Subject line";
        public static string MessageSubject => "Subject";
        /// <summary>
        /// Yes and No are members of the whole class, so every page that reads DataDictionary can
        /// use them, not only the feedback pages.
        /// </summary>
        public static string No => "No";
        public static string NotExist => "Not readable";
        public static string Note => "Note";
        public static string PersonalName => "Name";
        public static string Reply => "Reply";
        public static string ResponseMessageBody => "Response";
        public static string ResponseSubject => "Response subject";
        public static string SMSBody => "Message text";
        public static string SMSTemplateDesc => "The texts of the text messages the portal sends.";
        public static string StartIPAddress => "Start IP address";
        public static string SubjectUrl => "Commented item";
        public static string TemplateName => "Template name";
        public static string Website => "Website";
        public static string Word => "Word";
        public static string Yes => "Yes";
    }
}
