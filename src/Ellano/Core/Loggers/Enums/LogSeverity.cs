/*
 * Severity levels numbered 1 to 6; LogManager stores both value and name.
 */
namespace Ellano.Core.Loggers.Enums
{
    public enum LogSeverity
    {
        Information = 1,
        Warning = 2,
        Error = 3,
        Success = 4,
        Debug = 5,
        Fatal = 6
    }
}
