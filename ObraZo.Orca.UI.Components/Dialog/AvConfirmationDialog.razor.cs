using Microsoft.AspNetCore.Components;

namespace ObraZo.Orca.UI.Components.Dialog
{
    /// <summary>
    /// Modal yes/no question. It only raises OnConfirm or OnCancel; closing is left to the caller,
    /// which calls Hide once its own work is done.
    /// </summary>
    public partial class AvConfirmationDialog : ComponentBase
    {
        [Parameter]
        public string Title { get; set; }

        [Parameter]
        public RenderFragment ChildContent { get; set; }

        [Parameter]
        public EventCallback OnConfirm { get; set; }

        [Parameter]
        public EventCallback OnCancel { get; set; }

        private bool isVisible;

        /// <summary>
        /// May be called from a timer, outside the renderer's context, hence InvokeAsync.
        /// </summary>
        public Task Show()
        {
            isVisible = true;
            return InvokeAsync(StateHasChanged);
        }

        public void Hide()
        {
            isVisible = false;
            _ = InvokeAsync(StateHasChanged);
        }

        private Task HandleConfirm() => OnConfirm.InvokeAsync();

        private Task HandleCancel() => OnCancel.InvokeAsync();
    }
}
