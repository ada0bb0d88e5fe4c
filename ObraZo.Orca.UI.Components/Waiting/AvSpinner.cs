/*
 * Renders a spinner as a container div and an inner div whose classes embed the numeric value of
 * SpinnerType.
 */
using ObraZo.Orca.UI.Common.EnumDefintion;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ObraZo.Orca.UI.Components.Waiting;

public class AvSpinner : ComponentBase
{
    #region Parameter
    [Parameter] public string CssClass { get; set; }
    [Parameter] public SpinnerTypeEnum SpinnerType { get; set; } = SpinnerTypeEnum.ThreeArcSpinner;
    [Parameter] public SpinnerSizeEnum Size { get; set; } = SpinnerSizeEnum.WH32;
    #endregion

    #region Build View
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        int sequence = 0;
        builder.OpenElement(++sequence, "div");
        string classResult = "";
        string spSizeClass = "";

        // The linear type takes no size class; other types map each size to its class and fall
        // back to wh48.
        if (SpinnerType != SpinnerTypeEnum.LinearWating)
        {
            spSizeClass = Size switch
            {
                SpinnerSizeEnum.WH32 => "wh32",
                SpinnerSizeEnum.WH48 => "wh48",
                SpinnerSizeEnum.WH64 => "wh64",
                SpinnerSizeEnum.WH128 => "wh128",
                SpinnerSizeEnum.WH256 => "wh256",
                _ => "wh48",
            };
        }

        // TrimEnd drops the trailing spaces left by an empty size class or CssClass. For example,
        // the linear type with no CssClass ends right after "-container".
        classResult = $"loader{(byte)SpinnerType}-container {spSizeClass} {CssClass}".TrimEnd();
        builder.AddAttribute(++sequence, "class", classResult);
        builder.OpenElement(++sequence, "div");
        builder.AddAttribute(++sequence, "class", $"loader{(byte)SpinnerType}");
        builder.CloseElement();
        builder.CloseElement();
        base.BuildRenderTree(builder);

    }
    #endregion
}
