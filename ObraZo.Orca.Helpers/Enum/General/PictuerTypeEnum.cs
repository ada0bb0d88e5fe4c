namespace ObraZo.Orca.Helpers.Enum.General
{
    /// <summary>
    /// Which of a content item's pictures a card shows.
    /// </summary>
    public enum PictuerTypeEnum : byte
    {
        Photo = 1,
        Media = 2,
        Cover = 3
    }
}
