namespace Ellano.Core.Loggers
{
    /// <summary>
    /// The formatter LogManager is started with: the message, after the reference id when one is
    /// given ("refid: message").
    /// </summary>
    public class LogFormatter : ILogFormatter
    {
        public string Format(LogEntry logEntry)
        {
            if (string.IsNullOrEmpty(logEntry.RefId))
                return logEntry.Message;
            return logEntry.RefId + ": " + logEntry.Message;
        }
    }
}
