/*
 * Supplies the MongoDB collection name that DbHelper uses when storing each log type.
 */
using System.Linq.Expressions;

namespace Ellano.Core.Loggers
{
    public interface ILog
    {
        string tablename { get; }
    }
}
