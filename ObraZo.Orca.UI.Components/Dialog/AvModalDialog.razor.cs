using Microsoft.AspNetCore.Components;

namespace ObraZo.Orca.UI.Components.Dialog
{
    /// <summary>
    /// Modal box around any content. The close button only raises OnClose; the caller hides the
    /// dialog with Hide.
    /// </summary>
    public partial class AvModalDialog : ComponentBase
    {
        [Parameter]
        public string Title { get; set; }

        [Parameter]
        public bool IsShowClose { get; set; }

        /// <summary>
        /// Small and Large map to Bootstrap's modal-sm and modal-lg; any other size is the
        /// standard width.
        /// </summary>
        [Parameter]
        public SizeEnum Size { get; set; }

        [Parameter]
        public RenderFragment ChildContent { get; set; }

        [Parameter]
        public EventCallback OnClose { get; set; }

        private bool isVisible;
        private string sizeCssClass = "";

        protected override void OnParametersSet()
        {
            sizeCssClass = Size switch
            {
                SizeEnum.Small => "modal-sm",
                SizeEnum.Large => "modal-lg",
                _ => ""
            };
        }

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

        private Task HandleClose() => OnClose.InvokeAsync();
    }
}
