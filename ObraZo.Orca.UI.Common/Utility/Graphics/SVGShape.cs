namespace ObraZo.Orca.UI.Common.Utility.Graphics;

/// <summary>
/// The shapes an SVG can hold, named after their SVG tags.
/// </summary>
public static class SVGShape
{
    public class Rectangle : SVGElement
    {
        public Rectangle() : base("rect")
        {
        }
    }

    public class Circle : SVGElement
    {
        public Circle() : base("circle")
        {
        }
    }

    public class Path : SVGElement
    {
        public Path() : base("path")
        {
        }
    }

    public class Text : SVGElement
    {
        public Text() : base("text")
        {
        }
    }
}
