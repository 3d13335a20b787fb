/*
 * Application log entry that adds no fields of its own to BaseLog.
 */
namespace Ellano.Core.Loggers
{
    public class AppLog : BaseLog, ILog
    {
    }
}
