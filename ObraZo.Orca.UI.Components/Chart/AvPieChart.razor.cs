/*
 * Draws a pie chart as inline SVG from comma-separated percentage values and labels, with an
 * optional legend underneath. Each value is divided by 100 and added to a running total; the point
 * on the circle for that total ends the current slice and becomes the start of the next, so slices
 * follow one another around the circle. Shapes are collected in an SVG object and written into the
 * render tree by BlazorRenderer. On first render, when LoadCss is set, a stylesheet, either the
 * packaged one or CssStylePath, is loaded through JavaScript interop and any failure is ignored.
 */
using ObraZo.Orca.Assistant;
using ObraZo.Orca.UI.Common.Utility.Graphics;
using ObraZo.Orca.UI.Components.Infrastructure;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using System;
using System.Globalization;
using System.Threading.Tasks;

namespace ObraZo.Orca.UI.Components.Chart;
public class AvPieChart : ComponentBase
{
    [Inject]
    private IJSRuntime JSRuntime { get; set; }

    [Parameter] public string Data { get; set; }
    [Parameter] public string Labels { get; set; }
    [Parameter] public int SizePercent { get; set; } = 80;
    [Parameter] public bool LoadCss { get; set; } = true;
    [Parameter] public bool ShowChartLegend { get; set; } = true;
    [Parameter] public string LegendKeyCssClass { get; set; } = "d-inline-child";
    [Parameter] public string CssStylePath { get; set; }

    /// <summary>
    /// Slice radius in viewBox units; the viewBox spans -1 to 1 on each axis, so 0.85 leaves a
    /// margin around the pie.
    /// </summary>
    private readonly double pieRadius = 0.85;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Nothing is rendered unless both Data and Labels contain non-blank text.
        if (!string.IsNullOrWhiteSpace(Data) && !string.IsNullOrWhiteSpace(Labels))
        {
            var dataSplitted = Data.Split(',');
            var labelSplitted = Labels.Split(',');

            // Running render-tree sequence number, incremented for each element, attribute and
            // content entry in the order they are written.
            int index = 0;
            builder.OpenElement(index, "figure");
            builder.AddAttribute(++index, "class", $"av-pie-chart");
            {
                builder.OpenElement(++index, "div");
                {
                    // The viewBox puts the origin at the centre, and rotating by -90 degrees moves
                    // the 0% point from the right edge to the top, so slices start at twelve
                    // o'clock and run clockwise.
                    SVG svg = new SVG()
                    {
                        { "width", $"{SizePercent}%" },
                        { "height", $"{SizePercent}%" },
                        { "viewBox", $"-1 -1 2 2" },
                        { "style", "transform: rotate(-90deg)" }
                    };

                    // Start point of the next slice; the first slice ignores it and starts at
                    // (pieRadius, 0) instead.
                    double startCoordX = 0, startCoordY = 0;
                    double endCoordX, endCoordY;
                    double currentSegs = 0;
                    var piRadiusStr = pieRadius.ToInvariantCultureString();

                    for (int i = 0; i < dataSplitted.Length; i++)
                    {
                        double d = 0;
                        // An unparseable value leaves d at 0, giving an empty slice that still
                        // uses up a segment number.
                        double.TryParse(dataSplitted[i], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out d);
                        // Fraction of the full circle, rounded to three places, so 25 gives 0.25;
                        // currentSegs is the cumulative fraction at which this slice ends.
                        double segs = Math.Round((d / 100), 3);
                        currentSegs += segs;
                        GetCoordinatesForPercent(currentSegs, out endCoordX, out endCoordY);
                        if (i == 0)
                        {
                            // A slice covering the whole circle would start and end at the same
                            // point, and SVG draws nothing for an arc whose endpoints coincide, so
                            // a circle element is used instead.
                            if (segs == 1)
                            {
                                SVGShape.Circle item = new()
                                {
                                    { "class", $"segment-1" },
                                    { "cx", "0" },
                                    { "cy", "0" },
                                    { "r", piRadiusStr }
                                };
                                svg.AddItems(item);
                            }
                            else
                            {
                                // The large-arc flag makes SVG take the longer way round once the
                                // slice exceeds half the circle. With Data "60,40", segs 0.6 sets
                                // it to 1 and the end point is 0.85 times (cos 216°, sin 216°),
                                // about (-0.68765, -0.49963), giving "M 0.85 0 A 0.85 0.85 0 1 1
                                // -0.68765 -0.49963 L 0 0". The closing line back to the centre
                                // turns the arc into a wedge.
                                var largeArcFlag = segs > 0.5 ? 1 : 0;
                                SVGShape.Path item = new()
                                {
                                    { "class", $"segment-1" },
                                    { "d", "M " +
                                           piRadiusStr +
                                           " 0 A " +
                                           piRadiusStr +
                                           " " +
                                           piRadiusStr +
                                           $" 0 {largeArcFlag} 1 " +
                                           endCoordX.ToInvariantCultureString() +
                                           " " +
                                           endCoordY.ToInvariantCultureString() +
                                           " L 0 0" },
                                };
                                svg.AddItems(item);
                            }
                        }
                        else
                        {
                            // Later slices start where the previous one ended; the large-arc flag
                            // is 1 above half a circle and 0 otherwise, and the sweep flag stays 1
                            // so every arc runs the same way as the first. Continuing "60,40", the
                            // second slice has segs 0.4, so flag 0, and ends at cumulative 1.0,
                            // back at (0.85, 0).
                            if (segs > 0.5)
                            {
                                SVGShape.Path item = new()
                                {
                                    { "class", $"segment-{i + 1}" },
                                    { "d", "M " +
                                           startCoordX.ToInvariantCultureString() +
                                           " " +
                                           startCoordY.ToInvariantCultureString() +
                                           " A " +
                                           piRadiusStr +
                                           " " +
                                           piRadiusStr +
                                           " 0 1 1 " +
                                           endCoordX.ToInvariantCultureString() +
                                           " " +
                                           endCoordY.ToInvariantCultureString() +
                                           " L 0 0" },
                                };
                                svg.AddItems(item);
                            }
                            else
                            {
                                SVGShape.Path item = new()
                                {
                                    { "class", $"segment-{i + 1}" },
                                    { "d", "M " +
                                           startCoordX.ToInvariantCultureString() +
                                           " " +
                                           startCoordY.ToInvariantCultureString() +
                                           " A " +
                                           piRadiusStr +
                                           " " +
                                           piRadiusStr +
                                           " 0 0 1 " +
                                           endCoordX.ToInvariantCultureString() +
                                           " " +
                                           endCoordY.ToInvariantCultureString() +
                                           " L 0 0" },
                                };
                                svg.AddItems(item);
                            }
                        }

                        // This end point becomes the start point of the following slice.
                        startCoordX = endCoordX;
                        startCoordY = endCoordY;
                    }

                    // Writes the collected SVG into the builder, starting from the current
                    // sequence number.
                    BlazorRenderer blazorRenderer = new();
                    blazorRenderer.Draw(index, builder, svg);

                    if (ShowChartLegend)
                    {
                        builder.OpenElement(++index, "figcaption");
                        builder.AddAttribute(++index, "class", "key");
                        {
                            builder.OpenElement(++index, "ul");
                            // TrimEnd drops the trailing space when LegendKeyCssClass is empty.
                            builder.AddAttribute(++index, "class", $"key-list {LegendKeyCssClass}".TrimEnd());
                            builder.AddAttribute(++index, "aria-hidden", "true");
                            {
                                // j indexes labels and advances only while labels remain, so with
                                // more values than labels the extra entries get an empty label and
                                // share the class legend-dot-(label count + 1). With Data
                                // "50,30,20" and Labels "A,B" the entries read "A (50%)", "B
                                // (30%)" and " (20%)".
                                var j = 0;
                                foreach (var item in dataSplitted)
                                {
                                    // As in the slice loop, a value that does not parse counts as
                                    // 0 here when the legend is shown.
                                    double.TryParse(item, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out var d);
                                    builder.OpenElement(++index, "li");
                                    {
                                        builder.OpenElement(++index, "span");
                                        builder.AddAttribute(++index, "class", $"legend-dot-" + (j + 1));
                                        builder.CloseElement();
                                        var l = "";
                                        if (j < labelSplitted.Length)
                                        {
                                            l = labelSplitted[j];
                                            j++;
                                        }
                                        builder.AddContent(++index, $"{l} ({d.ToInvariantCultureString()}%)");
                                    }
                                    builder.CloseElement();
                                }
                            }
                            builder.CloseElement();
                        }
                        builder.CloseElement();
                    }
                }
                builder.CloseElement();
            }
            builder.CloseElement();
        }
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // Runs only on the first render; CssStylePath, when set, replaces the packaged stylesheet.
        if (firstRender && LoadCss)
        {
            try
            {
                if (string.IsNullOrEmpty(CssStylePath))
                {
                    await JSRuntime.InvokeVoidAsync("loadCss", "./_content/ObraZo.Orca.UI.Components/css/chart/obrazo.pie.min.css");
                }
                else
                {
                    await JSRuntime.InvokeVoidAsync("loadCss", CssStylePath);
                }
            }
            catch (Exception) { }
        }
        await base.OnAfterRenderAsync(firstRender);
    }

    /// <summary>
    /// Maps a cumulative fraction of the circle to a point on the circle of radius 0.85; cos and
    /// sin are rounded to four places before scaling, so 0.25 gives (0, 0.85) and 1.0 lands back on
    /// (0.85, 0).
    /// </summary>
    private void GetCoordinatesForPercent(double percent, out double x, out double y)
    {
        x = pieRadius * Math.Round(Math.Cos(2 * Math.PI * percent), 4);
        y = pieRadius * Math.Round(Math.Sin(2 * Math.PI * percent), 4);
    }
}
