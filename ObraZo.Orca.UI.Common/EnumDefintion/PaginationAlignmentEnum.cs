/*
 * Declares Default, Center and EndSide; Default comes first, numbered zero.
 */
namespace ObraZo.Orca.UI.Common.EnumDefintion;

public enum PaginationAlignmentEnum
{
    Default,
    Center,
    EndSide,
}
