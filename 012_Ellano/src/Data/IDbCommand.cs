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
        IDbCommand AddParameter(string name, object value);
        System.Data.IDbCommand GetDbCommand();
        void SetDbCommand(System.Data.IDbCommand command);
        void CloseConnection();
        Task CloseConnectionAsync();
        IDataReader ExecuteReader();
        Task<IDataReader> ExecuteReaderAsync();
        int ExecuteNonQuery(string sql);
        Task<int> ExecuteNonQueryAsync(string sql);
        T ExecuteScalar<T>();
        T ExecuteScalar<T>(string sql);
        T ExecuteScalar<T>(string sql, List<Parameter> parameters);
        Task<T> ExecuteScalarAsync<T>();
        Task<T> ExecuteScalarAsync<T>(string sql);
        Task<T> ExecuteScalarAsync<T>(string sql, List<Parameter> parameters);
        List<T> ExecuteQuery<T>(string sql);
        Task<List<T>> ExecuteQueryAsync<T>(string sql);
        IDbConnection GetConnection();
    }
}
