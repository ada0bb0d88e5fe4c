namespace ObraZo.Orca.Client.Component.Core.Html
{
    /// <summary>
    /// The document's head, injected by the layouts; nothing calls a member of it yet.
    /// </summary>
    public class HtmlHeader
    {
    }
}
