/*
 * Declares Normal, Small and Larg; an unset value means Normal.
 */
namespace ObraZo.Orca.UI.Common.EnumDefintion;

public enum PaginationSizeEnum
{
    Normal,
    Small,
    Larg,
}
