namespace ObraZo.Orca.Helpers.Enum.General
{
    /// <summary>
    /// The kind of content item; its number is the API's route segment for that kind.
    /// </summary>
    public enum ContentPartTypeEnum : byte
    {
        AboutUs = 1,
        KnowledgeBase = 2,
        Privacy = 3,
        Program = 4,
        Terms = 5
    }
}
