/*
 * The three HTML button types; an unset value means Button.
 */
namespace ObraZo.Orca.UI.Common.Skin;

public enum ButtonTypeEnum
{
    Button,
    Submit,
    Reset,
}
