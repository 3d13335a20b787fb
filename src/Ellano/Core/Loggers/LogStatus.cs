/*
 * Status codes for log entries, numbered from 1: Warning is 2, Error 3, Success 4.
 */
namespace Ellano.Core.Loggers
{
    public enum LogStatus
    {
        Information = 1,
        Warning,
        Error,
        Success
    }
}
