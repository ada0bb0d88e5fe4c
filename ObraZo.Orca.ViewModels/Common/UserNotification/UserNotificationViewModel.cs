/*
 * A notification record with no logic; ViewDate is nullable, so a notification can carry no view
 * date.
 */
namespace ObraZo.Orca.ViewModels.Common.UserNotification
{
    /// <summary>
    /// A notification sent to the signed-in user.
    /// </summary>
    public class UserNotificationViewModel
    {
        #region Properties

        public Guid Id { get; set; }

        public string Title { get; set; }

        public string Message { get; set; }

        /// <summary>
        /// Not nullable, so a value that is never set reads as DateTime.MinValue.
        /// </summary>
        public DateTime CreateDate { get; set; }

        public bool IsViewed { get; set; }

        public DateTime? ViewDate { get; set; }

        #endregion
    }
}
