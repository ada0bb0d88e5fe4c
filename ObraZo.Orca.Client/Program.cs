using ObraZo.Orca.Client;
using ObraZo.Orca.Client.Component.Core.Html;
using ObraZo.Orca.Client.Infrastructure;
using ObraZo.Orca.Client.Infrastructure.Auth;
using ObraZo.Orca.Client.Infrastructure.Logger;
using ObraZo.Orca.Client.Infrastructure.Schema.Manager;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.Client.Services.AuthProviders;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using Tewr.Blazor.FileReader;

var builder = WebAssemblyHostBuilder.CreateDefault(args);
builder.RootComponents.Add<App>("#app");
builder.RootComponents.Add<HeadOutlet>("head::after");

// Every section of wwwroot/appsettings.json; pages, services and the logger inject this one instance.
var webAppSetting = builder.Configuration.Get<WebAppSetting>();
builder.Services.AddClientServices(webAppSetting);

builder.Logging.AddWebApiLogger();

await builder.Build().RunAsync();

namespace ObraZo.Orca.Client
{
    /// <summary>
    /// The client's services as the pages inject them; the tests register them through this too.
    /// </summary>
    public static class ClientServices
    {
        public static void AddClientServices(this IServiceCollection services, WebAppSetting webAppSetting)
        {
            services.AddSingleton(webAppSetting);
            services.AddScoped(sp => new HttpClient { BaseAddress = new Uri(webAppSetting.GeneralSettings.BaseAPIUrl) });

            services.AddScoped<IToastService, ToastService>();

            // One instance is both the sign-in service and the authentication state the app reads.
            services.AddAuthorizationCore();
            services.AddScoped<TokenAuthenticationStateProvider>();
            services.AddScoped<AuthenticationStateProvider>(sp => sp.GetRequiredService<TokenAuthenticationStateProvider>());
            services.AddScoped<ILoginService>(sp => sp.GetRequiredService<TokenAuthenticationStateProvider>());

            // API clients: every BaseService under Services/** that is in the build, as the type pages inject.
            foreach (var serviceType in typeof(BaseService).Assembly.GetTypes().Where(x => x.IsSubclassOf(typeof(BaseService)) && !x.IsAbstract))
            {
                services.AddScoped(serviceType);
            }

            // Other services the pages inject are registered here.
            services.AddFileReaderService();
            services.AddScoped<LayoutManager>();
            services.AddScoped<HtmlHeader>();
        }
    }
}
