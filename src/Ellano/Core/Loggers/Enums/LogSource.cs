/*
 * Origins of a log entry, numbered 1 to 8, kept alongside their name.
 */
namespace Ellano.Core.Loggers.Enums
{
    public enum LogSource
    {
        Application = 1,
        Database = 2,
        Service = 3,
        Integration = 4,
        Portability = 5,
        ActionProvider = 6,
        UI = 7,
        Other = 8
    }
}
