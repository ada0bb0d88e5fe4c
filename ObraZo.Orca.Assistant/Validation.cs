using System.Text.RegularExpressions;

namespace ObraZo.Orca.Assistant;

public static partial class Validation
{
    /// <summary>
    /// A CSS hex colour without alpha: "#rgb" or "#rrggbb".
    /// </summary>
    public static bool IsValidColorFormat(string color) => !string.IsNullOrEmpty(color) && ColorRegex().IsMatch(color);

    /// <summary>
    /// A hex colour with its alpha: "#rrggbbaa".
    /// </summary>
    public static bool IsValidFullColorFormat(string color) => !string.IsNullOrEmpty(color) && FullColorRegex().IsMatch(color);

    [GeneratedRegex("^#([0-9a-fA-F]{3}|[0-9a-fA-F]{6})$")]
    private static partial Regex ColorRegex();

    [GeneratedRegex("^#[0-9a-fA-F]{8}$")]
    private static partial Regex FullColorRegex();
}
