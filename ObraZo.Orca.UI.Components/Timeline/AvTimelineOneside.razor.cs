/*
 * Renders a generic list as a one-sided timeline in a div whose classes combine av-tlosided with a
 * direction class derived from Direction. OnInitialized builds that class once, OnAfterRenderAsync
 * passes the tlosided stylesheet or CssStylePath to loadCss, and BuildRenderTree emits each item's
 * template directly inside the div. A null list falls back to EmptyTemplate, then to AvEmpty when
 * ShowEmpty is true. AvTimelineLinearItem is a plain data holder with node text, icon class,
 * label, data and theme.
 */
using ObraZo.Orca.UI.Common.Skin;
using ObraZo.Orca.UI.Components.Empty;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ObraZo.Orca.UI.Components.Timeline;

public class AvTimelineOneside<TItem> : ComponentBase
{
    [Inject]
    private IJSRuntime JSRuntime { get; set; }

    [Parameter]
    public DirectionEnum Direction { get; set; } = DirectionEnum.Left;

    [Parameter]
    public List<TItem> DataItems { get; set; }

    [Parameter]
    public RenderFragment<TItem> ItemTemplate { get; set; }

    [Parameter]
    public RenderFragment EmptyTemplate { get; set; }

    [Parameter]
    public bool ShowEmpty { get; set; } = true;

    [Parameter]
    public bool LoadCss { get; set; } = true;

    [Parameter]
    public string CssStylePath { get; set; }

    /// <summary>
    /// This is set only in OnInitialized, which runs once per component instance, so a Direction
    /// that the parent changes later does not update the class.
    /// </summary>
    private string directionCssClass = "";
    protected override void OnInitialized()
    {
        // The suffix comes from SkinHelper.GetDirectionClassByDirectionEnum. With the default
        // Direction.Left, the class is av-tlosided- followed by whatever that helper returns for
        // Left.
        directionCssClass = $"av-tlosided-{SkinHelper.GetDirectionClassByDirectionEnum(Direction)}";
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender && LoadCss)
        {
            try
            {
                // user want to load css style
                if (string.IsNullOrEmpty(CssStylePath))
                {
                    await JSRuntime.InvokeVoidAsync(
                        "loadCss",
                        $"./_content/ObraZo.Orca.UI.Components/css/timeline/obrazo.tlosided.min.css");
                }
                else // use user defined path
                {
                    await JSRuntime.InvokeVoidAsync(
                        "loadCss",
                        CssStylePath);
                }
            }
            catch (Exception ex)
            {
            }
        }

        await base.OnAfterRenderAsync(firstRender);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (DataItems != null)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "av-tlosided " + directionCssClass);
            for (var i = 0; i < DataItems.Count; i++)
            {
                builder.AddContent(2, ItemTemplate(DataItems[i]));
            }
            builder.CloseElement();
        }
        else if (EmptyTemplate != null)
        {
            builder.AddContent(3, EmptyTemplate);
        }
        else if (ShowEmpty)
        {
            builder.OpenComponent<AvEmpty>(4);
            builder.CloseComponent();
        }
    }
}

public class AvTimelineLinearItem
{
    public string NodeText { get; set; }
    public string NodeIconCssClass { get; set; }
    public string Label { get; set; }
    public string Data { get; set; }

    public ThemeTypeEnum Theme { get; set; }
}
