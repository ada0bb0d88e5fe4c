/*
 * Declares Self and NewTab; an unset value means Self.
 */
namespace ObraZo.Orca.UI.Common.EnumDefintion;

public enum OpenLinkTypeEnum
{
    Self,
    NewTab,
}
