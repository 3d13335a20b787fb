/*
 * Writes a record that is both a BaseLog and an ILog, returning a string asynchronously.
 */
using System.Threading.Tasks;

namespace Ellano.Core.Loggers
{
    public interface ILogWriter
    {
        Task<string> WriteAsync<T>(T obj) where T : BaseLog, ILog;
    }
}
