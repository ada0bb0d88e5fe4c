/*
 * Kinds of attachment file stored in one byte; General (0) is the default value.
 */
namespace ObraZo.Orca.Helpers.Enum.General
{
    public enum AttachmentFileTypeEnum : byte
    {
        General = 0,
        File = 1,
        Image = 2,
        Cover = 3,
        Media = 4,
        Video = 5,
        WorkOrder = 6
    }
}
