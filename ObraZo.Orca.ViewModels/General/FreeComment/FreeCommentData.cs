/*
 * Carries one reply's fields as plain settable properties, with no validation and no methods. It
 * has no ParentID and no reply list of its own, so a reply shown this way cannot hold further
 * replies.
 */
using ObraZo.Orca.Helpers.Enum.General;

namespace ObraZo.Orca.ViewModels.General.FreeComment
{
    /// <summary>
    /// A reply as it comes inside its comment.
    /// </summary>
    public class FreeCommentData
    {
        #region Properties

        public Guid Id { get; set; }

        public Guid SourceID { get; set; }

        public FreeCommentPartTypeEnum PartType { get; set; }

        public string Comment { get; set; }

        public string PersonalName { get; set; }

        public string MobileNo { get; set; }

        public string CreateDatePersian { get; set; }

        public string CreateTime { get; set; }

        #endregion
    }
}
