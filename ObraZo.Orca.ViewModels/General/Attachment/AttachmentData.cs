using ObraZo.Orca.Helpers.Enum.General;

namespace ObraZo.Orca.ViewModels.General.Attachment
{
    /// <summary>
    /// A file attached to an item. Data is the file's URL when loaded from the API and its base64
    /// content once the user picks a new file.
    /// </summary>
    public class AttachmentData
    {
        #region Properties

        /// <summary>
        /// A new attachment gets its own id, so the empty slots of a list input tell apart.
        /// </summary>
        public Guid Id { get; set; } = Guid.NewGuid();

        public string Data { get; set; }

        public string Extension { get; set; }

        public AttachmentFileTypeEnum FileType { get; set; }

        public bool IsPublic { get; set; }

        public AttachmentStatusEnum Status { get; set; }

        #endregion
    }
}
