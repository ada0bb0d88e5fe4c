namespace ObraZo.Orca.Assistant;

public static class RandomUtility
{
    private const string Lowercase = "abcdefghijkmnopqrstuvwxyz";
    private const string Uppercase = "ABCDEFGHJKLMNPQRSTUVWXYZ";
    private const string Digits = "23456789";
    private const string Symbols = "@#$%&*!?";

    /// <summary>
    /// A password with the given number of lowercase letters, uppercase letters, digits and
    /// symbols, in random order. Look-alike characters (l, I, O, 0, 1) are left out, as the
    /// password is often read out or copied by hand.
    /// </summary>
    public static string GetRandomPassword(int lowercaseCount, int uppercaseCount, int digitCount, int symbolCount)
    {
        var characters = Pick(Lowercase, lowercaseCount)
            .Concat(Pick(Uppercase, uppercaseCount))
            .Concat(Pick(Digits, digitCount))
            .Concat(Pick(Symbols, symbolCount))
            .ToArray();
        Random.Shared.Shuffle(characters);
        return new string(characters);
    }

    private static IEnumerable<char> Pick(string source, int count)
        => Enumerable.Range(0, Math.Max(count, 0)).Select(_ => source[Random.Shared.Next(source.Length)]);
}
