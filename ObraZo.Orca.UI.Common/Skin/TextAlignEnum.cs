/*
 * SkinHelper maps these values to text-start, text-center and text-end.
 */
namespace ObraZo.Orca.UI.Common.Skin;

public enum TextAlignEnum
{
    Start,
    Center,
    End,
}
