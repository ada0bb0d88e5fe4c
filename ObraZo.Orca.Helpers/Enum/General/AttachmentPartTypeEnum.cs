namespace ObraZo.Orca.Helpers.Enum.General
{
    /// <summary>
    /// What an attachment belongs to, so the API files it under that part.
    /// </summary>
    public enum AttachmentPartTypeEnum
    {
        None = 0,
        Category = 1,
        AboutUs = 2,
        KnowledgeBase = 3,
        Privacy = 4,
        Program = 5,
        Terms = 6
    }
}
