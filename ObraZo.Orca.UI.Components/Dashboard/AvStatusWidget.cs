/*
 * Renders a status card with a title, an icon chosen by a boolean Value, and a description. The
 * icon and its colour come from the True or False parameters and are computed once in
 * OnInitialized, so rendering reads only cached strings.
 */
using ObraZo.Orca.UI.Common.Skin;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;



namespace ObraZo.Orca.UI.Components.Dashboard;

public class AvStatusWidget : ComponentBase
{
    string cssClass = "";
    string iconClass = "";
    string iconCssClass = "";


    [Parameter]
    public bool Value { get; set; }


    [Parameter]
    public string Title { get; set; }


    [Parameter]
    public string TitleCssClass { get; set; }


    [Parameter]
    public string Description { get; set; }


    [Parameter]
    public string DescriptionCssClass { get; set; } = "text-muted txt-sm";


    [Parameter]
    public string TrueIcon { get; set; } = "bi-caret-up-fill";


    [Parameter]
    public string FalseIcon { get; set; } = "bi-caret-down-fill";


    [Parameter]
    public ThemeTypeEnum TrueTheme { get; set; } = ThemeTypeEnum.Success;


    [Parameter]
    public ThemeTypeEnum FalseTheme { get; set; } = ThemeTypeEnum.Danger;


    [Parameter]
    public ThemeTypeEnum? Theme { get; set; }


    protected override void OnInitialized()
    {
        // A null Theme adds no background class, which leaves only av-widget-status.
        cssClass = "av-widget-status" + (Theme is null ? "" : " bg-" + SkinHelper.GetThemeClassByThemeType((ThemeTypeEnum)Theme));
        // True picks TrueIcon coloured by TrueTheme, and false picks FalseIcon coloured by
        // FalseTheme; with the defaults, true gives bi-caret-up-fill.
        iconClass = Value ? TrueIcon : FalseIcon;
        iconCssClass = "text-" + (Value ? SkinHelper.GetThemeClassByThemeType(TrueTheme) : SkinHelper.GetThemeClassByThemeType(FalseTheme));
    }


    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Optional class attributes shift the later sequence numbers: with TitleCssClass set, the
        // title text gets 5, and without it, 4.
        var index = 0;

        builder.OpenElement(++index, "div");
        builder.AddAttribute(++index, "class", cssClass);

        builder.OpenElement(++index, "h2");
        if (!string.IsNullOrWhiteSpace(TitleCssClass))
        {
            builder.AddAttribute(++index, "class", TitleCssClass);
        }
        builder.AddContent(++index, Title);
        builder.CloseElement();


        builder.OpenElement(++index, "div");
        builder.AddAttribute(++index, "class", "text-center");

        builder.OpenElement(++index, "i");
        builder.AddAttribute(++index, "class", iconClass + " " + iconCssClass);
        builder.CloseElement();

        builder.CloseElement();


        builder.OpenElement(++index, "div");
        // A null or whitespace-only DescriptionCssClass leaves out the class attribute entirely.
        if (!string.IsNullOrWhiteSpace(DescriptionCssClass))
        {
            builder.AddAttribute(++index, "class", DescriptionCssClass);
        }
        builder.AddContent(++index, Description);
        builder.CloseElement();

        builder.CloseElement();
    }
}
