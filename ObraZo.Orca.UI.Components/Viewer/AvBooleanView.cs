/*
 * Renders a read-only boolean as a div that holds an optional title label and an icon. Value picks
 * both the div's leading class and the icon from the true or false parameter pair. ValueCssClass
 * is appended after that leading class.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ObraZo.Orca.UI.Components.Viewer;

public class AvBooleanView : ComponentBase
{
    #region Parameter
    [Parameter] public string Title { get; set; }
    [Parameter] public bool Value { get; set; }
    [Parameter] public string ValueCssClass { get; set; } = "bold txt-18";
    [Parameter] public string TrueCssClass { get; set; } = "text-success";
    [Parameter] public string FalseCssClass { get; set; } = "text-danger";
    [Parameter] public string TrueIcon { get; set; } = "bi-check";
    [Parameter] public string FalseIcon { get; set; } = "bi-x";
    #endregion

    #region Build View
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        int sequence = 0;
        string valueCss = "";
        string valueIcon = "";

        // The branch chooses one class and one icon together. For example, a false Value with the
        // defaults yields class "text-danger bold txt-18" and icon "bi-x".
        if (Value)
        {
            valueCss = TrueCssClass;
            valueIcon = TrueIcon;
        }
        else
        {
            valueCss = FalseCssClass;
            valueIcon = FalseIcon;
        }

        builder.OpenElement(++sequence, "div");
        builder.AddAttribute(++sequence, "class", $"{valueCss} {ValueCssClass}");

        // A null or empty Title emits no label, so only the icon sits inside the div.
        if (!string.IsNullOrEmpty(Title))
        {
            builder.OpenElement(++sequence, "label");
            builder.AddContent(++sequence, Title);
            builder.CloseElement();
        }

        builder.OpenElement(++sequence, "i");
        builder.AddAttribute(++sequence, "class", valueIcon);
        builder.CloseElement();

        builder.CloseElement();
        base.BuildRenderTree(builder);
    }
    #endregion
}
