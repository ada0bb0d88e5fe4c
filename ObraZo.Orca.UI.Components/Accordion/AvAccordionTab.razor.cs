/*
 * Each tab registers with its cascading AvAccordion when it is initialised and unregisters when it
 * is disposed. Opening a tab through Toggle reports this to the accordion, which may then call
 * Close on the other tabs.
 */
using Microsoft.AspNetCore.Components;

namespace ObraZo.Orca.UI.Components.Accordion
{
    /// <summary>
    /// One collapsible tab; it must sit inside an AvAccordion, which it registers with. Tabs start
    /// closed.
    /// </summary>
    public partial class AvAccordionTab : ComponentBase, IDisposable
    {
        /// <summary>
        /// Set by the enclosing AvAccordion; without one, OnInitialized throws a
        /// NullReferenceException.
        /// </summary>
        [CascadingParameter]
        public AvAccordion Accordion { get; set; }

        [Parameter]
        public string Title { get; set; }

        [Parameter]
        public string TitleCssClass { get; set; }

        [Parameter]
        public RenderFragment ChildContent { get; set; }

        private bool isOpen;

        protected override void OnInitialized()
        {
            Accordion.AddTab(this);
        }

        private void Toggle()
        {
            isOpen = !isOpen;
            if (isOpen)
                Accordion.TabOpened(this);
        }

        internal void Close()
        {
            if (!isOpen)
                return;

            isOpen = false;
            // Close is triggered by another tab's click, so this tab has to ask for its own
            // re-render.
            StateHasChanged();
        }

        public void Dispose()
        {
            Accordion.RemoveTab(this);
        }
    }
}
