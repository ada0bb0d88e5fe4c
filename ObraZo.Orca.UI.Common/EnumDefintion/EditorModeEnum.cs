/*
 * Declares two modes, Basic and Advance; Basic is the default.
 */
namespace ObraZo.Orca.UI.Common.EnumDefintion;

public enum EditorModeEnum
{
    Basic,
    Advance,
}
