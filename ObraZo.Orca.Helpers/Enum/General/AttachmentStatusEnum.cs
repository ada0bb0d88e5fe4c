namespace ObraZo.Orca.Helpers.Enum.General
{
    /// <summary>
    /// What became of an attachment in a form since it was loaded; the API acts on anything but
    /// Unchanged.
    /// </summary>
    public enum AttachmentStatusEnum : byte
    {
        Unchanged = 0,
        New = 1,
        Replaced = 2,
        Deleted = 3
    }
}
