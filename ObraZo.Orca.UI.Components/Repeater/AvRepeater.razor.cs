/*
 * Declares the parameters of a generic repeater: templates for a header, each item, a footer, and
 * for null or empty data, plus the item list and two display flags that both default to true.
 */
using ObraZo.Orca.UI.Components.Empty;
using ObraZo.Orca.UI.Components.Waiting;
using Microsoft.AspNetCore.Components;

namespace ObraZo.Orca.UI.Components.Repeater
{
    public partial class AvRepeater<TItem> : ComponentBase
    {
        [Parameter]
        public RenderFragment HeaderTemplate { get; set; }
        [Parameter]
        public RenderFragment<TItem> ItemTemplate { get; set; }
        [Parameter]
        public RenderFragment? NullTemplate { get; set; }
        [Parameter]
        public RenderFragment? EmptyTemplate { get; set; }
        [Parameter]
        public RenderFragment? FooterTemplate { get; set; }
        /// <summary>
        /// Nullable, and a null list has its own template (NullTemplate) apart from the one for an
        /// empty list (EmptyTemplate).
        /// </summary>
        [Parameter]
        public List<TItem>? DataItems { get; set; }
        [Parameter]
        public bool ShowEmpty { get; set; } = true;

        [Parameter]
        public bool ShowSpinner { get; set; } = true;

    }
}
