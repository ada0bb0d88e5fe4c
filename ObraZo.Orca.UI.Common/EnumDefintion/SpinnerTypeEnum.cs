/*
 * Declares Ring, LinearWating and ThreeArcSpinner; Ring is the default value.
 */
namespace ObraZo.Orca.UI.Common.EnumDefintion;

public enum SpinnerTypeEnum
{
    Ring,
    LinearWating,
    ThreeArcSpinner,
}
