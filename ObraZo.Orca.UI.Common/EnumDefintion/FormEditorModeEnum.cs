/*
 * Declares None, Insert, Edit and View; None is the default value.
 */
namespace ObraZo.Orca.UI.Common.EnumDefintion;

public enum FormEditorModeEnum
{
    None,
    Insert,
    Edit,
    View,
}
