/*
 * Renders a Blazor horizontal bar chart as an SVG inside a figure element. BuildRenderTree parses
 * the comma-separated Data values and finds the axis maximum from them and MaximumValue. It
 * derives a round label step from that maximum, then adds vertical grid lines with value labels, a
 * baseline, and one bar and label per value. The SVG object model is handed to BlazorRenderer to
 * emit render-tree frames. After the first render, OnAfterRenderAsync asks JavaScript to load the
 * chart stylesheet.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using ObraZo.Orca.Assistant;
using ObraZo.Orca.UI.Common.Skin;
using ObraZo.Orca.UI.Common.Utility.Graphics;
using static ObraZo.Orca.UI.Common.Utility.Graphics.SVGShape;
using ObraZo.Orca.UI.Components.Infrastructure;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using Path = ObraZo.Orca.UI.Common.Utility.Graphics.SVGShape.Path;
namespace ObraZo.Orca.UI.Components.Chart;

/// <summary>
/// زمینه استفاده نمودار میله افقی
/// نحوه استفاده
/// &lt;AvHorizontalBarChart Data="1000,2000,3000,4000,5000" Labels="نیروگاه 1,نیروگاه 2,نیروگاه 3,نیروگاه 4,نیروگاه 5"&gt;
/// </summary>
public class AvHorizontalBarChart : ComponentBase
{
    /// <summary>
    /// Used only to call the JavaScript loadCss function after the first render.
    /// </summary>
    [Inject]
    private IJSRuntime JSRuntime { get; set; }
    /// <summary>
    /// مقادیر نوار ها -مقادیر به صورت کاما جدا خواهند شد
    /// </summary>
    [Parameter]
    public string Data { get; set; }
    /// <summary>
    /// برچسب های نوار ها در محور عمودی -مقادیر به صورت کاما جدا خواهند شد
    /// </summary>
    [Parameter]
    public string Labels { get; set; }
    /// <summary>
    /// حاشیه بالای فضای رسم
    /// </summary>
    [Parameter]
    public double TopMargin { get; set; } = 15;
    /// <summary>
    /// حاشیه پایین فضای رسم
    /// </summary>
    [Parameter]
    public double BottomMargin { get; set; } = 15;
    /// <summary>
    /// حاشیه چپ فضای رسم
    /// </summary>
    [Parameter]
    public double LeftMargin { get; set; } = 30;
    /// <summary>
    /// حاشیه راست فضای رسم
    /// </summary>
    [Parameter]
    public double RightMargin { get; set; } = 15;
    /// <summary>
    /// عرض ناحیه نمودار
    /// </summary>
    [Parameter]
    public double Width { get; set; } = 150;
    /// <summary>
    /// بلندی ناحیه نمودار
    /// </summary>
    [Parameter]
    public double Height { get; set; } = 150;
    /// <summary>
    /// حداکثر مقدار محور افقی
    /// </summary>
    [Parameter]
    public double MaximumValue { get; set; }
    /// <summary>
    /// اندازه نمودار بر اساس مقادیر تعریف شده در فریم ورک
    /// </summary>
    [Parameter]
    public SizeEnum Size { get; set; } = SizeEnum.None;
    /// <summary>
    /// مسیر فایل سبک دلخواه توسعه دهندگان
    /// </summary>
    [Parameter]
    public string CssStylePath { get; set; }
    /// <summary>
    /// بارگذاری سطل برگ فرهنگ در فایل مجزا
    /// </summary>
    [Parameter]
    public bool LoadCss { get; set; } = true;
    /// <summary>
    /// Each OpenElement and AddAttribute takes the next sequence number from index, and the last
    /// value is passed to the renderer so the SVG frames continue the numbering.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        var index = 0;
        var figureClass = "";
        builder.OpenElement(index, "figure");
        // A size other than None adds a second class taken from the skin helper, so the stylesheet
        // can scale the chart.
        if (Size != SizeEnum.None)
        {
            figureClass = $"av-hbar-chart av-hbar-{SkinHelper.GetSizeClassBySizeType(Size)}";
        }
        else
        {
            figureClass = "av-hbar-chart";
        }
        builder.AddAttribute(++index, "class", figureClass);
        builder.OpenElement(++index, "div");
        // Values and labels are split separately and empty entries are dropped, so "1,,2" yields
        // two bars and the two lists are matched by position.
        var parts = Data.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        var xGridText = Labels.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        // The viewBox uses Width and Height as drawing units, while the element itself fills its
        // container.
        var svg = new SVG
        {
            {"width", "100%"},
            {"height", "100%"},
            {"viewBox", $"0 0 {Width} {Height}"}
        };
        svg.AddItems(new Rectangle {{"class", "bg-rect"}});
        var values = new double[parts.Length];
        var counter = 0;
        // MaximumValue sets a lower bound for the axis, and any larger data value raises it.
        var maxValue = MaximumValue;
        var value = 0d;
        //Calculate Max Value
        foreach (var part in parts)
        {
            // Invariant culture keeps "1.5" meaning one and a half under any UI culture; an entry
            // that fails to parse counts as 0.
            double.TryParse(part, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out value);
            values[counter++] = value;
            if (maxValue < value)
            {
                maxValue = value;
            }
        }
        // A zero maximum is replaced with 1, so the label step is 1 and later divisions have a
        // nonzero divisor.
        if (maxValue == 0)
        {
            maxValue = 1;
        }
        const int numberBase = 10;
        // Step between axis labels is 10 raised to the digit count of maxValue rounded up, minus 1, divided by 10.
        // For example, 5000 gives "4999", four digits, so the step is 1000; 1 gives "0", so the
        // step is 1.
        var labelStep =(int)(Math.Pow(numberBase,((long)Math.Ceiling(maxValue) - 1).ToString().Length) / numberBase);
        var itemCount = counter;
        // The axis is rounded up to a whole number of steps; for a maximum of 4300 the step is
        // 1000, giving 5 intervals and an axis maximum of 5000.
        var xLabelMaxCount = (int)Math.Ceiling(maxValue / labelStep);
        var maximum = xLabelMaxCount * labelStep;
        var bottomMargin = BottomMargin;
        var leftMargin = LeftMargin;
        var topMargin = TopMargin;
        var rightMargin = RightMargin;
        var needIncludeLastItemX = false;
        var needIncludeLastItemY = false;
        // With default sizes and five values, each row is (150 - 15 - 15) / 5 = 24 units tall and
        // each axis interval is (150 - 30 - 15) / 5 = 21 units wide.
        var heightPerItem = (Height - bottomMargin - topMargin) / itemCount;
        var xAxisItemWidth = ((Width - leftMargin - rightMargin) / xLabelMaxCount);
        var xStart = leftMargin;
        var startValue = 0d;
        // The loop runs xLabelMaxCount + 1 times so that both ends get a line; with five intervals
        // the lines sit at x = 30, 51, 72, 93, 114 and 135, labelled 0 to 5000.
        for (var xCounter = 0; xCounter <= xLabelMaxCount; xCounter++)
        {
            if ((xCounter == xLabelMaxCount) && needIncludeLastItemX)
            {
                continue;
            }
            svg.AddItems(
                new Path
                {
                    {"class", "vertical-grid-lines"},
                    {"d",$"M {xStart.ToInvariantCultureString()} {(Height - bottomMargin).ToInvariantCultureString()} L {xStart.ToInvariantCultureString()} {topMargin.ToInvariantCultureString()}"}
                },
                new Text
                {
                    {"class", "x-axis-labels"},
                    {"x",xStart.ToInvariantCultureString()},
                    {"y",(Height - bottomMargin + 5).ToInvariantCultureString()},
                    {"content",startValue.ToInvariantCultureString()},
                });
            startValue = startValue + labelStep;
            xStart += xAxisItemWidth;
        }
        // Rows are measured upward from the bottom margin and converted with Height - yStart, so
        // the first value is drawn lowest.
        var yStart = bottomMargin;
        counter = 0; //valueCounter
        // The baseline runs along the bottom of the plot area, from the left margin to the last
        // vertical grid line.
        svg.AddItems(
            new Path
            {
                {"class", "horizontal-grid-lines"},
                {"d",$"M {leftMargin.ToInvariantCultureString()} {(Height - yStart).ToInvariantCultureString()} L {(leftMargin + xLabelMaxCount * xAxisItemWidth).ToInvariantCultureString()} {(Height - yStart).ToInvariantCultureString()}" },
            }
            );
        for (var yCounter = 0; yCounter <= itemCount; yCounter++)
        {
            if ((yCounter == itemCount) && needIncludeLastItemY)
            {
                continue;
            }
            var label = string.Empty;
            // Values with no matching label get an empty label, and labels beyond the number of
            // values are ignored.
            if (yCounter < xGridText.Length)
            {
                label = xGridText[yCounter];
            }
            var textSVG = new Text
                {
                    {"class","y-axis-labels"},
                    {"x",(leftMargin - 2).ToInvariantCultureString()},
                    {"y",(Height - yStart).ToInvariantCultureString()},
                    {"content", label}
                };
            // The bar is raised 5 units above the row line. Its width is its value's share of the
            // axis maximum times the plot width; for 3000 of 5000 that is 0.6 × 105 = 63 units.
            if (counter < parts.Length)
            {
                svg.AddItems(
                    textSVG,
                    new Rectangle
                    {
                        {"class","bar"},
                        {"x",(leftMargin).ToInvariantCultureString()},
                        {"y",(Math.Round(Height - yStart - 5,2)).ToInvariantCultureString()},
                        {"width",(Math.Round((values[counter] / maximum) * xLabelMaxCount * xAxisItemWidth,2)).ToInvariantCultureString()}
                    });
                // counter follows the bar index separately from yCounter. The extra final
                // iteration adds nothing, because by then every value has been drawn.
                counter++;
            }
            else if (yCounter < itemCount)
            {
                svg.AddItems(textSVG);
            }
            yStart += heightPerItem;
        }
        // The SVG model is turned into render-tree frames inside the open div, so the figure and
        // div must be closed only after this call.
        var blazorRenderer = new BlazorRenderer();
        blazorRenderer.Draw(index, builder, svg);
        builder.CloseElement();
        builder.CloseElement();
    }
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // The stylesheet is requested only on the first render, and only when LoadCss is true. A
        // custom CssStylePath replaces the packaged file.
        if (firstRender && LoadCss)
        {
            // Exceptions from the JavaScript call are swallowed, so a missing loadCss function or
            // a failed load leaves the chart unstyled but still rendered.
            try
            {
                if (string.IsNullOrEmpty(CssStylePath))
                {
                    await JSRuntime.InvokeVoidAsync("loadCss", "./_content/ObraZo.Orca.UI.Components/css/chart/obrazo.hbar.min.css");
                }
                else
                {
                    await JSRuntime.InvokeVoidAsync("loadCss", CssStylePath);
                }
            }
            catch (Exception)
            {
                //Ignore
            }
        }
        await base.OnAfterRenderAsync(firstRender);
    }
}
