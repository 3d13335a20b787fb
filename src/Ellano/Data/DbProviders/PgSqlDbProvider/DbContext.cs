/*
 * Runs SQL against PostgreSQL for many databases identified by string ids. On first use of an id
 * it reads that tenant's connection strings from the common database and registers them in
 * DbRegistry. Each query method follows one path. GetTransaction picks the caller's transaction or
 * null. GetCommand or GetCommandAsync either opens a new connection or joins the transaction's
 * connection. The method then runs the SQL, logs it, and closes the connection only if it opened
 * it. Text queries read as JSON are wrapped in json_agg so one JSON array comes back for Get and
 * GetList to deserialize. Dispose only sets a flag that later command creation checks.
 */
using System;
using Microsoft.Extensions.Configuration;
using Npgsql;
using System.Collections.Generic;
using Ellano.Configurations;
using Ellano.Data.Enums;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Threading.Tasks;
using System.Text.Json;

namespace Ellano.Data.DbProviders.PgSqlDbProvider
{
    /// <inheritdoc/>
    /// <summary>
    /// PostgreSql Database context class
    /// </summary>
    public class DbContext : BaseDbContext, IDbContext, IDisposable, Ellano.Dependency.IResolvable
    {
        #region Private Variables  

        /// <summary>
        /// Dialect supplies the parameter prefix placed before each name when Execute turns a
        /// stored procedure name into a CALL statement; it is assigned once in the constructor.
        /// </summary>
        private ISqlDialect dialect = null;
        /// <summary>
        /// Read once at construction; when true, successful statements are also sent to the query
        /// logger, while failures are logged in every method that catches them regardless of this
        /// flag.
        /// </summary>
        private readonly bool _isDebugMode = false;

        #endregion

        #region Constructor  

        /// <summary>
        /// DbContext constructor
        /// </summary>
        public DbContext()
        {
            dialect = new SqlDialect();
            // Debug mode is captured here, so a configuration change made after this instance
            // exists does not affect its logging.
            _isDebugMode = ConfigurationRegistry.IsDebugMode();
        }

        #endregion

        #region Public Properties  

        /// <inheritdoc/>
        public ISqlDialect Dialect => dialect;

        #endregion

        #region Public Methods - Base Database Methods

        /// <inheritdoc/>
        public void RegisterDatabase(string databaseId)
        {
            // All five values go to GetConnectionStrings by ref; it overwrites them only when a
            // tenant row is found, and its error path sets only the main connection string.
            string dbConnStr = "";
            string adminDbConStr = "";
            string nsDbConStr = "";
            string admintoken = "";
            string nsdbremoteconstr = "";

            // Get conn strings
            GetConnectionStrings(databaseId, ref dbConnStr, ref adminDbConStr, ref nsDbConStr, ref admintoken, ref nsdbremoteconstr);

            // Register database
            DbRegistry.RegisterDatabase(databaseId, dbConnStr, null); // No need to pass user selection
            // A second registry entry, keyed by the id with the prefix nsdb_, keeps the other
            // connection string together with its remote counterpart; for id 42 this registers
            // both 42 and nsdb_42.
            DbRegistry.RegisterDatabase("nsdb_" + databaseId, nsDbConStr, nsdbremoteconstr);
            // The admin token is passed to DatabaseRegistered for every id except "0".
            if (databaseId != "0")
                DatabaseRegistered(admintoken);
        }

        /// <inheritdoc/>
        public IDbTransaction BeginTransaction(string databaseId)
        {
            // Registration is lazy: the first transaction or command for an id looks up its
            // connection strings, and later calls reuse the registry entry.
            if (!DbRegistry.IsDatabaseRegistered(databaseId))
            {
                // Register database
                RegisterDatabase(databaseId);
            }

            // Create db connection
            var dbConnection = CreateDbConnection(databaseId);
            // The connection stays open after this method returns; query methods given this
            // transaction run on transaction.Connection and skip their own close step, so they
            // never close it.
            dbConnection.Open();

            // Begin transaction
            return dbConnection.BeginTransaction();
        }

        /// <inheritdoc/>
        public async Task<IDbTransaction> BeginTransactionAsync(string databaseId)
        {
            // RepeatableRead is the default level, which the two-argument overload sends to the
            // parameterless BeginTransactionAsync call.
            return await BeginTransactionAsync(databaseId, Data.Enums.IsolationLevel.RepeatableRead);
        }

        /// <inheritdoc/>
        public async Task<IDbTransaction> BeginTransactionAsync(string databaseId, Ellano.Data.Enums.IsolationLevel isolation)
        {
            if (!DbRegistry.IsDatabaseRegistered(databaseId))
            {
                // Register database
                RegisterDatabase(databaseId);
            }

            // Create db connection
            var dbConnection = CreateDbConnection(databaseId);
            // Opening asynchronously and then choosing the overload: RepeatableRead uses the
            // parameterless BeginTransactionAsync, and any other level is passed through as given.
            await dbConnection.OpenAsync();

            // Begin transaction
            if (isolation == Ellano.Data.Enums.IsolationLevel.RepeatableRead)
                return await dbConnection.BeginTransactionAsync();
            else
                return await dbConnection.BeginTransactionAsync(isolation);
        }

        /// <inheritdoc/>
        public int Execute(ConnectionInfo connection, string sql, InstructionType instructionType,
            System.Collections.Generic.List<Parameter> parameters)
        {
            // GetTransaction returns null when no transaction is attached or when a call for id
            // "0" carries a non-common transaction; in both cases GetCommand opens a fresh
            // connection.
            IDbTransaction transaction = GetTransaction(connection);
            using (IDbCommand _command = GetCommand(connection, transaction))
            {
                // A stored procedure name becomes a CALL statement listing every parameter name
                // with Dialect.ParameterSymbol before it; name proc with parameters a and b
                // becomes CALL proc(<symbol>a,<symbol>b), and a null or empty list gives CALL
                // proc().
                if (instructionType == InstructionType.StoredProcedure)
                {
                    var pstr = "";
                    if (parameters != null)
                    {
                        pstr = string.Join(",", parameters.Select(p => Dialect.ParameterSymbol + p.ParameterName));
                        if (parameters.Count == 0)
                        {
                            sql = "CALL " + sql + "()";
                        }
                        else
                        {
                            sql = "CALL " + sql + "(" + pstr + ")";
                        }
                    }
                    else
                    {
                        sql = "CALL " + sql + "()";
                    }

                }

                try
                {
                    // The CALL text built above names the parameters from this same list, so
                    // binding the list here keeps the text and the values in step.
                    _command.AddParameters(parameters);
                    var result = _command.ExecuteNonQuery(sql);
                    // Logging parses DatabaseId with long.Parse, so in debug mode the id must be
                    // numeric; the affected row count is logged as the result.
                    if (_isDebugMode)
                    {
                        UniLogger.QueryLogger.SuccessLogAsync(sql, parameters, long.Parse(connection.DatabaseId), connection.TransactionId.ToString(), result.ToString());
                    }
                    return result;
                }
                finally
                {
                    // The finally block runs on success and on failure, closing the connection
                    // only when this method opened it, so a live transaction's connection stays
                    // open for its later commands.
                    if (transaction == null || transaction.Connection == null)
                        _command.CloseConnection();
                }
            }
        }

        /// <inheritdoc/>
        async Task<int> IDbContext.ExecuteAsync(ConnectionInfo connection, string sql, InstructionType instructionType, List<Parameter> parameters)
        {
            // Explicit interface implementation, callable only through IDbContext; it builds the
            // CALL text like Execute but awaits execution and closing, while the command itself
            // comes from the synchronous GetCommand.
            IDbTransaction transaction = GetTransaction(connection);
            using (IDbCommand _command = GetCommand(connection, transaction))
            {
                if (instructionType == InstructionType.StoredProcedure)
                {
                    var pstr = "";
                    if (parameters != null)
                    {
                        pstr = string.Join(",", parameters.Select(p => Dialect.ParameterSymbol + p.ParameterName));
                        if (parameters.Count == 0)
                        {
                            sql = "CALL " + sql + "()";
                        }
                        else
                        {
                            sql = "CALL " + sql + "(" + pstr + ")";
                        }
                    }
                    else
                    {
                        sql = "CALL " + sql + "()";
                    }

                }

                try
                {
                    _command.AddParameters(parameters);
                    System.Int32 result = await _command.ExecuteNonQueryAsync(sql);
                    if (_isDebugMode)
                    {
                        // The logged result text is empty here, whereas Execute logs the row
                        // count.
                        UniLogger.QueryLogger.SuccessLogAsync(sql, parameters, long.Parse(connection.DatabaseId), connection.TransactionId.ToString(), "");
                    }
                    return result;
                }
                finally
                {
                    if (transaction == null || transaction.Connection == null)
                        await _command.CloseConnectionAsync();
                }
            }
        }

        /// <inheritdoc/>
        public T ExecuteScalar<T>(ConnectionInfo connection, string sql, InstructionType instructionType, System.Collections.Generic.List<Parameter> parameters)
        {
            // Unlike Execute, stored procedures are not rewritten into CALL; the command type is
            // set to StoredProcedure and the name is passed unchanged.
            IDbTransaction transaction = GetTransaction(connection);
            using (IDbCommand _command = GetCommand(connection, transaction))
            {
                // The raw command is fetched so its CommandType can be changed before the wrapper
                // executes it.
                System.Data.IDbCommand _dbCommand = _command.GetDbCommand();

                T result = default(T);
                try
                {
                    if (instructionType == InstructionType.StoredProcedure)
                        _dbCommand.CommandType = CommandType.StoredProcedure;

                    _command.AddParameters(parameters);
                    result = _command.ExecuteScalar<T>(sql);

                    if (_isDebugMode)
                    {
                        // In debug mode the scalar is serialized to JSON for the log, with a null
                        // result logged as empty text.
                        UniLogger.QueryLogger.SuccessLogAsync(sql, parameters, long.Parse(connection.DatabaseId), connection.TransactionId.ToString(),
                            result == null ? "" : JsonSerializer.Serialize(result));
                    }
                }
                catch (Exception ex)
                {
                    // Failures are logged whether or not debug mode is on, then rethrown with a
                    // bare throw so the original stack trace survives.
                    UniLogger.QueryLogger.FailedLogAsync(sql, parameters, long.Parse(connection.DatabaseId), connection.TransactionId.ToString(), ex.Message);

                    throw;
                }
                finally
                {
                    // Closing sits in finally so a connection opened here is released even when
                    // the scalar call throws.
                    if (transaction == null || transaction.Connection == null)
                        _command.CloseConnection();
                }

                return result;
            }
        }

        /// <inheritdoc/>
        public async Task<T> ExecuteScalarAsync<T>(ConnectionInfo connection, string sql, InstructionType instructionType, System.Collections.Generic.List<Parameter> parameters)
        {
            // GetCommandAsync opens a new connection asynchronously when no usable transaction
            // exists; the rest mirrors ExecuteScalar.
            IDbTransaction transaction = GetTransaction(connection);
            using (IDbCommand _command = await GetCommandAsync(connection, transaction))
            {
                System.Data.IDbCommand _dbCommand = _command.GetDbCommand();
                T result = default(T);
                try
                {
                    if (instructionType == InstructionType.StoredProcedure)
                        _dbCommand.CommandType = CommandType.StoredProcedure;
                    _command.AddParameters(parameters);
                    result = await _command.ExecuteScalarAsync<T>(sql);
                    if (_isDebugMode)
                    {
                        UniLogger.QueryLogger.SuccessLogAsync(sql, parameters, long.Parse(connection.DatabaseId), connection.TransactionId.ToString(), "");
                    }
                }
                catch (Exception ex)
                {
                    UniLogger.QueryLogger.FailedLogAsync(sql, parameters, long.Parse(connection.DatabaseId), connection.TransactionId.ToString(), ex.Message);

                    throw;
                }
                finally
                {
                    if (transaction == null || transaction.Connection == null)
                        await _command.CloseConnectionAsync();
                }
                return result;
            }
        }

        /// <inheritdoc/>
        public async Task<T> GetAsync<T>(ConnectionInfo connection, string sql,
           InstructionType instructionType, List<Parameter> parameters)
        {
            // When GetJsonAsync returns null or empty text the result is default(T), so an empty
            // answer gives null for reference types instead of a deserialization error.
            var jdata = await GetJsonAsync(connection, sql, instructionType, parameters);
            if (!string.IsNullOrEmpty(jdata.Data))
                return System.Text.Json.JsonSerializer.Deserialize<T>(jdata.Data);
            else
                return default(T);
        }

        /// <inheritdoc/>
        public async Task<List<T>> GetListAsync<T>(ConnectionInfo connection, string sql,
            InstructionType instructionType, List<Parameter> parameters)
        {
            // An empty answer yields an empty list rather than null; otherwise the JSON array text
            // is deserialized into List<T>.
            var jdata = await GetJsonAsync(connection, sql, instructionType, parameters);
            if (!string.IsNullOrEmpty(jdata.Data))
                return JsonSerializer.Deserialize<List<T>>(jdata.Data);
            else
                return new List<T>();
        }

        /// <inheritdoc/>
        public T Get<T>(ConnectionInfo connection, string sql,
            InstructionType instructionType, List<Parameter> parameters)
        {
            // Synchronous counterpart of GetAsync with the same empty-text rule.
            var jdata = GetJson(connection, sql, instructionType, parameters);
            if (!string.IsNullOrEmpty(jdata.Data))
                return JsonSerializer.Deserialize<T>(jdata.Data);
            else
                return default(T);
        }

        /// <inheritdoc/>
        public List<T> GetList<T>(ConnectionInfo connection, string sql,
            InstructionType instructionType, List<Parameter> parameters)
        {
            // Synchronous counterpart of GetListAsync; empty text gives an empty list.
            var jdata = GetJson(connection, sql, instructionType, parameters);
            if (!string.IsNullOrEmpty(jdata.Data))
                return JsonSerializer.Deserialize<List<T>>(jdata.Data);
            else
                return new List<T>();
        }

        /// <inheritdoc/>
        public async Task<Json> GetJsonAsync(ConnectionInfo connection, string sql,
            InstructionType instructionType, List<Parameter> parameters)
        {
            // Runs the query and returns its output as one JSON string, closing a self-opened
            // connection on both the success and failure paths.
            IDbTransaction transaction = GetTransaction(connection);
            using (IDbCommand _command = await GetCommandAsync(connection, transaction))
            {
                try
                {
                    if (parameters != null)
                        _command.AddParameters(parameters);
                    if (instructionType == InstructionType.StoredProcedure)
                        _command.GetDbCommand().CommandType = CommandType.StoredProcedure;
                    // Text queries are wrapped so PostgreSQL aggregates all rows into one JSON
                    // array: select id from x becomes select json_agg(t) from(select id from x)t.
                    // Stored procedure output is not wrapped and is joined as-is.
                    if (instructionType == InstructionType.Text)
                        sql = "select json_agg(t) from(" + sql + ")t";

                    // GetCommandAsync has already copied CommandTimeOut onto the command; this
                    // repeats the assignment only for a positive value.
                    if (connection.CommandTimeOut > 0)
                    {
                        _command.GetDbCommand().CommandTimeout = connection.CommandTimeOut;
                    }

                    var result = await _command.ExecuteQueryAsync<string>(sql);
                    if (_isDebugMode)
                    {
                        UniLogger.QueryLogger.SuccessLogAsync(sql, parameters, long.Parse(connection.DatabaseId), connection.TransactionId.ToString(), result.Count.ToString());
                    }

                    if (transaction == null || transaction.Connection == null)
                        await _command.CloseConnectionAsync();

                    // The returned strings are concatenated with no separator; with json_agg there
                    // is a single value, so Data holds the whole array text.
                    return new Json() { Data = string.Join("", result) };
                }
                catch (Exception ex)
                {
                    // No finally block here, so the close step is repeated in the catch before the
                    // rethrow; the using block then disposes the command.
                    UniLogger.QueryLogger.FailedLogAsync(sql, parameters, long.Parse(connection.DatabaseId), connection.TransactionId.ToString(), ex.Message);


                    if (transaction == null || transaction.Connection == null)
                        await _command.CloseConnectionAsync();
                    throw;
                }
            }
        }

        /// <inheritdoc/>
        public Json GetJson(ConnectionInfo connection, string sql, InstructionType instructionType, List<Parameter> parameters)
        {
            // Synchronous twin of GetJsonAsync: same json_agg wrapping, timeout rule, logging and
            // close-on-both-paths handling.
            IDbTransaction transaction = GetTransaction(connection);
            using (IDbCommand _command = GetCommand(connection, transaction))
            {
                try
                {
                    if (parameters != null)
                        _command.AddParameters(parameters);
                    if (instructionType == InstructionType.StoredProcedure)
                        _command.GetDbCommand().CommandType = CommandType.StoredProcedure;
                    if (instructionType == InstructionType.Text)
                        sql = "select json_agg(t) from(" + sql + ")t";

                    if (connection.CommandTimeOut > 0)
                    {
                        _command.GetDbCommand().CommandTimeout = connection.CommandTimeOut;
                    }

                    var result = _command.ExecuteQuery<string>(sql);

                    if (_isDebugMode)
                    {
                        UniLogger.QueryLogger.SuccessLogAsync(sql, parameters, long.Parse(connection.DatabaseId), connection.TransactionId.ToString(), result.Count.ToString());
                    }

                    if (transaction == null || transaction.Connection == null)
                        _command.CloseConnection();

                    return new Json() { Data = string.Join("", result) };
                }
                catch (Exception ex)
                {
                    UniLogger.QueryLogger.FailedLogAsync(sql, parameters, long.Parse(connection.DatabaseId), connection.TransactionId.ToString(), ex.Message);


                    if (transaction == null || transaction.Connection == null)
                        _command.CloseConnection();
                    throw;
                }
            }
        }

        /// <inheritdoc/>
        public DataTable GetTable(ConnectionInfo connection, string sql, InstructionType instructionType, List<Parameter> parameters)
        {
            // Loads the full result into a DataTable through a reader; text SQL runs unchanged,
            // without the json_agg wrapper.
            IDbTransaction transaction = GetTransaction(connection);
            using (IDbCommand _command = GetCommand(connection, transaction))
            {
                try
                {
                    if (parameters != null)
                        _command.AddParameters(parameters);
                    if (instructionType == InstructionType.StoredProcedure)
                        _command.GetDbCommand().CommandType = CommandType.StoredProcedure;

                    // The SQL is set on the raw command here because the table is filled from
                    // ExecuteReader, which takes no SQL argument.
                    _command.GetDbCommand().CommandText = sql;
                    if (connection.CommandTimeOut > 0)
                        _command.GetDbCommand().CommandTimeout = connection.CommandTimeOut;


                    DataTable dt = new DataTable();
                    // LoadOption.OverwriteChanges writes incoming values as both current and
                    // original, so the loaded rows are marked Unchanged.
                    dt.Load(_command.ExecuteReader(), LoadOption.OverwriteChanges);

                    if (_isDebugMode)
                    {
                        UniLogger.QueryLogger.SuccessLogAsync(sql, parameters, long.Parse(connection.DatabaseId), connection.TransactionId.ToString(), dt.Rows.Count.ToString());
                    }

                    if (transaction == null || transaction.Connection == null)
                        _command.CloseConnection();

                    return dt;
                }
                catch (Exception ex)
                {
                    // Errors are logged and then swallowed: callers receive null instead of an
                    // exception, and IsTableExists checks for that null.
                    UniLogger.QueryLogger.FailedLogAsync(sql, parameters, long.Parse(connection.DatabaseId), connection.TransactionId.ToString(), ex.Message);


                    if (transaction == null || transaction.Connection == null)
                        _command.CloseConnection();

                    return null;
                }
            }
        }

        /// <inheritdoc/>
        public async Task<DataTable> GetTableAsync(ConnectionInfo connection, string sql, InstructionType instructionType, List<Parameter> parameters)
        {
            // The asynchronous version logs and then rethrows, so callers of GetTableAsync get the
            // exception rather than null.
            IDbTransaction transaction = GetTransaction(connection);
            using (IDbCommand _command = await GetCommandAsync(connection, transaction))
            {
                try
                {
                    if (parameters != null)
                        _command.AddParameters(parameters);
                    if (instructionType == InstructionType.StoredProcedure)
                        _command.GetDbCommand().CommandType = CommandType.StoredProcedure;

                    _command.GetDbCommand().CommandText = sql;
                    if (connection.CommandTimeOut > 0)
                        _command.GetDbCommand().CommandTimeout = connection.CommandTimeOut;

                    DataTable dt = new DataTable();
                    dt.Load(await _command.ExecuteReaderAsync(), LoadOption.OverwriteChanges);

                    if (_isDebugMode)
                    {
                        UniLogger.QueryLogger.SuccessLogAsync(sql, parameters, long.Parse(connection.DatabaseId), connection.TransactionId.ToString(), dt.Rows.Count.ToString());
                    }

                    if (transaction == null || transaction.Connection == null)
                        await _command.CloseConnectionAsync();

                    return dt;
                }
                catch (Exception ex)
                {
                    UniLogger.QueryLogger.FailedLogAsync(sql, parameters, long.Parse(connection.DatabaseId), connection.TransactionId.ToString(), ex.Message);


                    if (transaction == null || transaction.Connection == null)
                        await _command.CloseConnectionAsync();

                    throw;
                }
            }
        }

        /// <inheritdoc/>
        public bool IsDatabaseExists(string connString)
        {
            // The connection string is parsed only to read its database name; the lookup itself
            // runs through the registry entry for id "-1".
            bool result = false;

            try
            {
                NpgsqlConnection connection = new NpgsqlConnection(connString);
                // Single quotes in the name are doubled so it stays inside the SQL string literal,
                // and lower() on both sides makes the match ignore case; a name O'Hare becomes
                // lower('O''Hare').
                string query = "SELECT datname FROM pg_catalog.pg_database WHERE lower(datname) = lower('" + connection.Database?.Replace("'", "''") + "')";

                var res = ExecuteScalar<string>(new ConnectionInfo() { DatabaseId = "-1" }, query,
                    InstructionType.Text, null);
                // Any non-empty name returned means the database exists; a null result or any
                // exception, including one raised while registering id "-1", gives false.
                if (res != null && res != "")
                    result = true;
            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }

        /// <inheritdoc/>
        public async Task<bool> DoesDatabaseExistsAsync(string connString)
        {
            // Asynchronous twin of IsDatabaseExists with the same quoting, lookup and
            // false-on-error rules.
            bool result = false;

            try
            {
                NpgsqlConnection connection = new NpgsqlConnection(connString);
                string query = "SELECT datname FROM pg_catalog.pg_database WHERE lower(datname) = lower('" + connection.Database?.Replace("'", "''") + "')";

                var res = await ExecuteScalarAsync<string>(new ConnectionInfo() { DatabaseId = "-1" }, query,
                    InstructionType.Text, null);
                if (res != null && res != "")
                    result = true;
            }
            catch
            {
                result = false;
            }
            return result;
        }

        /// <inheritdoc/>
        public bool IsTableExists(string databaseId, string tableName)
        {
            bool result = false;

            try
            {
                // Only tables in the public schema are matched, and table_name is compared
                // exactly, so letter case must match the stored name; quotes are doubled as in
                // IsDatabaseExists.
                string query = "SELECT EXISTS (SELECT from information_schema.tables where table_schema= 'public' and table_name='" + tableName?.Replace("'", "''") + "')";

                // The same query runs first against id "-1" and then against databaseId; the
                // answer is taken only from the second, as a table.
                var res1 = ExecuteScalar<string>(new ConnectionInfo() { DatabaseId = "-1" }, query, InstructionType.Text, null);

                DataTable dt = GetTable(new ConnectionInfo() { DatabaseId = databaseId }, query,
                    InstructionType.Text, null);
                if (dt != null)
                {
                    if (dt.Rows.Count != 0)
                    {
                        // DataTable column lookup falls back to a case-insensitive match, so the
                        // key EXISTS finds the single boolean column the query returns.
                        result = Convert.ToBoolean(dt.Rows[0]["EXISTS"]);
                    }
                }
            }
            catch (Exception)
            {
            }
            // Any exception leaves the result false, and a null table from GetTable also gives
            // false.
            return result;
        }

        /// <inheritdoc/>
        public async Task<bool> IsTableExistsAsync(string databaseId, string tableName)
        {
            // Asynchronous twin of IsTableExists; since GetTableAsync rethrows, its errors reach
            // the empty catch here and give false.
            bool result = false;

            try
            {
                string query = "SELECT EXISTS (SELECT from information_schema.tables where table_schema= 'public' and table_name='" + tableName?.Replace("'", "''") + "')";

                var res = await ExecuteScalarAsync<string>(new ConnectionInfo() { DatabaseId = "-1" }, query,
                    InstructionType.Text, null);
                DataTable dt = await GetTableAsync(new ConnectionInfo() { DatabaseId = databaseId }, query,
                    InstructionType.Text, null);
                if (dt != null)
                {
                    if (dt.Rows.Count != 0)
                    {
                        result = Convert.ToBoolean(dt.Rows[0]["EXISTS"]);
                    }
                }
            }
            catch
            {
            }
            return result;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Get command object for executing queries
        /// </summary>
        /// <param name="connection">Connection info</param>
        /// <param name="transaction">Transaction object</param>
        private IDbCommand GetCommand(ConnectionInfo connection, IDbTransaction transaction)
        {
            // Throws ObjectDisposedException once Dispose has run, before any connection is
            // created.
            CheckDispose();

            IDbCommand _command = null;
            // Without a usable transaction a new connection is built from the registry and opened
            // here, and the query method is responsible for closing it under the same null test.
            if (transaction == null || transaction.Connection == null)
            {
                _command = OpenConnection(connection).CreateCommand();
                // The timeout is copied straight from ConnectionInfo; the read methods override it
                // afterwards only when the value is positive.
                _command.GetDbCommand().CommandTimeout = connection.CommandTimeOut;

                _command.GetConnection().Open();
            }
            else
            {
                _command = transaction.Connection.CreateCommand();
                _command.GetDbCommand().CommandTimeout = connection.CommandTimeOut;

                // The command is bound to what dbTransaction() returns for the caller's
                // transaction, so it runs inside that transaction on its already open connection.
                _command.GetDbCommand().Transaction = transaction.dbTransaction();
            }

            return _command;
        }

        /// <summary>
        /// Get database connection object
        /// </summary>
        /// <param name="connectionInfo">ConnectionInfo</param>
        private IDbConnection OpenConnection(ConnectionInfo connectionInfo)
        {
            CheckDispose();
            // Registers the id on first use and returns a new connection from CreateDbConnection
            // without opening it; GetCommand and GetCommandAsync open it themselves.
            string databaseId = connectionInfo.DatabaseId;
            if (!DbRegistry.IsDatabaseRegistered(databaseId))
            {
                // Register database
                RegisterDatabase(databaseId);
            }

            // Create db connection
            return CreateDbConnection(databaseId);
        }

        /// <summary>
        /// Asynchronous counterpart of GetCommand with the same disposal check and branch rules,
        /// differing only in awaiting the open.
        /// </summary>
        private async Task<IDbCommand> GetCommandAsync(ConnectionInfo connection, IDbTransaction transaction)
        {
            CheckDispose();

            IDbCommand _command;
            if (transaction == null || transaction.Connection == null)
            {
                _command = OpenConnection(connection).CreateCommand();
                _command.GetDbCommand().CommandTimeout = connection.CommandTimeOut;

                await _command.GetConnection().OpenAsync();
            }
            else
            {
                _command = transaction.Connection.CreateCommand();
                _command.GetDbCommand().CommandTimeout = connection.CommandTimeOut;

                _command.GetDbCommand().Transaction = transaction.dbTransaction();
            }

            return _command;
        }

        #region Connection

        /// <summary>
        /// Reads the tenant row from the common database, first by assignedtenantid and, if nothing
        /// matches, by tenantid; id 42 tries assignedtenantid = 42, then tenantid = 42.
        /// </summary>
        private void GetConnectionStrings(string databaseId, ref string rDbConStr, ref string aDbConStr, ref string nsDbConStr, ref string admintoken, ref string nsdbremoteconstr)
        {
            NpgsqlConnection connEllano = new NpgsqlConnection();
            // The common connection string comes from ConfigurationRegistry when the Configuration
            // property is set, otherwise from the application's ConfigurationManager connection
            // strings.
            if (Configuration != null)
            {
                var connstr = ConfigurationRegistry.GetConnectionString("common");
                connEllano = new NpgsqlConnection(connstr);
            }
            else
            {
                connEllano = new NpgsqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings["common"].ToString());
            }

            try
            {
                string sqlQuery = "select * from EllanoCommon_Tenants where assignedtenantid=@tenantId";

                NpgsqlDataAdapter dataAdapter = new NpgsqlDataAdapter(sqlQuery, connEllano);
                // databaseId must parse as a long, and a non-numeric id throws into the catch
                // below; Fill opens the closed connection itself and closes it again afterwards.
                dataAdapter.SelectCommand.Parameters.AddWithValue("tenantId", long.Parse(databaseId));
                DataTable dtUsers = new DataTable();
                dataAdapter.Fill(dtUsers);

                // Fill appends rows to the same table, so the fallback query runs only when the
                // first found nothing, and its rows land in dtUsers.
                if (dtUsers.Rows.Count == 0)
                {
                    sqlQuery = "select * from EllanoCommon_Tenants where tenantid=@tenantId";
                    dataAdapter = new NpgsqlDataAdapter(sqlQuery, connEllano);
                    dataAdapter.SelectCommand.Parameters.AddWithValue("tenantId", long.Parse(databaseId));
                    dataAdapter.Fill(dtUsers);
                }

                if (dtUsers.Rows.Count > 0)
                {
                    // Only the first row is used when several tenants match.
                    rDbConStr = dtUsers.Rows[0]["RDbConStr"].ToString();
                    nsDbConStr = dtUsers.Rows[0]["NsDbConStr"].ToString();
                    admintoken = dtUsers.Rows[0]["AdminAuthToken"].ToString();
                    nsdbremoteconstr = dtUsers.Rows[0]["NsdbRemoteConstr"].ToString();
                }
            }
            catch (Exception)
            {
                // On any failure the main connection string falls back to the
                // ConnectionStrings:common configuration entry, and the other outputs keep the
                // values they had on entry.
                rDbConStr = Configuration["ConnectionStrings:common"];
            }
        }

        /// <summary>
        /// Create database connection object
        /// </summary>
        /// <param name="databaseId">Database id</param>
        private IDbConnection CreateDbConnection(string databaseId)
        {
            // Returns null when the registry holds no connection string for the id, so callers get
            // null here rather than an exception.
            Ellano.DbProviders.PgSqlDbProvider.DbConnection dbConnection = null;

            string connectionString = DbRegistry.GetConnectionString(databaseId);

            if (!string.IsNullOrEmpty(connectionString))
            {
                // Create connection object
                dbConnection = new Ellano.DbProviders.PgSqlDbProvider.DbConnection(
                        connectionString);

            }

            return dbConnection;
        }

        /// <summary>
        /// Check whether connection is disposed or not
        /// </summary>
        private void CheckDispose()
        {
            if (Disposed)
                throw new ObjectDisposedException(GetType().FullName);
        }


        /// <summary>
        /// A transaction attached to the ConnectionInfo is reused except when the id is "0" and the
        /// transaction is not marked IsCommon; id "0" with IsCommon false gives null, and id "7"
        /// with any transaction returns it.
        /// </summary>
        private IDbTransaction GetTransaction(ConnectionInfo connection)
        {
            IDbTransaction transaction = null;
            if (connection.Transaction != null)
            {
                if (connection.DatabaseId == "0" && !connection.Transaction.IsCommon)
                    transaction = null;
                else
                    transaction = connection.Transaction;
            }

            return transaction;
        }

        #endregion

        #endregion

        #region IDisposable Support

        /// <summary>
        /// Set once by Dispose and never reset; CheckDispose reads it before every command or
        /// connection is built.
        /// </summary>
        public bool Disposed { get; private set; }

        public void Dispose()
        {
            // Locking makes concurrent Dispose calls set the flag only once; no connections are
            // closed here, because each query method closes the connections it opened.
            lock (this)
            {
                if (Disposed) return;
                Disposed = true;
            }
        }

        #endregion
    }
}
