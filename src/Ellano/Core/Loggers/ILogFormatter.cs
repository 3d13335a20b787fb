/*
 * Turns a LogEntry into the text LogManager gives to each writer.
 */
namespace Ellano.Core.Loggers
{
    public interface ILogFormatter
    {
        string Format(LogEntry logEntry);
    }
}
