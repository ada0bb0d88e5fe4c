// Stand-in of the portal Web API, which the first commit does not hold. It keeps everything in
// memory and keeps to the client's contract: routes under /api/, paging by pageNo/pageSize with
// the page count in the "totalPages" header, errors as plain-text bodies.
using Microsoft.AspNetCore.Diagnostics;
using OrcaApi.Endpoints;
using OrcaApi.Store;

namespace OrcaApi;

public static class OrcaApiHost
{
    public const string DefaultUrl = "http://127.0.0.1:5080";

    /// <summary>
    /// Builds the stand-in listening on url (port 0 picks a free port; read app.Urls after
    /// StartAsync). Program.cs and the tests both start it from here.
    /// </summary>
    public static WebApplication Build(string url = DefaultUrl)
    {
        var builder = WebApplication.CreateSlimBuilder();
        builder.WebHost.UseUrls(url);
        // Keeps the console for what the stand-in itself prints, not a line per request.
        builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
        builder.Services.AddSingleton<OrcaStore>();
        builder.Services.AddSingleton<AccountStore>();
        builder.Services.AddCors(options => options.AddDefaultPolicy(policy => policy
            .SetIsOriginAllowed(origin => Uri.TryCreate(origin, UriKind.Absolute, out var uri) && (uri.IsLoopback || uri.Host == "localhost"))
            .AllowAnyHeader()
            .AllowAnyMethod()
            .WithExposedHeaders("totalPages")));

        var app = builder.Build();
        app.UseExceptionHandler(error => error.Run(context =>
        {
            var exception = context.Features.Get<IExceptionHandlerFeature>()?.Error;
            // A body that is not valid JSON is the caller's fault; anything else is the stand-in's.
            context.Response.StatusCode = exception is BadHttpRequestException bad ? bad.StatusCode : 500;
            context.Response.ContentType = "text/plain; charset=utf-8";
            return context.Response.WriteAsync(exception?.Message ?? "");
        }));
        app.UseCors();

        var api = app.MapGroup("api");
        api.MapAccounts();
        api.MapPortal();
        api.MapLookups();
        api.MapFeedback();
        api.MapGallery();
        api.MapContent();
        api.MapWorkFlow();
        api.MapInternship();
        api.MapResources();
        return app;
    }
}
