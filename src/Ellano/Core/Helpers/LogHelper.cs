using Ellano.Core.Loggers;
using Ellano.Core.Loggers.Enums;
using Newtonsoft.Json.Linq;

namespace Ellano.Core.Helpers
{
    /// <summary>
    /// Application log lines through LogManager.
    /// </summary>
    public static class LogHelper
    {
        public static void Error(string message)
        {
            LogManager.Instance.Log(0, LogSeverity.Error, message, null, LogSource.Application);
        }

        /// <summary>
        /// One line of an import process: the object carries logprocessId, Message and, for a
        /// failed item, MessageType "Error".
        /// </summary>
        public static void UpdateProcessLog(object processLog)
        {
            JObject log = JObject.FromObject(processLog);
            LogSeverity severity = (string)log["MessageType"] == "Error" ? LogSeverity.Error : LogSeverity.Information;
            LogManager.Instance.Log(0, severity, (string)log["Message"], (string)log["logprocessId"], LogSource.Portability);
        }
    }
}
