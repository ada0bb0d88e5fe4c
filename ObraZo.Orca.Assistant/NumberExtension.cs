using System.Globalization;

namespace ObraZo.Orca.Assistant;

public static class NumberExtension
{
    /// <summary>
    /// Always '.' as the decimal point, as SVG and CSS values need.
    /// </summary>
    public static string ToInvariantCultureString<T>(this T value) where T : IFormattable
        => value.ToString(null, CultureInfo.InvariantCulture);
}
