namespace ObraZo.Orca.Helpers.Enum.General
{
    /// <summary>
    /// The kind of item a bookmark points at.
    /// </summary>
    public enum BookmarkPartTypeEnum : byte
    {
        Article = 1
    }
}
