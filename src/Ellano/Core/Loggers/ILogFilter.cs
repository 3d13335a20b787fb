/*
 * LogManager writes an entry only when every filter returns true for it.
 */
namespace Ellano.Core.Loggers
{
    public interface ILogFilter
    {
        bool Filter(LogEntry logEntry);
    }
}
