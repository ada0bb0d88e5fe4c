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

    /// <summary>
    /// An address of the form name@domain.tld.
    /// </summary>
    public static bool IsValidEmailFormat(string email) => !string.IsNullOrEmpty(email) && EmailRegex().IsMatch(email);

    /// <summary>
    /// A mobile number as the portal's forms take it: 11 digits starting with "09".
    /// </summary>
    public static bool IsValidMobileFormat(string mobileNo) => !string.IsNullOrEmpty(mobileNo) && MobileRegex().IsMatch(mobileNo);

    [GeneratedRegex(@"^[^@\s]+@[^@\s]+\.[^@\s]+$")]
    private static partial Regex EmailRegex();

    [GeneratedRegex(@"^09[0-9]{9}$")]
    private static partial Regex MobileRegex();

    [GeneratedRegex("^#([0-9a-fA-F]{3}|[0-9a-fA-F]{6})$")]
    private static partial Regex ColorRegex();

    [GeneratedRegex("^#[0-9a-fA-F]{8}$")]
    private static partial Regex FullColorRegex();
}
