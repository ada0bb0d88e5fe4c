/*
 * Theme colours; SkinHelper lowercases each name, and TextBlack becomes "black".
 */
namespace ObraZo.Orca.UI.Common.Skin;

public enum ThemeTypeEnum
{
    Default,
    Primary,
    Secondary,
    Success,
    Danger,
    Warning,
    Info,
    Light,
    Dark,
    TextBlack,
}
