using System.Globalization;

namespace ObraZo.Orca.Assistant;

public static class DateTimeExtension
{
    /// <summary>
    /// How long ago the time was, e.g. "5 minutes ago"; a month or more back gives the date.
    /// </summary>
    public static string GetRelativeTime(this DateTime dateTime)
    {
        var elapsed = DateTime.Now - dateTime;

        if (elapsed.TotalMinutes < 1)
            return "just now";
        if (elapsed.TotalHours < 1)
            return Ago((int)elapsed.TotalMinutes, "minute");
        if (elapsed.TotalDays < 1)
            return Ago((int)elapsed.TotalHours, "hour");
        if (elapsed.TotalDays < 30)
            return Ago((int)elapsed.TotalDays, "day");

        return "on " + dateTime.ToString("d", CultureInfo.CurrentCulture);
    }

    private static string Ago(int count, string unit) => $"{count} {unit}{(count == 1 ? "" : "s")} ago";
}
