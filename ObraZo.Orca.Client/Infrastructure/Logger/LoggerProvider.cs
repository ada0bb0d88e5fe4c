/*
 * Wires a logger that forwards client log entries to the web API. AddWebApiLogger registers
 * LoggerProvider as a singleton ILoggerProvider. The logging system then asks the provider for a
 * logger per category. Each logger it hands back is a WebApiLogger sharing the provider's
 * HttpClient, NavigationManager and WebAppSetting.
 */
using ObraZo.Orca.Client.Infrastructure.Setting;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using System;
using System.Net.Http;

namespace ObraZo.Orca.Client.Infrastructure.Logger
{
    public class LoggerProvider : ILoggerProvider
    {

        #region Fields

        private readonly HttpClient HttpClient;
        private readonly WebAppSetting WebAppSetting;
        private readonly NavigationManager NavigationManager;

        #endregion

        /// <summary>
        /// HttpClient is resolved from a scope created here rather than taken as a parameter. A
        /// null serviceProvider, navigationManager or webAppSetting throws ArgumentNullException.
        /// </summary>
        public LoggerProvider(IServiceProvider serviceProvider,NavigationManager navigationManager,WebAppSetting webAppSetting)
        {


            if (serviceProvider == null)
            {                
                throw new ArgumentNullException(nameof(serviceProvider));
            }
            var scope = serviceProvider.CreateScope();
            HttpClient = scope.ServiceProvider.GetRequiredService<HttpClient>();

            this.NavigationManager = navigationManager ?? throw new ArgumentNullException(nameof(navigationManager));
            this.WebAppSetting = webAppSetting ?? throw new ArgumentNullException(nameof(webAppSetting));
        }


        /// <summary>
        /// categoryName is ignored, so every category gets an identical logger posting to the same
        /// endpoint under the same level rules; each call allocates a new instance.
        /// </summary>
        public ILogger CreateLogger(string categoryName)
        {
            return new WebApiLogger(HttpClient, NavigationManager, WebAppSetting);
        }

   
        #region Dispose

        /// <summary>
        /// Releases nothing.
        /// </summary>
        public void Dispose()
        {
        }


        #endregion
    }
    public static class LoggerProviderExtensions
    {
        #region Methods

        /// <summary>
        /// Because the provider is a singleton, the container builds it once and must be able to
        /// supply NavigationManager and WebAppSetting. The same builder is returned so calls can be
        /// chained.
        /// </summary>
        public static ILoggingBuilder AddWebApiLogger(this ILoggingBuilder builder)
        {
            if (builder == null)
            {
                throw new ArgumentNullException(nameof(builder));
            }
            builder.Services.AddSingleton<ILoggerProvider, LoggerProvider>();
            return builder;
        }

        #endregion
    }
}
