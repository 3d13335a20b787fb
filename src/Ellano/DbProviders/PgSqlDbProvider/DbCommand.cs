/*
 * Wraps an ADO.NET command behind the library's command interface, with Npgsql as the PostgreSQL
 * driver. Each execute method first writes its SQL into the one wrapped command. Text and
 * parameters from one call therefore stay on the command for the next unless they are replaced,
 * and calls on one instance must not overlap. The async paths and some sync ones use the command
 * as an NpgsqlCommand, so they need that type. Scalar results are converted with
 * Convert.ChangeType, and null or DBNull gives default(T).
 */
using Npgsql;
using System;
using System.Collections.Generic;
using System.Data;
using Ellano.Data;
using IDbCommand = Ellano.Data.IDbCommand;
using System.Threading.Tasks;
using System.Data.Common;

namespace Ellano.DbProviders.PgSqlDbProvider
{
    class DbCommand : BaseDbCommand, IDbCommand
    {
        private System.Data.IDbCommand sqlDbCommand;

        /// <summary>
        /// Releases the reference only; this method does not dispose the wrapped command.
        /// </summary>
        public void Dispose()
        {
            sqlDbCommand = null;
        }

        public DbCommand(System.Data.IDbCommand sqldbCommand)
        {
            this.sqlDbCommand = sqldbCommand;
        }

        private NpgsqlCommand _pgCommand { get { return (sqlDbCommand as NpgsqlCommand); } }


        /// <summary>
        /// Clears the command's parameters first, so the list replaces the current ones rather than
        /// adding to them. A null list leaves existing parameters untouched, and entries with an
        /// empty name are skipped by AddParameter.
        /// </summary>
        public IDbCommand AddParameters(List<Parameter> parameters)
        {
            if (parameters == null) return this;
            var cmnd = GetDbCommand();
            cmnd.Parameters.Clear();
            foreach (var parameter in parameters)
            {
                var name = parameter.ParameterName;
                var value = parameter.Value;
                AddParameter(name, value);
            }
            return this;
        }

        public IDbCommand AddParameter(string name, object value)
        {
            if (!string.IsNullOrEmpty(name))
            {
                var c = GetDbCommand();
                AddParameter(c, name, value);
            }
            return this;
        }



        public System.Data.IDbCommand GetDbCommand()
        {
            return sqlDbCommand;
        }



        public void SetDbCommand(System.Data.IDbCommand command)
        {
            sqlDbCommand = command;

        }

        public void CloseConnection()
        {
            GetDbCommand().Connection.Close();
        }
        public async Task CloseConnectionAsync()
        {
            var pgSqlDbCommand = (sqlDbCommand as NpgsqlCommand);
            await pgSqlDbCommand.Connection.CloseAsync();

        }
        public IDataReader ExecuteReader()
        {
            return sqlDbCommand.ExecuteReader();
        }


        public async Task<IDataReader> ExecuteReaderAsync()
        {
            return await _pgCommand.ExecuteReaderAsync();
        }

        /// <summary>
        /// Overwrites CommandText and runs with whatever parameters are already attached, returning
        /// the affected row count.
        /// </summary>
        public int ExecuteNonQuery(string sql)
        {
            sqlDbCommand.CommandText = sql;

            return _pgCommand.ExecuteNonQuery();

        }

        public async Task<int> ExecuteNonQueryAsync(string sql)
        {
            sqlDbCommand.CommandText = sql;
            return await _pgCommand.ExecuteNonQueryAsync();

        }

        /// <summary>
        /// Reuses the current CommandText and passes null parameters, so the parameters already
        /// attached are kept.
        /// </summary>
        public T ExecuteScalar<T>()
        {
            return this.ExecuteScalar<T>(sqlDbCommand.CommandText, null);
        }

        public async Task<T> ExecuteScalarAsync<T>()
        {
            return await this.ExecuteScalarAsync<T>(sqlDbCommand.CommandText, null);
        }

        public T ExecuteScalar<T>(string sql)
        {
            return this.ExecuteScalar<T>(sql, null);
        }

        public async Task<T> ExecuteScalarAsync<T>(string sql)
        {
            return await this.ExecuteScalarAsync<T>(sql, null);
        }

        public T ExecuteScalar<T>(string sql, List<Parameter> parameters)
        {
            sqlDbCommand.CommandText = sql;
            if (parameters != null)
            {
                sqlDbCommand.Parameters.Clear();
                AddParameters(parameters);
            }

            var result = sqlDbCommand.ExecuteScalar();

            // A bigint result of 5 with T as int converts through ChangeType to 5. A null or
            // DBNull result returns default(T), which is 0 for int.
            return (result != null && result != DBNull.Value) ? (T)System.Convert.ChangeType(result, typeof(T)) : default(T);
        }

        public async Task<T> ExecuteScalarAsync<T>(string sql, List<Parameter> parameters)
        {
            sqlDbCommand.CommandText = sql;
            if (parameters != null)
            {
                sqlDbCommand.Parameters.Clear();
                AddParameters(parameters);
            }

            var result = await _pgCommand.ExecuteScalarAsync();

            return (result != null && result != DBNull.Value) ? (T)System.Convert.ChangeType(result, typeof(T)) : default(T);
        }

        /// <summary>
        /// Reads only the first column of each row, converted through the reader's Get&lt;T&gt;.
        /// The using block disposes the reader once all rows are read.
        /// </summary>
        public List<T> ExecuteQuery<T>(string sql)
        {
            sqlDbCommand.CommandText = sql;
            List<T> returnList = new List<T>();
            using (var dr = sqlDbCommand.ExecuteReader())
            {
                while (dr.Read())
                    returnList.Add(dr.Get<T>(0));
            }
            return returnList;
        }
        public async Task<List<T>> ExecuteQueryAsync<T>(string sql)
        {
            sqlDbCommand.CommandText = sql;
            List<T> returnList = new List<T>();
            using (var reader = await _pgCommand.ExecuteReaderAsync())
            {
                while (await reader.ReadAsync())
                    returnList.Add(reader.Get<T>(0));
            }
            return returnList;
        }

        public Ellano.Data.IDbConnection GetConnection()
        {
            // Returns a new wrapper around the command's connection on every call.
            return new DbConnection(sqlDbCommand.Connection);
        }
    }
}
