/*
 * Declares six sizes, M first, so an unset value means M.
 */
namespace ObraZo.Orca.UI.Common.EnumDefintion;

public enum SpinnerSizeEnum
{
    M,
    WH32,
    WH48,
    WH64,
    WH128,
    WH256,
}
