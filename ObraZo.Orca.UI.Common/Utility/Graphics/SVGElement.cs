using System.Collections;

namespace ObraZo.Orca.UI.Common.Utility.Graphics;

/// <summary>
/// One SVG element: its tag, its attributes in the order they were added, and the text it holds.
/// Filled with collection initialisers, e.g. new SVGShape.Text { { "x", "5" }, { "content", "label" } }.
/// </summary>
public abstract class SVGElement : IEnumerable<KeyValuePair<string, string>>
{
    /// <summary>
    /// The pseudo attribute that sets the element's text instead of an attribute.
    /// </summary>
    public const string ContentKey = "content";

    private readonly List<KeyValuePair<string, string>> attributes = new();

    protected SVGElement(string tagName)
    {
        TagName = tagName;
    }

    public string TagName { get; }

    public string Content { get; set; }

    public IReadOnlyList<KeyValuePair<string, string>> Attributes => attributes;

    public void Add(string name, string value)
    {
        if (name == ContentKey)
        {
            Content = value;
            return;
        }

        attributes.Add(new KeyValuePair<string, string>(name, value));
    }

    public IEnumerator<KeyValuePair<string, string>> GetEnumerator() => attributes.GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}
