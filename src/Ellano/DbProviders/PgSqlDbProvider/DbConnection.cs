/*
 * Adapts an ADO.NET connection to Ellano's IDbConnection. Synchronous calls go through the
 * System.Data interface, and async calls go through the Npgsql connection cast from the same
 * object. Transactions and commands it starts come back wrapped in the provider's DbTransaction
 * and DbCommand. Which constructor built the instance decides whether Dispose releases the
 * underlying connection.
 */
using System.Threading.Tasks;
using Npgsql;
using Ellano.Data;
using Ellano.Data.Enums;

namespace Ellano.DbProviders.PgSqlDbProvider
{
    public class DbConnection : IDbConnection
    {
        private System.Data.IDbConnection sqlDbConnection;

        private bool ownsConnection;

        /// <summary>
        /// This is null when the wrapped connection is not an NpgsqlConnection, and every async
        /// method goes through this cast, so those methods need an Npgsql connection underneath.
        /// </summary>
        private NpgsqlConnection _pgConnection { get { return sqlDbConnection as NpgsqlConnection; } }

        /// <summary>
        /// Wraps a connection owned elsewhere, so ownsConnection stays false and Dispose leaves
        /// that connection for its owner to release.
        /// </summary>
        public DbConnection(System.Data.IDbConnection connection)
        {
            sqlDbConnection = connection;
            this.ConnectionString = connection.ConnectionString;
        }

        /// <summary>
        /// Creates its own NpgsqlConnection from the string and marks it as owned, so Dispose
        /// releases it.
        /// </summary>
        public DbConnection(string connectionString)
        {
            sqlDbConnection = new NpgsqlConnection(connectionString);
            ownsConnection = true;
            this.ConnectionString = connectionString;
        }

        public string ConnectionString { get; set; }

        public int ConnectionTimeout { get { return sqlDbConnection.ConnectionTimeout; } }

        public string Database { get { return sqlDbConnection.Database; } }

        public System.Data.ConnectionState State { get { return sqlDbConnection.State; } }

        public IDbTransaction BeginTransaction()
        {
            System.Data.IDbTransaction dbTransaction = sqlDbConnection.BeginTransaction();
            return new DbTransaction(dbTransaction);
        }


        public async Task<IDbTransaction> BeginTransactionAsync()
        {
            NpgsqlTransaction _dbTransaction = await _pgConnection.BeginTransactionAsync();
            return new DbTransaction(_dbTransaction as System.Data.IDbTransaction);
        }

        public IDbTransaction BeginTransaction(IsolationLevel il)
        {
            System.Data.IDbTransaction dbTransaction = sqlDbConnection.BeginTransaction(GetIsolationLevel(il));
            return new DbTransaction(dbTransaction);
        }



        public async Task<IDbTransaction> BeginTransactionAsync(IsolationLevel il)
        {
            var _dbTransaction = await _pgConnection.BeginTransactionAsync(GetIsolationLevel(il));
            return new DbTransaction(_dbTransaction as System.Data.IDbTransaction);
        }

        public void ChangeDatabase(string databaseName)
        {
            sqlDbConnection.ChangeDatabase(databaseName);
        }

        public void Close()
        {
            sqlDbConnection.Close();
        }

        public async Task CloseAsync()
        {
            await _pgConnection.CloseAsync();
            // After closing, idle pooled connections for this connection's pool are discarded, so
            // later opens do not reuse them.
            NpgsqlConnection.ClearPool(_pgConnection);
        }

        public IDbCommand CreateCommand()
        {
            return new DbCommand(sqlDbConnection.CreateCommand());
        }

        public void Dispose()
        {
            // Only a connection this object created is disposed, and the reference is cleared in
            // either case.
            if (ownsConnection && sqlDbConnection != null)
                sqlDbConnection.Dispose();
            sqlDbConnection = null;
        }

        public void Open()
        {
            sqlDbConnection.Open();
        }
        public async Task OpenAsync()
        {
            await _pgConnection.OpenAsync();
        }
        private System.Data.IsolationLevel GetIsolationLevel(IsolationLevel isolationLevel)
        {
            // Maps Ellano's enum to System.Data's by member name, so ReadCommitted parses to
            // System.Data.IsolationLevel.ReadCommitted. A name that System.Data lacks makes
            // Enum.Parse throw ArgumentException.
            return (System.Data.IsolationLevel)System.Enum.Parse(typeof(System.Data.IsolationLevel), isolationLevel.ToString());
        }
    }
}
