/*
 * Declares three options: None, UsedForLogin and UsedForSignUp, numbered from zero.
 */
namespace ObraZo.Orca.UI.Common.EnumDefintion;

public enum AutoCompleteOptionEnum
{
    None,
    UsedForLogin,
    UsedForSignUp,
}
