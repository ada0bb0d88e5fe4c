using Microsoft.Extensions.Logging;

namespace ObraZo.Orca.Client.Logger
{
    /// <summary>
    /// One client log entry as WebApiLogger posts it to the API.
    /// </summary>
    public class ClientLogInfo
    {
        #region Properties

        public LogLevel LogLevel { get; set; }
        public EventId EventId { get; set; }
        public string Message { get; set; }
        public string Exception { get; set; }
        public string StackTrace { get; set; }
        public string Url { get; set; }

        #endregion
    }
}
