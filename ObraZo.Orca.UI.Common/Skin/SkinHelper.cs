namespace ObraZo.Orca.UI.Common.Skin;

/// <summary>
/// Maps skin enums to the class fragments the components splice into "btn-", "text-", "bg-",
/// "av-*-" and similar prefixes, and holds the default themes.
/// </summary>
public static class SkinHelper
{
    #region Theme

    /// <summary>
    /// Bootstrap's colour name, e.g. Primary gives "primary"; TextBlack gives "black".
    /// </summary>
    public static string GetThemeClassByThemeType(this ThemeTypeEnum theme) => theme switch
    {
        ThemeTypeEnum.TextBlack => "black",
        _ => theme.ToString().ToLowerInvariant(),
    };

    public static ThemeTypeEnum GetDefaultTheme() => ThemeTypeEnum.Primary;

    public static string GetDefaultThemeName() => GetDefaultTheme().GetThemeClassByThemeType();

    /// <summary>
    /// The theme a settings value names, e.g. "Primary" or "primary"; the default theme for a
    /// name that is none.
    /// </summary>
    public static ThemeTypeEnum GetThemeTypeByThemeName(string themeName)
        => Enum.TryParse<ThemeTypeEnum>(themeName, true, out var theme) ? theme : GetDefaultTheme();

    #endregion

    #region Button themes

    // The same themes AvButton gives the matching ButtonMode.
    public static ThemeTypeEnum GetDefaultButtonThemeType() => ThemeTypeEnum.Info;

    public static ThemeTypeEnum GetNewButtonDefaultThemeType() => ThemeTypeEnum.Info;

    public static ThemeTypeEnum GetEditButtonDefaultThemeType() => ThemeTypeEnum.Primary;

    public static ThemeTypeEnum GetSaveButtonDefaultThemeType() => ThemeTypeEnum.Info;

    public static ThemeTypeEnum GetCancelButtonDefaultThemeType() => ThemeTypeEnum.Danger;

    public static ThemeTypeEnum GetDeleteButtonDefaultThemeType() => ThemeTypeEnum.Warning;

    public static ThemeTypeEnum GetFilterButtonDefaultThemeType() => ThemeTypeEnum.Dark;

    #endregion

    #region Size, alignment, direction

    /// <summary>
    /// Size suffix, e.g. Small gives "sm"; None gives "".
    /// </summary>
    public static string GetSizeClassBySizeType(this SizeEnum size) => size switch
    {
        SizeEnum.Tiny => "xxs",
        SizeEnum.ExTraSmall => "xs",
        SizeEnum.Small => "sm",
        SizeEnum.Medium => "md",
        SizeEnum.Large => "lg",
        _ => "",
    };

    public static string GetAlignClassByTextAlign(this TextAlignEnum textAlign) => textAlign switch
    {
        TextAlignEnum.Center => "text-center",
        TextAlignEnum.End => "text-end",
        _ => "text-start",
    };

    public static string GetDirectionClassByDirectionEnum(this DirectionEnum direction) => direction.ToString().ToLowerInvariant();

    #endregion
}
