/*
 * Renders a coloured dashboard tile with a number, a title, an icon and an optional footer link. A
 * spinner shows until a value arrives, either through the Value parameter on a parameter update or
 * through a caller invoking SetValue; StopProgress hides the spinner without supplying text. Theme
 * colours and the spinner class are computed once in OnInitialized and cached in fields that the
 * render tree reads.
 */
using ObraZo.Orca.Assistant;
using ObraZo.Orca.UI.Common.Resource;
using ObraZo.Orca.UI.Common.Skin;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;



namespace ObraZo.Orca.UI.Components.Dashboard;

public class AvStatisticsBox : ComponentBase
{
    /// <summary>
    /// Starts true so the spinner renders until SetValue or StopProgress clears it.
    /// </summary>
    bool inProgress = true;
    string iconColor = "text-dark";
    string bgColor;
    /// <summary>
    /// Stays empty if StopProgress runs before any value arrives, which leaves the heading blank.
    /// </summary>
    string textValue = "";
    string progressClass;


    [Parameter]
    public bool AutoSeperateNumber { get; set; } = true;


    [Parameter]
    public long? Value { get; set; }


    [Parameter]
    public string Title { get; set; }


    [Parameter]
    public string IconCssClass { get; set; }


    [Parameter]
    public ThemeTypeEnum IconThemeType { get; set; }


    [Parameter]
    public string NavigateUrl { get; set; }


    [Parameter]
    public ThemeTypeEnum? ThemeType { get; set; }


    [Parameter]
    public string LinkTitle { get; set; } = DataDictionary.Check;


    [Parameter]
    public string LinkIconCssClass { get; set; } = "bi-link-45deg";


    [Parameter]
    public string ProgressCssClass { get; set; }


    protected override void OnInitialized()
    {
        // Defaulting to Primary first makes the non-null cast below valid.
        ThemeType ??= ThemeTypeEnum.Primary;
        iconColor = "text-" + SkinHelper.GetThemeClassByThemeType(IconThemeType);
        bgColor = "bg-" + SkinHelper.GetThemeClassByThemeType((ThemeTypeEnum)ThemeType);
        // A null or empty ProgressCssClass falls back to text-light for the spinner colour.
        if (string.IsNullOrEmpty(ProgressCssClass))
        {
            progressClass = "text-light";
        }
        else
        {
            progressClass = ProgressCssClass;
        }
    }


    /// <summary>
    /// Runs on every parameter update; a null Value leaves the spinner and any earlier text
    /// untouched.
    /// </summary>
    protected override void OnParametersSet()
    {
        if (Value != null)
        {
            SetValue((long)Value);
        }
    }


    public void StopProgress()
    {
        inProgress = false;
    }


    /// <summary>
    /// Stores the value, formats it into textValue and hides the spinner. It does not call
    /// StateHasChanged itself, so the tile shows the change on its next render.
    /// </summary>
    public void SetValue(long value)
    {
        if (Value != value)
        {
            Value = value;
        }

        // With AutoSeperateNumber on, formatting goes through the NumberUtility converter;
        // otherwise plain ToString is used.
        if (AutoSeperateNumber)
        {
            textValue = NumberUtility.ConvertToThosandSepratedNumber(Value);
        }
        else
        {
            textValue = Value.ToString();
        }

        inProgress = false;
    }


    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        // Sequence numbers are fixed literals, and each branch has its own range (4 to 5 for the
        // value, 6 to 11 for the spinner), so the diff can match elements across renders when the
        // branch switches.
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "av-dashboard " + bgColor);
        __builder.OpenElement(2, "div");
        __builder.AddAttribute(3, "class", "px-2 py-4");

        if (!inProgress)
        {
            __builder.OpenElement(4, "h2");
            __builder.AddContent(5, textValue);
            __builder.CloseElement();
        }

        else
        {
            __builder.OpenElement(6, "div");
            __builder.AddAttribute(7, "class", "spinner-border mb-1 ms-1 " + progressClass + " spinner-border-sm");
            __builder.AddAttribute(8, "role", "status");
            __builder.OpenElement(9, "span");
            __builder.AddAttribute(10, "class", "visually-hidden");
            __builder.AddContent(11, DataDictionary.PleaseWait);
            __builder.CloseElement();
            __builder.CloseElement();
        }

        __builder.OpenElement(12, "p");
        __builder.AddContent(13, Title);
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.AddMarkupContent(14, "\r\n    ");
        __builder.OpenElement(15, "div");
        __builder.AddAttribute(16, "class", "av-dashboard-icon");
        __builder.OpenElement(17, "i");
        __builder.AddAttribute(18, "class", IconCssClass + " " + iconColor);
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.AddMarkupContent(19, "\r\n    ");
        __builder.OpenElement(20, "div");
        __builder.AddAttribute(21, "class", "av-dashboard-footer cbg-dark-o10");

        // The footer div always renders, but it holds a link only when NavigateUrl is non-empty.
        if (!string.IsNullOrEmpty(NavigateUrl))
        {
            __builder.OpenElement(22, "a");
            __builder.AddAttribute(23, "href", NavigateUrl);
            __builder.OpenElement(24, "i");
            __builder.AddAttribute(25, "class", LinkIconCssClass + " me-1");
            __builder.CloseElement();
            __builder.AddMarkupContent(26, "\r\n                ");
            __builder.AddContent(27, LinkTitle);
            __builder.CloseElement();
        }

        __builder.CloseElement();
        __builder.CloseElement();
    }
}
