/*
 * Draws a colour swatch: a circle span inside an item span, optionally wrapped in a container span
 * and followed by a title. OnParametersSet builds the class strings from the templates in the
 * other partial file, and rendering rebuilds the container and item classes before use. When
 * IsSelectable is set, a click toggles Selected, refreshes the item class so "active" follows it,
 * and then raises SelectedChanged.
 */
using ObraZo.Orca.UI.Common.EnumDefintion;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ObraZo.Orca.UI.Components.Viewer;

public partial class AvColorView : ComponentBase
{
    #region Parameter
    [Parameter] public string CssClass { get; set; }
    [Parameter] public bool IsSelectable { get; set; }
    [Parameter] public bool Selected { get; set; }
    [Parameter] public string Title { get; set; }
    [Parameter] public ComponentSizeEnum Size { get; set; }
    [Parameter] public string Color { get; set; }
    [Parameter] public string Tooltip { get; set; }
    [Parameter] public EventCallback SelectedChanged { get; set; }
    #endregion

    #region OnParametersSet
    protected override void OnParametersSet()
    {
        MakeContainerCss();
        MakeItemCss();
        MakeCircleCss();
    }
    #endregion

    #region Build View
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        int sequence = 0;

        MakeContainerCss();

        // The wrapper span opens only when it has a class, a click handler or a tooltip to carry.
        // The same flag guards the closing call at the end, so the open and close stay paired.
        bool render = containerCss.Length > 0 || IsSelectable || !string.IsNullOrEmpty(Tooltip);

        if (render)
        {
            builder.OpenElement(++sequence, "span");

            if (containerCss.Length > 0)
            {
                builder.AddAttribute(++sequence, "class", containerCss);
            }

            if (IsSelectable)
            {
                builder.AddAttribute(++sequence, "onclick", EventCallback.Factory.Create(this, HandleClick));
            }

            builder.AddAttribute(++sequence, "data-toggle", "tooltip");
            builder.AddAttribute(++sequence, "title", Tooltip);
        }

        if (!string.IsNullOrEmpty(Tooltip))
        {
            builder.OpenElement(++sequence, "span");
            builder.AddContent(++sequence, Tooltip);
            builder.CloseElement();
        }

        builder.OpenElement(++sequence, "span");
        MakeItemCss();
        builder.AddAttribute(++sequence, "class", itemCss);

        builder.OpenElement(++sequence, "span");
        builder.AddAttribute(++sequence, "class", circleCss);
        if (color.Length > 0)
        {
            builder.AddAttribute(++sequence, "style", $"background:{color}");
        }

        builder.CloseElement();
        builder.CloseElement();

        if (!string.IsNullOrEmpty(Title))
        {
            builder.OpenElement(++sequence, "span");
            builder.AddContent(++sequence, Title);
            builder.CloseElement();
        }

        if (render)
        {
            builder.CloseElement();
        }
    }
    #endregion

    #region Event
    protected async Task HandleClick()
    {
        // SelectedChanged carries no value, and a later parameter set from the parent overwrites
        // the toggled Selected.
        Selected = !Selected;
        MakeItemCss();
        await SelectedChanged.InvokeAsync();
    }
    #endregion

    #region Private Method
    /// <summary>
    /// Size MD adds "av-color-view-sm", BG adds "av-color-view-lg", and any other size adds
    /// nothing. Collapsing double spaces and trimming removes the gaps left by empty placeholders,
    /// so CssClass "x" with no Title or Tooltip gives "x av-tooltip-fixed". A missing Title
    /// therefore always yields a non-empty class and a wrapper.
    /// </summary>
    private void MakeContainerCss()
    {
        string cssClass = "";
        switch (Size)
        {
            case ComponentSizeEnum.MD:
                cssClass = "av-color-view-sm";
                break;
            case ComponentSizeEnum.BG:
                cssClass = "av-color-view-lg";
                break;
        }
        containerCss = cContainerCss.Replace("[CSSCLASS]", CssClass)
            .Replace("[TIPCSSCLASS]", !string.IsNullOrEmpty(Tooltip) ? "av-tooltip-wrapper" : "")
            .Replace("[TIPFIXCLASS]", string.IsNullOrEmpty(Title) ? "av-tooltip-fixed" : "")
            .Replace("[SIZECLASS]", cssClass).Replace("  ", " ").Trim();
    }
    private void MakeItemCss()
    {
        itemCss = cItemCss.Replace("[MARGIN]", (!string.IsNullOrEmpty(Title)) ? "me-1" : "")
            .Replace("[ACTIVE]", Selected ? "active" : "")
            .Replace("  ", " ").Trim();
    }
    private void MakeCircleCss()
    {
        string multiColorCss;
        color = "";
        // Color must be non-null because it is lowered before matching, so the match ignores case.
        // Any value other than "multicolor" or "transparent" becomes the lower-cased inline
        // background, with no extra circle class.
        switch (Color.ToLower())
        {
            case "multicolor":
                multiColorCss = "multi-color";
                break;
            case "transparent":
                multiColorCss = "transparent";
                break;
            default:
                multiColorCss = "";
                color = Color.ToLower();
                break;
        }
        circleCss = cCircleCss.Replace("[COLORCLASS]", multiColorCss).TrimEnd();
    }
    #endregion
}
