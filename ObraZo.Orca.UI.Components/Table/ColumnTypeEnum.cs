/*
 * Cell kinds that AvTableCol and AvTableHead map to CSS classes.
 */
namespace ObraZo.Orca.UI.Components.Table;

public enum ColumnTypeEnum
{
    None,
    Status,
    OneButton,
    TwoButton,
    ThreeButton,
    SmallWidth,
    MediumWidth,
    LargeWidth,
    XLargeWidth,
    XXLargeWidth
}
