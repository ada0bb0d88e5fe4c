namespace ObraZo.Orca.Assistant;

public static class Utilities
{
    /// <summary>
    /// A short id for HTML elements; it starts with a letter so it is also a valid CSS selector.
    /// </summary>
    public static string GetSmallUniqueId() => "av" + Guid.NewGuid().ToString("N")[..10];
}
