using ObraZo.Orca.UI.Common.Skin;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ObraZo.Orca.UI.Components.Table;

/// <summary>
/// Renders a single td whose class combines CssClass, the ColumnType width class and the alignment
/// class.
/// </summary>
public class AvTableCol : ComponentBase
{

    /// <summary>
    /// <c>(Optional)</c> Css class of the td element
    /// <para>
    /// If you don't define ColumnType, you must set the css class by yourself ex. data-col-sm.
    /// </para>
    /// </summary>
    [Parameter]
    public string? CssClass { get; set; }

    /// <summary>
    /// <c>(Optional)</c> The text to be rendered inside the cell
    /// <para>
    /// Render the content inside cell by Text.
    /// </para>
    /// <para>
    /// If the ChildContent is not <see langword="null"/>, this property will be ignored.
    /// </para>
    /// </summary>
    [Parameter]
    public string? Text { get; set; }

    /// <summary>
    /// <c>(Optional)</c> The content to be rendered inside the cell
    /// <para>
    /// Render the content inside cell by ChildContent.
    /// </para>
    /// <para>
    /// If ChildContent is not <see langword="null"/>, the Text property will be ignored.
    /// </para>
    /// </summary>
    [Parameter]
    public RenderFragment? ChildContent { get; set; }

    /// <summary>
    /// <c>(Optional)</c> Merge cols in a single row
    /// <para>
    /// Default value is: 1
    /// </para>
    /// </summary>
    [Parameter]
    public byte MergeCols { get; set; } = 1;

    /// <summary>
    /// <c>(Optional)</c> Merge rows in a single col
    /// <para>
    /// Default value is: 1
    /// </para>
    /// </summary>
    [Parameter]
    public byte MergeRows { get; set; } = 1;

    /// <summary>
    /// <c>(Optional)</c> The column type of cell
    /// </summary>
    [Parameter]
    public ColumnTypeEnum ColumnType { get; set; }

    /// <summary>
    /// <c>(Optional)</c> The text align of cell
    /// </summary>
    [Parameter]
    public TextAlignEnum? TextAlign { get; set; }

    /// <summary>
    /// The counter gives increasing sequence numbers, but attributes that are skipped shift the
    /// later numbers, so the sequence for one source line can change between renders.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        var breder_count = 0;

        builder.OpenElement(++breder_count, "td");

        #region Generate css class
        var tableCssClass = "";

        // Each ColumnType maps to a fixed CSS class that must match the stylesheet; a value
        // outside the enum throws.
        switch (ColumnType)
        {
            case ColumnTypeEnum.None:
                tableCssClass = "";
                break;
            case ColumnTypeEnum.Status:
                tableCssClass = "status-col";
                break;
            case ColumnTypeEnum.OneButton:
                tableCssClass = "btn-col-1";
                break;
            case ColumnTypeEnum.TwoButton:
                tableCssClass = "btn-col-2";
                break;
            case ColumnTypeEnum.ThreeButton:
                tableCssClass = "btn-col-3";
                break;
            case ColumnTypeEnum.SmallWidth:
                tableCssClass = "data-col-sm";
                break;
            case ColumnTypeEnum.MediumWidth:
                tableCssClass = "data-col-md";
                break;
            case ColumnTypeEnum.LargeWidth:
                tableCssClass = "data-col-lg";
                break;
            case ColumnTypeEnum.XLargeWidth:
                tableCssClass = "data-col-xl";
                break;
            case ColumnTypeEnum.XXLargeWidth:
                tableCssClass = "data-col-xxl";
                break;
            default:
                throw new ArgumentException("Value of ColumnType is not Valid!");
        }

        var textAlignCssClass = "";
        if (TextAlign != null)
            textAlignCssClass = SkinHelper.GetAlignClassByTextAlign((TextAlignEnum)TextAlign);

        // Trim only removes outer spaces, so inner double spaces stay; for example "x
        // data-col-sm" when TextAlign is unset, which browsers still read correctly.
        var finalCssClass = $"{CssClass} {tableCssClass} {textAlignCssClass}".Trim();
        if (!string.IsNullOrEmpty(finalCssClass))
            builder.AddAttribute(++breder_count, "class", finalCssClass);
        #endregion

        // A span of 1 is the HTML default, so the attribute is written only above 1; byte limits a
        // span to 255.
        if (MergeCols > 1)
            builder.AddAttribute(++breder_count, "colspan", MergeCols);
        if (MergeRows > 1)
            builder.AddAttribute(++breder_count, "rowspan", MergeRows);

        // The content reuses the last attribute's sequence number instead of incrementing it;
        // ChildContent takes priority over Text.
        if (ChildContent != null)
            builder.AddContent(breder_count, ChildContent);
        else if (!string.IsNullOrEmpty(Text))
            builder.AddContent(breder_count, Text);

        builder.CloseElement();
    }

}
