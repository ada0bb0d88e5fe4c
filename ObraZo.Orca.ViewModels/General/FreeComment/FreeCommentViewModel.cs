using System.ComponentModel.DataAnnotations;
using ObraZo.Orca.Helpers.Enum.General;
using ObraZo.Orca.Translation;

namespace ObraZo.Orca.ViewModels.General.FreeComment
{
    /// <summary>
    /// A visitor's comment on an item (named by its kind and id), with the replies written to it.
    /// A reply is itself a comment whose ParentID is the comment's id.
    /// </summary>
    public class FreeCommentViewModel
    {
        #region Properties

        public Guid Id { get; set; }

        public Guid? ParentID { get; set; }

        public Guid SourceID { get; set; }

        public FreeCommentPartTypeEnum PartType { get; set; }

        [Required(ErrorMessageResourceType = typeof(SystemMessages), ErrorMessageResourceName = nameof(SystemMessages.Required))]
        public string Comment { get; set; }

        public string PersonalName { get; set; }

        public string MobileNo { get; set; }

        public string Email { get; set; }

        public string Website { get; set; }

        public FreeCommentConfirmStatus ConfirmStatus { get; set; }

        public string CaptchaResponse { get; set; }

        public string CreateDatePersian { get; set; }

        public string CreateTime { get; set; }

        public List<FreeCommentData> Replies { get; set; } = new();

        #endregion
    }
}
