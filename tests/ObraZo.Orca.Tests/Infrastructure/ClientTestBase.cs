using Bunit;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Configuration;
using Microsoft.AspNetCore.Authorization;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using ObraZo.Orca.Client;
using ObraZo.Orca.Client.Infrastructure.Auth;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Services.Auth;
using ObraZo.Orca.ViewModels.Auth.General;
using OrcaApi;
using Xunit;

namespace ObraZo.Orca.Tests.Infrastructure;

/// <summary>
/// The API stand-in hosted in the test process on a free loopback port, one per test class.
/// </summary>
public sealed class OrcaApiFixture : IAsyncLifetime
{
    public WebApplication Api { get; private set; }
    public string BaseUrl { get; private set; }

    public async Task InitializeAsync()
    {
        Api = OrcaApiHost.Build("http://127.0.0.1:0");
        await Api.StartAsync();
        BaseUrl = Api.Urls.First();
    }

    public async Task DisposeAsync() => await Api.DisposeAsync();
}

/// <summary>
/// A bUnit context holding the client's services as Program.cs registers them, with the
/// HttpClient pointed at the in-process stand-in.
/// </summary>
public abstract class ClientTestBase : BunitContext, IClassFixture<OrcaApiFixture>
{
    // The test classes run side by side on a small machine, so a page's round trips to the
    // stand-in can take longer than bUnit's one-second default wait.
    static ClientTestBase() => DefaultWaitTimeout = TimeSpan.FromSeconds(10);

    protected ClientTestBase(OrcaApiFixture api)
    {
        JSInterop.Mode = JSRuntimeMode.Loose;
        SerialJSRuntime.Use(this);
        // The browser's local storage, for the one token the sign-in service keeps there.
        var storedToken = JSInterop.Setup<string>("getFromLocalStorage", "authToken");
        storedToken.SetResult(null);
        JSInterop.SetupVoid("setInLocalStorage", invocation =>
        {
            storedToken.SetResult((string)invocation.Arguments[1]);
            return true;
        }).SetVoidResult();
        var setting = new ConfigurationBuilder().AddJsonFile(Path.Combine(AppContext.BaseDirectory, "appsettings.json")).Build().Get<WebAppSetting>();
        setting.GeneralSettings.BaseAPIUrl = api.BaseUrl;
        // bUnit's authorization placeholders would stand in front of the client's own.
        Services.RemoveAll<IAuthorizationService>();
        Services.RemoveAll<IAuthorizationPolicyProvider>();
        Services.AddClientServices(setting);
        Services.AddScoped(_ => new HttpClient(new FetchLikeHandler()) { BaseAddress = new Uri(api.BaseUrl) });
    }

    /// <summary>
    /// A browser's fetch answers on a later turn, never inside the click that asked. The stand-in
    /// on loopback can answer before the page's await looks, and the page would then switch its
    /// form (EditItem's ChangeMode) before its own StateHasChanged has passed the item down.
    /// </summary>
    private sealed class FetchLikeHandler() : DelegatingHandler(new HttpClientHandler())
    {
        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var response = await base.SendAsync(request, cancellationToken);
            await Task.Yield();
            return response;
        }
    }

    /// <summary>Signs in through the client's own AccountService and ILoginService.</summary>
    protected async Task SignInAsync(string userName, string password)
    {
        var token = await Services.GetRequiredService<AccountService>().LoginAsync(new UserAccount { UserName = userName, Password = password });
        await Services.GetRequiredService<ILoginService>().Login(token);
    }
}
