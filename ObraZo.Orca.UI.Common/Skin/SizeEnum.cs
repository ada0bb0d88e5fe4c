/*
 * Medium comes first, so an unset SizeEnum parameter means Medium.
 */
namespace ObraZo.Orca.UI.Common.Skin;

public enum SizeEnum
{
    Medium,
    None,
    Tiny,
    ExTraSmall,
    Small,
    Large,
}
