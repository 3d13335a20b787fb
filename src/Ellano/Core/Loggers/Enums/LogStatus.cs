/*
 * Run states kept in LogStatusId; numbering starts at 1, not 0.
 */
namespace Ellano.Core.Loggers.Enums
{
    public enum LogStatus
    {
        Draft = 1,
        Inprogress = 2,
        Failed = 3,
        Completed = 4,
        Started = 5,
        Error = 6
    }
}
