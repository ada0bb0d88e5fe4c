using System.Globalization;

namespace ObraZo.Orca.Assistant;

/// <summary>
/// Dates of the Solar Hijri (Persian) calendar the portal shows.
/// </summary>
public static class ShamsiDate
{
    public static int CurrentYear => new PersianCalendar().GetYear(DateTime.Now);

    /// <summary>
    /// The day a "yyyy/MM/dd" Persian date names; default(DateTime) for text that names no day.
    /// </summary>
    public static DateTime ConvertToGregorianDate(string persianDate)
    {
        var parts = (persianDate ?? "").Split('/');
        try
        {
            return parts.Length == 3 ? new PersianCalendar().ToDateTime(int.Parse(parts[0]), int.Parse(parts[1]), int.Parse(parts[2]), 0, 0, 0, 0) : default;
        }
        catch (Exception e) when (e is FormatException or ArgumentOutOfRangeException or OverflowException)
        {
            return default;
        }
    }
}
