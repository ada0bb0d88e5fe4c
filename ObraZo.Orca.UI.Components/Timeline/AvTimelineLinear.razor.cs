/*
 * Renders a generic list as a linear timeline inside an ol.av-tllinear and loads a stylesheet once
 * through the JS function loadCss after the first render. A null DataItems shows EmptyTemplate if
 * one is given, and otherwise AvEmpty when ShowEmpty is true.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ObraZo.Orca.UI.Components.Empty;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;

namespace ObraZo.Orca.UI.Components.Timeline;

public class AvTimelineLinear<TItem> : ComponentBase
{
    [Inject]
    private IJSRuntime JSRuntime { get; set; }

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

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // CssStylePath overrides the default tllinear stylesheet path when it is not null or
        // empty, and exceptions from the call are caught.
        if (firstRender && LoadCss)
        {
            try
            {
                // user want to load css style
                if (string.IsNullOrEmpty(CssStylePath)) // Use default css path
                {
                    await JSRuntime.InvokeVoidAsync(
                        "loadCss",
                        $"./_content/ObraZo.Orca.UI.Components/css/timeline/obrazo.tllinear.min.css");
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
        // An empty but non-null list still renders an empty ol.
        if (DataItems != null)
        {
            builder.OpenElement(0, "ol");
            builder.AddAttribute(1, "class", "av-tllinear");
            // No li or other wrapper is added here, so each template's output becomes a direct
            // child of the ol. All items share sequence number 2 because they come from the same
            // source position in the loop.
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
