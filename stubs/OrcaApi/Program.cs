// Stand-in of the portal Web API, which the first commit does not hold.
// Run: dotnet run --project stubs/OrcaApi --urls http://127.0.0.1:5080
using OrcaApi;

var urls = new ConfigurationBuilder().AddCommandLine(args).Build()["urls"];
OrcaApiHost.Build(urls ?? OrcaApiHost.DefaultUrl).Run();
