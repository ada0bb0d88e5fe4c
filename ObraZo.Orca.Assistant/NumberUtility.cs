using System.Globalization;

namespace ObraZo.Orca.Assistant;

/// <summary>
/// Number text as the inputs show it: invariant digits with "," between thousands and "." as the
/// decimal point, e.g. 1234567.5 as "1,234,567.5".
/// </summary>
public static class NumberUtility
{
    public const string ThosandSeperator = ",";

    private static readonly string[] ones =
    {
        "zero", "one", "two", "three", "four", "five", "six", "seven", "eight", "nine", "ten",
        "eleven", "twelve", "thirteen", "fourteen", "fifteen", "sixteen", "seventeen", "eighteen", "nineteen",
    };

    private static readonly string[] tens =
    {
        "", "", "twenty", "thirty", "forty", "fifty", "sixty", "seventy", "eighty", "ninety",
    };

    private static readonly string[] scales =
    {
        "", "thousand", "million", "billion", "trillion", "quadrillion", "quintillion",
    };

    /// <summary>
    /// A null value gives "".
    /// </summary>
    public static string ConvertToThosandSepratedNumber(object number)
        => number is IFormattable formattable ? formattable.ToString("#,0.###############", CultureInfo.InvariantCulture) : "";

    public static string RemoveThosandSepratedComma(string number) => number?.Replace(ThosandSeperator, "");

    /// <summary>
    /// Writes the digits of the value in the culture's own digits, e.g. "12" as "۱۲" for fa-IR.
    /// </summary>
    public static string ConvertNumberByCulture(object number, CultureInfo culture)
    {
        var text = Convert.ToString(number, CultureInfo.InvariantCulture) ?? "";
        var digits = culture.NumberFormat.NativeDigits;

        return string.Concat(text.Select(c => c is >= '0' and <= '9' ? digits[c - '0'] : c.ToString()));
    }

    /// <summary>
    /// Whole number text, separators allowed, in words, e.g. "1,204" as "one thousand two hundred
    /// four". Text that is not a whole number gives "".
    /// </summary>
    public static string ConvertNumberToWords(string number)
    {
        if (!long.TryParse(RemoveThosandSepratedComma(number), NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out var value))
            return "";

        return ToWords(value);
    }

    /// <summary>
    /// Like ConvertNumberToWords, with the digits after the point read one by one, e.g. "12.05" as
    /// "twelve point zero five".
    /// </summary>
    public static string ConvertFloatNumberToWords(string number)
    {
        var text = RemoveThosandSepratedComma(number) ?? "";
        var pointIndex = text.IndexOf('.');
        if (pointIndex < 0)
            return ConvertNumberToWords(text);

        var words = ConvertNumberToWords(pointIndex == 0 ? "0" : text[..pointIndex]);
        var fraction = text[(pointIndex + 1)..];
        if (words.Length == 0 || !fraction.All(char.IsAsciiDigit))
            return "";

        return fraction.Length == 0 ? words : words + " point " + string.Join(" ", fraction.Select(c => ones[c - '0']));
    }

    private static string ToWords(long value)
    {
        if (value == 0)
            return ones[0];
        if (value < 0)
            return "minus " + ToWords(-value);

        var groups = new List<string>();
        for (var scale = 0; value > 0; scale++, value /= 1000)
        {
            var group = (int)(value % 1000);
            if (group > 0)
                groups.Insert(0, (HundredsToWords(group) + " " + scales[scale]).TrimEnd());
        }

        return string.Join(" ", groups);
    }

    private static string HundredsToWords(int value)
    {
        var words = new List<string>();
        if (value >= 100)
        {
            words.Add(ones[value / 100] + " hundred");
            value %= 100;
        }

        if (value >= 20)
        {
            words.Add(value % 10 == 0 ? tens[value / 10] : tens[value / 10] + "-" + ones[value % 10]);
        }
        else if (value > 0)
        {
            words.Add(ones[value]);
        }

        return string.Join(" ", words);
    }
}
