/*
 * Sends log entries from the browser client to the API as JSON. IsEnabled checks the level against
 * WebAppSetting.GeneralSettings on every call. Log turns each entry into a ClientLogInfo carrying
 * the formatted message, the exception text and the current page URL. It then posts that model to
 * the ClientLoggers route under BaseAPIUrl.
 */
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Logger;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Logging;
using System;
using System.Net.Http;
using System.Net.Http.Json;

namespace ObraZo.Orca.Client.Infrastructure.Logger
{
    public class WebApiLogger : ILogger
    {
        #region Fields

        private readonly HttpClient HttpClient;
        private readonly NavigationManager NavigationManager;
        private readonly WebAppSetting WebAppSetting;

        #region Url

        /// <summary>
        /// BaseUrl and RequestUri are copied from settings once, in the constructor, so a later
        /// change to BaseAPIUrl does not move the target.
        /// </summary>
        protected string BaseUrl { get; set; }
        protected string RequestUri { get; set; }

        #endregion

        #endregion

        #region Constructors

        public WebApiLogger(
            HttpClient httpClient,
            NavigationManager navigationManager,
            WebAppSetting webAppSetting)
        {
            this.HttpClient = httpClient ?? throw new ArgumentNullException(nameof(httpClient));
            this.NavigationManager = navigationManager ?? throw new ArgumentNullException(nameof(navigationManager));
            this.WebAppSetting = webAppSetting ?? throw new ArgumentNullException(nameof(webAppSetting));

            // Throws NullReferenceException if GeneralSettings is null.
            BaseUrl = WebAppSetting.GeneralSettings.BaseAPIUrl;
            RequestUri = BaseUrl + "/api/ClientLoggers";
        }

        #endregion

        #region Methods

        /// <summary>
        /// Scopes are not supported: callers get null back, and nothing wraps later entries.
        /// </summary>
        public IDisposable BeginScope<TState>(TState state)
        {
            return null;
        }

        public bool IsEnabled(LogLevel logLevel)
        {
            // Both conditions must hold. With LoggerLogLevel set to Warning, Information (2) is
            // below Warning (3) and is dropped, while Error (4) passes, but only if LoggerEnable
            // is true.
            return logLevel >= WebAppSetting.GeneralSettings.LoggerLogLevel && WebAppSetting.GeneralSettings.LoggerEnable;
        }

        public void Log<TState>(
            LogLevel logLevel,
            EventId eventId,
            TState state,
            Exception exception,
            Func<TState, Exception, string> formatter)
        {
            // The level check comes first, so a disabled level returns without checking formatter.
            if (!IsEnabled(logLevel)) { return; }
            if (formatter == null)
            {
                throw new ArgumentNullException(nameof(formatter));
            }

            try
            {
                var model = new ClientLogInfo()
                {
                    LogLevel = logLevel,
                    EventId = eventId,
                    Message = formatter(state, exception),
                    Exception = exception == null ? null : exception.Message,
                    StackTrace = exception == null ? null : exception.StackTrace,
                    Url = NavigationManager.Uri
                };
                // The returned task is not awaited, so Log returns before the request finishes.
                // The empty catch only sees exceptions thrown while building the model or starting
                // the call. Only the top exception's Message and StackTrace are sent.
                HttpClient.PostAsJsonAsync(RequestUri, model);

            }
            catch
            {
            }
        }

        #endregion
    }
}
