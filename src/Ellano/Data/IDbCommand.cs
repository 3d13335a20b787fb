/*
 * Provider command contract: AddParameters binds a list and returns the command for chaining, then
 * rows, a row count, a scalar or a mapped list is fetched, each with an async twin; GetDbCommand
 * and GetConnection reach the underlying objects.
 */
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;

namespace Ellano.Data
{
    /// <summary>
    /// A provider command with its bound parameters.
    /// </summary>
    public interface IDbCommand : IDisposable
    {
        IDbCommand AddParameters(List<Parameter> parameters);
        System.Data.IDbCommand GetDbCommand();
        void CloseConnection();
        Task CloseConnectionAsync();
        IDataReader ExecuteReader();
        Task<IDataReader> ExecuteReaderAsync();
        int ExecuteNonQuery(string sql);
        Task<int> ExecuteNonQueryAsync(string sql);
        T ExecuteScalar<T>(string sql);
        Task<T> ExecuteScalarAsync<T>(string sql);
        List<T> ExecuteQuery<T>(string sql);
        Task<List<T>> ExecuteQueryAsync<T>(string sql);
        IDbConnection GetConnection();
    }
}
