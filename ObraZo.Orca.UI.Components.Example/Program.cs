/*
 * Starts the WebAssembly example app with App mounted on the #app element.
 */
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using ObraZo.Orca.UI.Components.Example;

var builder = WebAssemblyHostBuilder.CreateDefault(args);
builder.RootComponents.Add<App>("#app");
await builder.Build().RunAsync();
