using System.Globalization;
using ObraZo.Orca.Helpers.Enum.WorkFlow;
using ObraZo.Orca.ViewModels.General.Attachment;
using ObraZo.Orca.ViewModels.WorkFlow.Process;

namespace ObraZo.Orca.ViewModels.WorkFlow.WorkOrder
{
    /// <summary>
    /// One act on an item (SourceId) going through a process: done at ProcessTaskId by the starter,
    /// and sent to EndPointProcessTaskID, to a user of EndPointProcessActorId or to EndPointUserId.
    /// The work order that follows it names it in PreviousWorkOrderId; its starter is this one's
    /// checker.
    /// </summary>
    public class WorkOrderViewModel
    {
        #region Properties

        public Guid Id { get; set; }

        public string Title { get; set; }

        public ProcessPartTypeEnum PartType { get; set; }

        public Guid SourceId { get; set; }

        public Guid? PreviousWorkOrderId { get; set; }

        public Guid? StartCompanyInfoId { get; set; }

        public Guid ProcessTaskId { get; set; }

        public ProcessTaskViewModel ProcessTask { get; set; }

        public WorkOrderStatusEnum Status { get; set; }

        public WorkOrderRejectReasonEnum RejectReason { get; set; }

        public Guid? EndPointProcessTaskID { get; set; }

        public Guid? EndPointProcessActorId { get; set; }

        public Guid? EndPointUserId { get; set; }

        public string Description { get; set; }

        public string AdminNote { get; set; }

        public IList<AttachmentData> FileAttachments { get; set; }

        #endregion

        #region Filled by the API

        public Guid StartPointUserId { get; set; }

        public string StarterName { get; set; }

        public string EndUserName { get; set; }

        public DateTime CreateDate { get; set; }

        public string CheckerName { get; set; }

        public DateTime? CheckedDate { get; set; }

        #endregion

        #region Display

        public string CreateDatePersian => ToPersianDate(CreateDate);

        public string CheckedDatePersian => CheckedDate.HasValue ? ToPersianDate(CheckedDate.Value) : "";

        public string CheckedTime => CheckedDate?.ToString("HH:mm", CultureInfo.InvariantCulture) ?? "";

        private static string ToPersianDate(DateTime date)
        {
            var calendar = new PersianCalendar();
            return date == default ? "" : $"{calendar.GetYear(date):0000}/{calendar.GetMonth(date):00}/{calendar.GetDayOfMonth(date):00}";
        }

        #endregion
    }
}
