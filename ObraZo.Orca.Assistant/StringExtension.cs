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

    /// <summary>
    /// The text of some markup: tags dropped, entities decoded, runs of white space made one space.
    /// </summary>
    public static string StripHTML(this string html)
        => string.IsNullOrEmpty(html) ? "" : System.Text.RegularExpressions.Regex.Replace(
            System.Net.WebUtility.HtmlDecode(System.Text.RegularExpressions.Regex.Replace(html, "<[^>]*>", " ")), @"\s+", " ").Trim();

    /// <summary>
    /// An excerpt: the first count words, cut at maxLength characters; "..." marks a cut when
    /// addEllipsis is set.
    /// </summary>
    public static string GetWords(this string text, int count, bool addEllipsis, int maxLength)
    {
        var words = (text ?? "").Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var excerpt = string.Join(' ', words.Take(count));
        if (excerpt.Length > maxLength)
            excerpt = excerpt[..maxLength];
        return addEllipsis && excerpt.Length < string.Join(' ', words).Length ? excerpt + "..." : excerpt;
    }
}
