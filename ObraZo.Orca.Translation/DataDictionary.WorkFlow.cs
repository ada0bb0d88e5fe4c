/*
 * Gives the workflow pages their labels for processes, the actors allowed to act on them, the
 * tasks that make up each process, and the work orders that move through those tasks. As in every
 * DataDictionary part, each member is a static property whose body returns one English literal,
 * and all parts compile into a single class. The WO prefix groups the keys of the work-order
 * actions: sending on, sending back, referring, and choosing files.
 */
namespace ObraZo.Orca.Translation
{
    /// <summary>
    /// Labels of the workflow pages: processes, their actors and tasks, and work orders.
    /// </summary>
    public static partial class DataDictionary
    {
        public static string AdminNote => "Admin note";
        public static string AttachmentCount => "Number of attachments";
        public static string CheckedTime => "Check time";
        public static string CheckerDate => "Check date";
        public static string CheckerName => "Checked by";
        public static string ExecuteName => "Done by";
        public static string IsAttachmentIsPublic => "Attachments are public";
        public static string IsAttachmentRequired => "Attachment required";
        public static string IsEnableBlock => "Closing allowed";
        public static string IsLastStep => "Last step";
        public static string IsUserRequired => "User required";
        /// <summary>
        /// The texts here are plural, Next steps and Return steps, although the property names
        /// NextStep and RejectStep are singular.
        /// </summary>
        public static string NextStep => "Next steps";
        public static string OwnerRole => "Owner role";
        public static string ProcessActionType => "Action";
        public static string ProcessActorDesc => "Who may act on the process tasks: roles and single users.";
        public static string ProcessActorRole => "Actor roles";
        public static string ProcessActorUser => "Actor users";
        public static string ProcessDesc => "The workflow processes and what each one handles.";
        public static string ProcessTaskDesc => "The steps of each process: where a work order goes next or back to, and who is responsible.";
        public static string ProcessTaskReportType => "Report type";
        public static string ReferredToUser => "Referred to";
        public static string RejectStep => "Return steps";
        public static string RsponsibleStep => "Responsible step";
        public static string StatusTitle => "Status title";
        public static string Step => "Step";
        public static string User => "User";
        /// <summary>
        /// WOConfirm and WOReject name the two directions a work order can go, Send on and Send
        /// back. WORejectReason and WORejectStep label the two things a send-back asks for.
        /// </summary>
        public static string WOConfirm => "Send on";
        public static string WOCurrentAction => "Current step";
        public static string WODescription => "Description";
        public static string WOReferActorRole => "Refer to role";
        public static string WOReferStep => "Refer to step";
        public static string WOReferUser => "Refer to user";
        public static string WOReject => "Send back";
        public static string WORejectReason => "Reason for sending back";
        public static string WORejectStep => "Back to step";
        public static string WOSelectFile => "Work order files";
        public static string WorkOrder => "Work order";
        public static string WorkOrderInternDesc => "Internship work orders waiting for their next step.";
        public static string WorkOrderProfile => "Profile cartable";
        public static string WorkOrderProfileDesc => "Members' profiles waiting for their check.";
    }
}
