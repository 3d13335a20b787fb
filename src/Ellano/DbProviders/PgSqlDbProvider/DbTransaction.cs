/*
 * Wraps an ADO.NET transaction for Ellano and adds a per-transaction settings dictionary, an
 * IsCommon flag and lists of commit and rollback callbacks. Synchronous Commit and Rollback go
 * through the System.Data interface, and their async forms use the Npgsql transaction cast from
 * the same object. The callbacks are only stored and handed out through GetCommitDelegates and
 * GetRollBackDelegates, and nothing in this class invokes them.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Npgsql;
using Ellano.Data;

namespace Ellano.DbProviders.PgSqlDbProvider
{
    internal class DbTransaction : IDbTransaction
    {
        private System.Data.IDbTransaction sqlDbTransaction;
        private bool _isCommon = false;
        private IDictionary<string, object> _settings = null;

        private List<System.Action> onCommit = new List<System.Action>();
        private List<System.Action> onRollBack = new List<System.Action>();

        /// <summary>
        /// This is null when the wrapped transaction is not an NpgsqlTransaction. In that case
        /// CommitAsync and RollbackAsync do nothing and IsolationLevel reports Unspecified.
        /// </summary>
        private NpgsqlTransaction _pgTransaction { get { return sqlDbTransaction as NpgsqlTransaction; } }

        public DbTransaction(System.Data.IDbTransaction transaction)
        {
            if (sqlDbTransaction == null)
                sqlDbTransaction = transaction;
        }

        public System.Data.IDbTransaction dbTransaction()
        {

            return sqlDbTransaction;
        }

        public Ellano.Data.IDbConnection Connection
        {
            get
            {
                // Each read builds a new DbConnection through the non-owning constructor, so
                // disposing the returned wrapper leaves the transaction's connection open.
                if (_pgTransaction != null && _pgTransaction.Connection != null)
                    return new DbConnection(_pgTransaction.Connection as System.Data.IDbConnection);
                else
                    return null;
            }
        }

        public System.Data.IsolationLevel IsolationLevel
        {
            get
            {
                if (_pgTransaction != null)
                    return _pgTransaction.IsolationLevel;
                else
                    return System.Data.IsolationLevel.Unspecified;
            }
        }

        public void Commit()
        {
            if (sqlDbTransaction != null)
                sqlDbTransaction.Commit();
        }

        public async Task CommitAsync()
        {
            if (_pgTransaction != null)
                await _pgTransaction.CommitAsync();
        }

        public void Dispose()
        {
            // After disposal the field is null, so later calls to Commit, Rollback and their async
            // forms return without doing anything.
            if (this.sqlDbTransaction != null)
                this.sqlDbTransaction.Dispose();
            this.sqlDbTransaction = null;
        }

        public void Rollback()
        {
            if (sqlDbTransaction != null)
                sqlDbTransaction.Rollback();
        }

        public async Task RollbackAsync()
        {
            if (_pgTransaction != null)
                await _pgTransaction.RollbackAsync();
        }

        public IDbTransaction SetDbTransaction(System.Data.IDbTransaction transaction)
        {

            // Assigns only when no transaction is held yet, so an existing one is never replaced.
            // It returns this so the call can be chained.
            if (sqlDbTransaction == null)
                sqlDbTransaction = transaction;
            return this;
        }

        public bool IsCommon { get { return _isCommon; } }

        public void SetCommon(bool iscommon)
        {
            _isCommon = iscommon;
        }

        public IDictionary<string, object> GetSettings()
        {
            return _settings;
        }

        /// <summary>
        /// Returns default(T) when no settings exist or the name is absent. A stored value of
        /// another type makes the cast throw InvalidCastException.
        /// </summary>
        public T GetSetting<T>(string settingName)
        {
            if (_settings != null)
            {
                if (_settings.ContainsKey(settingName))
                {
                    return (T)_settings[settingName];
                }
            }
            return default(T);
        }

        public void AddSetting(string settingName, object settingValue)
        {
            // The dictionary is created on the first write, so GetSettings returns null until
            // then.
            if (_settings == null)
                _settings = new Dictionary<string, object>();

            // An existing name is overwritten rather than rejected, so the last value added wins.
            if (_settings.ContainsKey(settingName))
            {
                _settings[settingName] = settingValue;
            }
            else
            {
                _settings.Add(settingName, settingValue);
            }
        }


        public void AddSettings(IDictionary<string, object> settings)
        {
            if (settings != null)
            {
                foreach (KeyValuePair<string, object> entry in settings)
                {
                    AddSetting(entry.Key, entry.Value);
                }
            }
        }

        public void OnCommit(System.Action function)
        {
            onCommit.Add(function);
        }

        public void OnRollback(System.Action function)
        {
            onRollBack.Add(function);
        }

        /// <summary>
        /// Returns the live list rather than a copy, so callers that add or remove entries change
        /// what this transaction holds.
        /// </summary>
        List<System.Action> IDbTransaction.GetCommitDelegates()
        {
            return onCommit;
        }

        List<System.Action> IDbTransaction.GetRollBackDelegates()
        {
            return onRollBack;
        }
    }
}
