using ObraZo.Orca.UI.Common.Skin;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ObraZo.Orca.UI.Components.Table;

/// <summary>
/// Header counterpart of AvTableCol; it renders a th with the same class, span and content rules.
/// </summary>
public class AvTableHead : ComponentBase
{
    /// <summary>
    /// <c>(Optional)</c> Css class of the th element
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

    //The most general interface to build ui dynamically
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The counter advances only for attributes that are emitted, so sequence numbers shift
        // with the parameters.
        var breder_count = 0;

        builder.OpenElement(++breder_count, "th");

        #region Generate css class
        var tableCssClass = "";

        // Must be kept in step with the mapping in AvTableCol so header and body columns get the
        // same width classes.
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

        // Empty parts leave inner double spaces; only a class list that is empty after trimming is
        // left out.
        var finalCssClass = $"{CssClass} {tableCssClass} {textAlignCssClass}".Trim();
        if (!string.IsNullOrEmpty(finalCssClass))
            builder.AddAttribute(++breder_count, "class", finalCssClass);
        #endregion

        // Spans are written only when greater than 1, the HTML default.
        if (MergeCols > 1)
            builder.AddAttribute(++breder_count, "colspan", MergeCols);
        if (MergeRows > 1)
            builder.AddAttribute(++breder_count, "rowspan", MergeRows);

        // Unlike AvTableCol, the content gets its own sequence number here.
        if (ChildContent != null)
            builder.AddContent(++breder_count, ChildContent);
        else if (!string.IsNullOrEmpty(Text))
            builder.AddContent(++breder_count, Text);

        builder.CloseElement();
    }
}
