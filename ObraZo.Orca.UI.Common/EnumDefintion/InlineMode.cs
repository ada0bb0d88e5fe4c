/*
 * Declares Off, On, View and Edit; Off is the default value.
 */
namespace ObraZo.Orca.UI.Common.EnumDefintion;

public enum InlineMode
{
    Off,
    On,
    View,
    Edit,
}
