/*
 * Declares Single and Multiple; an unset value means Single.
 */
namespace ObraZo.Orca.UI.Common.EnumDefintion;

public enum SelectionModeEnum
{
    Single,
    Multiple,
}
