/*
 * Draws a vertical bar chart as inline SVG from comma-separated values and labels. Values are
 * parsed into an array while tracking the largest, which starts from MaximumValue; from that
 * maximum it derives a grid step and a number of grid intervals, draws one horizontal grid line
 * with a y-axis label per step, and then one bar with a rotated x-axis label per value. All
 * positions are in viewBox units set by Width and Height, inside the four margins. On first
 * render, when LoadCss is set, a stylesheet is loaded through JavaScript interop and failures are
 * ignored.
 */
using ObraZo.Orca.Assistant;
using ObraZo.Orca.UI.Common.Skin;
using ObraZo.Orca.UI.Common.Utility.Graphics;
using ObraZo.Orca.UI.Components.Infrastructure;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using System;
using System.Globalization;
using System.Threading.Tasks;

namespace ObraZo.Orca.UI.Components.Chart;
public class AvVerticalBarChart : ComponentBase
{
    [Inject]
    private IJSRuntime JSRuntime { get; set; }

    [Parameter] public string Data { get; set; }
    [Parameter] public string Labels { get; set; }
    [Parameter] public double TopMargin { get; set; } = 15;
    [Parameter] public double BottomMargin { get; set; } = 15;
    [Parameter] public double LeftMargin { get; set; } = 15;
    [Parameter] public double RightMargin { get; set; } = 15;
    [Parameter] public double Width { get; set; } = 150;
    [Parameter] public double Height { get; set; } = 150;
    [Parameter] public int LabelRotateDegree { get; set; } = -40;
    /// <summary>
    /// Lower bound for the axis maximum; the largest data value replaces it only when greater, so
    /// with the default 0 the scale follows the data.
    /// </summary>
    [Parameter] public double MaximumValue { get; set; }
    [Parameter] public bool LoadCss { get; set; } = true;
    [Parameter] public SizeEnum Size { get; set; }
    [Parameter] public string CssStylePath { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Both Data and Labels must contain non-blank text, or nothing is rendered.
        if (!string.IsNullOrWhiteSpace(Data) && !string.IsNullOrWhiteSpace(Labels))
        {
            int index = 0;
            builder.OpenElement(index, "figure");
            // When Size is anything but None, a size class from SkinHelper is added next to the
            // base class.
            builder.AddAttribute(++index,
                                 "class",
                                 Size != SizeEnum.None ? "av-vbar-chart av-vbar-" + SkinHelper.GetSizeClassBySizeType(Size) : "av-vbar-chart");
            {
                builder.OpenElement(++index, "div");
                var dataSplitted = Data.Split(',');
                var labelSplitted = Labels.Split(',');

                SVG svg = new SVG()
                {
                    { "width", "100%" },
                    { "height", "100%" },
                    { "viewBox", $"0 0 {Width} {Height}" }
                };

                SVGShape.Rectangle bgRect = new()
                {
                    { "class", $"bg-rect" }
                };

                svg.AddItems(bgRect);

                // One entry per comma-separated item; an unparseable item is stored as 0 but still
                // gets a bar slot.
                double[] numberArray = new double[dataSplitted.Length];
                int i = 0;

                double maxVal = MaximumValue;

                foreach (string item in dataSplitted)
                {
                    double d = 0;
                    double.TryParse(item, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out d);
                    numberArray[i++] = d;
                    if (maxVal < d)
                    {
                        maxVal = d;
                    }
                }
                //calculate graph spaces
                double yStepSize = 10;
                // Step between grid lines, based on the digit count of maxVal - 1 as text. For
                // maxVal 45, "44" has 2 digits, so 10^2/10 gives a step of 10. Only the whole part
                // of maxVal - 1 is counted, so fractional digits do not add characters to the
                // count.
                int gridStep = (int)(Math.Pow(10, ((long)(maxVal - 1)).ToString(CultureInfo.InvariantCulture).Length) / 10);
                int barCount = i;
                // Number of grid intervals, at least 1. With values 12,45,30 and the defaults,
                // maxVal is 45 and gridStep is 10, so maxAxisValue is ceil(4.5) = 5 and
                // maxYAxisValue is 50.
                int maxAxisValue = Math.Max(1, (int)Math.Ceiling(maxVal / gridStep));
                double maxYAxisValue = maxAxisValue * gridStep;
                double bottomMargin = BottomMargin;
                double leftMargin = LeftMargin;
                double topMargin = TopMargin;
                double rightMargin = RightMargin;

                // Height of one grid interval and width of one bar slot; continuing the example,
                // (150 - 15 - 15) / 5 = 24 and (150 - 15 - 15) / 3 = 40.
                double heightStepSize = Math.Round((Height - bottomMargin - topMargin) / maxAxisValue, 2);
                double widthStepSize = Math.Round((Width - leftMargin - rightMargin) / barCount, 2);

                // Offsets are measured up from the bottom edge, so each y coordinate is Height
                // minus the offset, and the first grid line lies on the x axis at y 135.
                var gridLineOffset = bottomMargin;
                double gridValue = 0;
                ///draws x asis grid lines
                for (int idx = 0; idx <= maxAxisValue; idx++)
                {
                    // maxAxisValue + 1 lines are drawn from the axis upward; in the example that
                    // is six lines at y 135, 111, 87, 63, 39 and 15, labelled 0 to 50 in steps of
                    // 10.
                    SVGShape.Path horizontalGridPath = new()
                    {
                        { "class", $"horizontal-grid-lines" },
                        { "d", 
                            "M " +
                            leftMargin.ToInvariantCultureString() +
                            " " + 
                            (Height - gridLineOffset).ToInvariantCultureString() +
                            " L " +
                            (Width - rightMargin).ToInvariantCultureString() +
                            " " +
                            (Height - gridLineOffset).ToInvariantCultureString()
                        }
                    };

                    // The label sits 2 units left of where its grid line starts, at the line's
                    // height.
                    SVGShape.Text labelText = new()
                    {
                        { "class", $"y-axis-labels" },
                        { "x", (leftMargin - 2).ToInvariantCultureString() },
                        { "y",   (Height - gridLineOffset).ToInvariantCultureString() },
                        { "content",  gridValue.ToInvariantCultureString() }
                    };

                    svg.AddItems(horizontalGridPath, labelText);
                    gridLineOffset = gridLineOffset + heightStepSize;
                    gridValue = gridValue + gridStep;
                }

                // Left edge of the current slot, moved right by widthStepSize after each bar.
                double labelx = leftMargin;
                double internalPrivVal = 0;
                int barsCount = 0;
                //draws the bars with x axis labels

                for (int stp = 0; stp < barCount; stp++)
                {
                    var lbl = "";
                    // A missing label leaves lbl empty; labels beyond the value count are never
                    // drawn.
                    if (stp < labelSplitted.Length)
                    {
                        lbl = labelSplitted[stp];
                    }

                    // Moved to the slot's left edge 4 units below the x axis, then rotated by
                    // LabelRotateDegree (default -40); dx and dy shift the text within the rotated
                    // frame.
                    SVGShape.Text labelText = new()
                    {
                        { "class", $"x-axis-labels" },
                        { "transform", "translate(" + labelx.ToInvariantCultureString() + "," + (Height - bottomMargin + 4).ToInvariantCultureString() + ") rotate(" + LabelRotateDegree.ToInvariantCultureString() + ")" },
                        { "dx", "1em" },
                        { "dy", ".30em" },
                        { "content", lbl }
                    };
                    internalPrivVal += yStepSize;

                    if (barsCount < dataSplitted.Length)
                    {
                        // Bar height scales the value against the axis maximum, value /
                        // maxYAxisValue × maxAxisValue × heightStepSize; for 45 that is 45 / 50 ×
                        // 5 × 24 = 108, so y is 135 - 108 = 27 and the bar's base rests on the x
                        // axis.
                        SVGShape.Rectangle barRectPath = new()
                        {
                            { "class", $"bar" },
                            { "x", labelx.ToInvariantCultureString() },
                            { "y", Math.Round((Height - bottomMargin - numberArray[barsCount] / maxYAxisValue * maxAxisValue * heightStepSize), 2).ToInvariantCultureString() },
                            { "height", Math.Round((numberArray[barsCount] / maxYAxisValue * maxAxisValue * heightStepSize), 2).ToInvariantCultureString() }
                        };

                        svg.AddItems(labelText, barRectPath);
                        barsCount++;
                    }
                    else
                    {
                        svg.AddItems(labelText);
                    }
                    labelx = labelx + widthStepSize;
                }

                // Writes the collected SVG into the builder, starting from the current sequence
                // number.
                BlazorRenderer blazorRenderer = new();
                blazorRenderer.Draw(index, builder, svg);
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
                    await JSRuntime.InvokeVoidAsync("loadCss", "./_content/ObraZo.Orca.UI.Components/css/chart/obrazo.vbar.min.css");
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
}
