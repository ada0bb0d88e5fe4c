using System.ComponentModel.DataAnnotations;
using System.Reflection;

namespace ObraZo.Orca.Assistant;

public static class EnumUtility
{
    /// <summary>
    /// The [Display(Name = ...)] text of an enum value, or its member name when it has none. A
    /// null nullable enum gives "".
    /// </summary>
    public static string GetDisplayName<TEnum>(this TEnum value)
    {
        if (value is null)
            return "";

        var name = value.ToString();
        var member = value.GetType().GetField(name);
        return member?.GetCustomAttribute<DisplayAttribute>()?.GetName() ?? name;
    }
}
