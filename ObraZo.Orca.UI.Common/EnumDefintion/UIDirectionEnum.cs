/*
 * Declares Horizontal, Vertical and Standard; Horizontal is the default value.
 */
namespace ObraZo.Orca.UI.Common.EnumDefintion;

public enum UIDirectionEnum
{
    Horizontal,
    Vertical,
    Standard,
}
