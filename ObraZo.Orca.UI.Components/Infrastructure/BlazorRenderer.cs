using ObraZo.Orca.UI.Common.Utility.Graphics;
using Microsoft.AspNetCore.Components.Rendering;

namespace ObraZo.Orca.UI.Components.Infrastructure;

/// <summary>
/// Writes an SVG model into a render tree.
/// </summary>
public class BlazorRenderer
{
    /// <summary>
    /// The drawing sits in a region at the caller's sequence number, so its own frames keep stable
    /// sequence numbers however many shapes the data gives.
    /// </summary>
    public void Draw(int sequence, RenderTreeBuilder builder, SVG svg)
    {
        builder.OpenRegion(sequence);
        DrawElement(builder, 0, svg);
        builder.CloseRegion();
    }

    private static void DrawElement(RenderTreeBuilder builder, int sequence, SVGElement element)
    {
        builder.OpenElement(sequence, element.TagName);
        foreach (var attribute in element.Attributes)
        {
            builder.AddAttribute(sequence + 1, attribute.Key, attribute.Value);
        }

        if (element.Content != null)
        {
            builder.AddContent(sequence + 2, element.Content);
        }

        if (element is SVG svg)
        {
            foreach (var shape in svg.Items)
            {
                DrawElement(builder, sequence + 3, shape);
            }
        }

        builder.CloseElement();
    }
}
