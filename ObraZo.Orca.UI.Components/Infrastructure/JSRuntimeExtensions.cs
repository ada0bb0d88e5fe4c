using Microsoft.JSInterop;

namespace ObraZo.Orca.UI.Components.Infrastructure;

/// <summary>
/// Calls the page's local storage helpers (wwwroot/js of the host app).
/// </summary>
public static class JSRuntimeExtensions
{
    /// <summary>
    /// Null when nothing is stored under the key.
    /// </summary>
    public static ValueTask<string> GetFromLocalStorage(this IJSRuntime jsRuntime, string key)
        => jsRuntime.InvokeAsync<string>("getFromLocalStorage", key);

    public static ValueTask SetInLocalStorage(this IJSRuntime jsRuntime, string key, string value)
        => jsRuntime.InvokeVoidAsync("setInLocalStorage", key, value);
}
