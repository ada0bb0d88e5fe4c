/*
 * Right and Left; SkinHelper lowercases them to "right" and "left".
 */
namespace ObraZo.Orca.UI.Common.Skin;

public enum DirectionEnum
{
    Right,
    Left,
}
