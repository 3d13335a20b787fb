/*
 * Log severities from Fatal as 1 to Debug as 4.
 */
namespace Ellano.Platform.Automation.Enums
{
    public enum LogType
    {
        Fatal = 1,
        Error = 2,
        Warning = 3,
        Debug = 4
    }
}
