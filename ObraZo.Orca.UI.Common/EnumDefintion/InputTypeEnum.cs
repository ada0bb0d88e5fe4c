/*
 * Declares a single value, Text, which is also its default.
 */
namespace ObraZo.Orca.UI.Common.EnumDefintion;

public enum InputTypeEnum
{
    Text,
}
