/*
 * Renders a table row around ChildContent, adding CssClass (by default "table-selectedrow") only
 * while Selected is true.
 */
using Microsoft.AspNetCore.Components;

namespace ObraZo.Orca.Client.Component.Core.Table
{
    public class TR : ComponentBase
    {
        [Parameter]
        public bool Selected { get; set; }

        [Parameter]
        public RenderFragment? ChildContent { get; set; }

        [Parameter]
        public string CssClass { get; set; } = "table-selectedrow";

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            // The two branches use different sequence numbers, so toggling Selected makes the
            // renderer replace the tr element rather than just update its class attribute.
            if (Selected)
            {
                __builder.OpenElement(0, "tr");
                __builder.AddAttribute(1, "class", CssClass);
                __builder.AddContent(2, ChildContent);
                __builder.CloseElement();
            }
            else
            {
                __builder.OpenElement(3, "tr");
                __builder.AddContent(4, ChildContent);
                __builder.CloseElement();
            }
        }
    }
}
