/*
 * Names the table and key column that a log record is stored under.
 */
namespace Ellano.Core.Loggers
{
    public interface ILog
    {
        string __TableName { get; }
        string __PkColumn { get; }
    }
}
