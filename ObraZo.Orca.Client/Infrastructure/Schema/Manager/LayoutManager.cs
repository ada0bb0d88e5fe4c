using Microsoft.JSInterop;

namespace ObraZo.Orca.Client.Infrastructure.Schema.Manager
{
    /// <summary>
    /// Sets the document's layout through the client's own JS (wwwroot/js/obrazo.orca.js).
    /// </summary>
    public class LayoutManager
    {
        private readonly IJSRuntime jsRuntime;

        public LayoutManager(IJSRuntime jsRuntime)
        {
            this.jsRuntime = jsRuntime;
        }

        /// <summary>
        /// Turns the document right-to-left.
        /// </summary>
        public async Task SetRtl()
        {
            await jsRuntime.InvokeVoidAsync("setRtl");
        }
    }
}
