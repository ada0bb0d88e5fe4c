using Bunit;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.JSInterop;

namespace ObraZo.Orca.Tests.Infrastructure;

/// <summary>
/// bUnit's JS runtime records calls in a plain dictionary. AvEditForm's autosave timer calls it
/// from pool threads, which the browser's single thread never does, so the calls go one at a time.
/// </summary>
public sealed class SerialJSRuntime(BunitJSInterop interop) : IJSRuntime
{
    private readonly IJSRuntime inner = interop.JSRuntime;

    public static SerialJSRuntime Use(BunitContext context)
    {
        var serial = new SerialJSRuntime(context.JSInterop);
        context.Services.AddSingleton<IJSRuntime>(serial);
        return serial;
    }

    /// <summary>The calls so far, read while no call is being recorded.</summary>
    public JSRuntimeInvocation[] Invocations()
    {
        lock (this) return interop.Invocations.ToArray();
    }

    public ValueTask<TValue> InvokeAsync<TValue>(string identifier, object[] args)
    {
        lock (this) return inner.InvokeAsync<TValue>(identifier, args);
    }

    public ValueTask<TValue> InvokeAsync<TValue>(string identifier, CancellationToken cancellationToken, object[] args)
    {
        lock (this) return inner.InvokeAsync<TValue>(identifier, cancellationToken, args);
    }
}
