namespace ObraZo.Orca.UI.Common.Utility.Graphics;

/// <summary>
/// The svg root; its shapes are drawn in the order they were added.
/// </summary>
public class SVG : SVGElement
{
    private readonly List<SVGElement> items = new();

    public SVG() : base("svg")
    {
    }

    public IReadOnlyList<SVGElement> Items => items;

    public void AddItems(params SVGElement[] shapes) => items.AddRange(shapes);
}
