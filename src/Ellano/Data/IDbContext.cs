/*
 * Contract for the relational side: a database is registered by id, a transaction may be begun on
 * that id, and each call takes a ConnectionInfo, SQL text or a procedure name as chosen by
 * InstructionType, and a parameter list. Results come back as an affected-row count, a scalar, a
 * mapped object or list, JSON text with a count, or a DataTable.
 */
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using Ellano.Data.Enums;
using Ellano.Data.Sql;

namespace Ellano.Data
{
    /// <summary>
    /// Relational data context: runs SQL text or procedures with parameters on a registered
    /// database, inside the caller's transaction when one is given.
    /// </summary>
    public interface IDbContext : IDisposable
    {
        /// <summary>
        /// Model objects such as Select or Create can be rendered with this dialect before their
        /// text is passed to the members below.
        /// </summary>
        ISqlDialect Dialect { get; }

        void RegisterDatabase(string databaseId);

        IDbTransaction BeginTransaction(string databaseId);

        Task<IDbTransaction> BeginTransactionAsync(string databaseId);

        int Execute(ConnectionInfo connection, string sql, InstructionType instructionType, List<Parameter> parameters = null);

        Task<int> ExecuteAsync(ConnectionInfo connection, string sql, InstructionType instructionType, List<Parameter> parameters = null);

        T ExecuteScalar<T>(ConnectionInfo connection, string sql, InstructionType instructionType, List<Parameter> parameters = null);

        /// <summary>
        /// Only this member defaults instructionType to Text; the others need it given.
        /// </summary>
        Task<T> ExecuteScalarAsync<T>(ConnectionInfo connection, string sql, InstructionType instructionType = InstructionType.Text, List<Parameter> parameters = null);

        T Get<T>(ConnectionInfo connection, string sql, InstructionType instructionType, List<Parameter> parameters);

        Task<T> GetAsync<T>(ConnectionInfo connection, string sql, InstructionType instructionType, List<Parameter> parameters);

        Task<List<T>> GetListAsync<T>(ConnectionInfo connection, string sql, InstructionType instructionType, List<Parameter> parameters);

        Json GetJson(ConnectionInfo connection, string sql, InstructionType instructionType, List<Parameter> parameters);

        Task<Json> GetJsonAsync(ConnectionInfo connection, string sql, InstructionType instructionType, List<Parameter> parameters);

        DataTable GetTable(ConnectionInfo connection, string sql, InstructionType instructionType, List<Parameter> parameters);

        Task<DataTable> GetTableAsync(ConnectionInfo connection, string sql, InstructionType instructionType, List<Parameter> parameters = null);

        /// <summary>
        /// Takes a connection string, whereas IsTableExistsAsync takes a registered database id.
        /// </summary>
        Task<bool> DoesDatabaseExistsAsync(string connString);

        Task<bool> IsTableExistsAsync(string databaseId, string tableName);
    }
}
