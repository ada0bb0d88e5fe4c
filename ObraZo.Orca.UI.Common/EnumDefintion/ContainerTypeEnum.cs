/*
 * Declares None, Span and Div; None is the default value.
 */
namespace ObraZo.Orca.UI.Common.EnumDefintion;

public enum ContainerTypeEnum
{
    None,
    Span,
    Div,
}
