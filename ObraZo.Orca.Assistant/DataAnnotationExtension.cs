using System.ComponentModel.DataAnnotations;
using System.Reflection;

namespace ObraZo.Orca.Assistant;

public static class DataAnnotationExtension
{
    /// <summary>
    /// Whether the model's property carries [Required], so a form can mark the field as required
    /// from the same rule that validates it. False for a null model or an unknown property.
    /// </summary>
    public static bool GetRequiredFrom(this object model, string propertyName)
        => model?.GetType().GetProperty(propertyName)?.GetCustomAttribute<RequiredAttribute>() != null;
}
