/*
 * Declares two sizes, MD and BG; MD is the default value.
 */
namespace ObraZo.Orca.UI.Common.EnumDefintion;

public enum ComponentSizeEnum
{
    MD,
    BG,
}
