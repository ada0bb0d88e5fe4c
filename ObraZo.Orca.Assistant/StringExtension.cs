namespace ObraZo.Orca.Assistant;

public static class StringExtension
{
    /// <summary>
    /// Markup for a text view: blank text gives emptyText (or "" when showEmptyText is false), plain
    /// text keeps its line breaks as &lt;br /&gt;, and text that already holds tags is left as it is.
    /// </summary>
    public static string DecorateText(this string text, bool showEmptyText, string emptyText)
    {
        if (string.IsNullOrWhiteSpace(text))
            return showEmptyText ? emptyText : "";

        return text.Contains('<') ? text : text.ReplaceLineEndings("<br />");
    }
}
