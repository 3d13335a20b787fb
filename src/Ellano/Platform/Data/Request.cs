/*
 * Base request type that carries the caller's identity and an optional database transaction, and
 * manages that transaction's life cycle. BeginTransaction opens a transaction only when no live
 * one is attached, and RequestTransaction.StartedLocal reports whether this call opened it. The
 * database is the identity's tenant, or "0" for common requests. Commit and rollback raise static
 * events before and after the step, close the connection and set Transaction back to null. Because
 * the events are static, handlers registered once see every request. Commit or rollback on a
 * request with no transaction returns true and does nothing.
 */
using Ellano.Configurations;
using Ellano.Data;
using Ellano.Dependency;
using Ellano.Helpers;
using UniLogger;
using Ellano.Security.Principal;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;
using Ellano.Platform.Entities;

namespace Ellano.Platform.Data
{
    public abstract class Request
    {
        /// <summary>
        /// Resolved from the dependency container when the request is constructed; BeginTransaction
        /// opens new transactions through it.
        /// </summary>
        private IDbContext _dbContext;
        /// <summary>
        /// The events are static, so they are shared by every Request instance. A handler attached
        /// once fires for all requests' commits, rollbacks, notifications and rule completions.
        /// </summary>
        public static event OnTransactionComittingHandler OnTransactionComitting;
        public static event OnTransactionCommitedHandler OnTransactionCommited;
        public static event OnTransactionRollingBackHandler OnTransactionRollingBack;
        public static event OnTransactionRolledBackHandler OnTransactionRolledBack;
        public static event OnRuleExecuteCompletedHandler OnRuleExecuteCompleted;

        public static event OnNotificationCreatedHandler OnNotificationCreated;
        /// <summary>
        /// Process-wide switch: when it is true, commits never raise OnTransactionCommited, even if
        /// audit is passed as true.
        /// </summary>
        public static bool DisableAudit = false;
        public static bool TransactionEnabled = false;

        public Request()
        {
            _dbContext = DependencyConfig.Resolve<IDbContext>();
        }

        public AppIdentity Identity { get; set; }
        /// <summary>
        /// SelectRequest.FromRequest copies this field, so a nested request reuses the parent's
        /// live transaction instead of opening its own.
        /// </summary>
        public IDbTransaction Transaction { get; set; }
        public string RoleSetting { get; set; }
        public bool DisablePermissionCheck { get; set; }
        public bool DisableRuleAction { get; set; }
        /// <summary>
        /// Gets a new Guid each time this request opens a transaction. It keys the begin, commit
        /// and rollback entries in the transaction log.
        /// </summary>
        public Guid TransactionId { get; set; }

        public long CommentId { get; set; }

        public long AppPermissionId { get; set; }
        public SyncSettings SyncSettings { get; set; }
        public bool IsSecDataEnabled { get; set; }
        /// <summary>
        /// When true, transactions open against database id "0" instead of the tenant's, and the
        /// new transaction is flagged through SetCommon.
        /// </summary>
        public bool IsCommonRequest { get; set; }
        public AutomationSettings AutomationSettings { get; set; }

        public RequestTransaction BeginTransaction() {

            return BeginTransaction(null);

        }
        
        public RequestTransaction BeginTransaction(IDictionary<string, object> settings) {

            // With no identity, no transaction is opened and Transaction is left unchanged, yet
            // the returned StartedLocal is true.
            if (this.Identity == null) { return new RequestTransaction() { StartedLocal = true }; }


            bool isLocal = false;
            // A transaction whose Connection is null is treated as finished and replaced. A live
            // one is reused, and StartedLocal stays false so the caller can tell it did not open
            // it.
            if (this.Transaction == null || this.Transaction.Connection == null) {
                isLocal = true;
                // The database id is the tenant id as text; for example, TenantId 42 gives "42".
                string DatabaseId = string.IsNullOrEmpty(this.Identity.TenantId.ToString()) ? "" : this.Identity.TenantId.ToString();
                if (IsCommonRequest) DatabaseId = "0";
                this.Transaction = _dbContext.BeginTransaction(DatabaseId);
                // SetCommon and AddSettings run only on a newly opened transaction, never on a
                // reused one.
                Transaction.SetCommon(IsCommonRequest);
                this.TransactionId = Guid.NewGuid();
                Transaction.AddSettings(settings);
                if ((ConfigurationRegistry.IsLogEnabled()))
                    TransactionLogger.LogAsync(TransactionId.ToString(), TransType.Initiated, new StackTrace(), Identity.TenantId, settings);
            }
            return new RequestTransaction() { StartedLocal = isLocal };

        }

        /// <summary>
        /// The cast picks the dictionary overload; a bare null would be ambiguous with the overload
        /// whose first parameter is a string.
        /// </summary>
        public async Task<RequestTransaction> BeginTransactionAsync() {

            return await this.BeginTransactionAsync((IDictionary<string, object>)null);

        }

        public async Task<RequestTransaction> BeginTransactionAsync(IDictionary<string, object> settings) {

            if (this.Identity == null) { return new RequestTransaction() { StartedLocal = true }; }


            bool isLocal = false;
            if (this.Transaction == null || this.Transaction.Connection == null)
            {
                isLocal = true;

                string databaseId = string.IsNullOrEmpty(this.Identity.TenantId.ToString()) ? "" : this.Identity.TenantId.ToString();
                if (IsCommonRequest) databaseId = "0";
                this.Transaction = await _dbContext.BeginTransactionAsync(databaseId);
                Transaction.SetCommon(IsCommonRequest);
                TransactionId=Guid.NewGuid();
                Transaction.AddSettings(settings);
                if ((ConfigurationRegistry.IsLogEnabled()))
                    TransactionLogger.LogAsync(TransactionId.ToString(), TransType.Initiated, new StackTrace(), Identity.TenantId);

            }
            return new RequestTransaction() { StartedLocal = isLocal };
        }

        /// <summary>
        /// The committing event fires while the transaction is still open. The connection is
        /// captured first, because Transaction is cleared afterwards. OnTransactionCommited fires
        /// only after Transaction is null, so its handlers see the request without a transaction.
        /// </summary>
        public async Task<bool> CommitTransactionAsync(bool audit)
        {
            var trans = this.Transaction;
            if (trans == null) return true;
            // Kept in a local so the connection can still be closed and disposed after
            // this.Transaction is set to null.
            var tmpConnection = trans.Connection;
            if ((OnTransactionComitting != null))
                OnTransactionComitting(this);

            // If CommitAsync throws, the method leaves here, so logging, closing the connection
            // and clearing Transaction do not happen.
            await trans.CommitAsync();

            if ((ConfigurationRegistry.IsLogEnabled()))
                TransactionLogger.LogAsync(TransactionId.ToString(), TransType.Committed, new StackTrace(), Identity.TenantId);

            if (tmpConnection != null) { tmpConnection.Close(); tmpConnection.Dispose(); }
            this.Transaction = null;
            // Needs a handler, audit true and DisableAudit false. For example,
            // CommitTransaction(false) commits and closes the connection but raises no committed
            // event.
            if ((OnTransactionCommited != null) && audit && !DisableAudit)
                OnTransactionCommited(this);
            return true;
        }

        /// <summary>
        /// Synchronous mirror of CommitTransactionAsync(bool), with the same order of events,
        /// logging, closing and clearing.
        /// </summary>
        public bool CommitTransaction(bool audit)
        {
            var trans = this.Transaction;
            if (trans == null) return true;
            var tmpConnection = trans.Connection;
            if ((OnTransactionComitting != null))
                OnTransactionComitting(this);

            trans.Commit();

            if ((ConfigurationRegistry.IsLogEnabled()))
                TransactionLogger.LogAsync(TransactionId.ToString(), TransType.Committed, new StackTrace(), Identity.TenantId);

            if (tmpConnection != null) { tmpConnection.Close(); tmpConnection.Dispose(); }
            this.Transaction = null;
            if ((OnTransactionCommited != null) && audit && !DisableAudit)
                OnTransactionCommited(this);
            return true;
        }

        /// <summary>
        /// Always audits, because it is the same as CommitTransaction(true).
        /// </summary>
        public bool CommitTransaction()
        {
            return this.CommitTransaction(true);
        }

        public async Task<bool> CommitTransactionAsync()
        {
            return await this.CommitTransactionAsync(true);
        }

        /// <summary>
        /// Commits with auditing on; the name says which step commits (callers pass their method's,
        /// some its file and line too).
        /// </summary>
        public async Task<bool> CommitTransactionAsync(string name, string file = null, int line = 0)
        {
            return await this.CommitTransactionAsync(true);
        }

        /// <summary>
        /// Raises OnNotificationCreated for the request passed in, which may differ from this one;
        /// nothing happens when no handler is attached.
        /// </summary>
        public void SendNotification(Request request, long __Id) {

            if ((OnNotificationCreated != null)) OnNotificationCreated(request,__Id);

        }
        
        /// <summary>
        /// Mirrors commit, but the rolling-back event fires before the connection is captured.
        /// OnTransactionRolledBack fires with no audit condition, once Transaction is null.
        /// </summary>
        public bool RollbackTransaction()
        {
            var transaction = this.Transaction;
            if (transaction == null) return true;
            if ((OnTransactionRollingBack != null))
                OnTransactionRollingBack(this);
            var tmpConnection = transaction.Connection;
            // If Rollback throws, the method exits here, and Transaction stays set and the
            // connection stays open.
            transaction.Rollback();

            if ((ConfigurationRegistry.IsLogEnabled()))
                TransactionLogger.LogAsync(TransactionId.ToString(), TransType.RollBacked, new StackTrace(), Identity.TenantId);


            if (tmpConnection != null) tmpConnection.Close();
            this.Transaction = null;

            if ((OnTransactionRolledBack != null))
                OnTransactionRolledBack(this);
            return true;
        }

        /// <summary>
        /// Async mirror of RollbackTransaction, with the same event order and the same clearing of
        /// Transaction.
        /// </summary>
        public async Task<bool> RollbackTransactionAsync()
        {
            var transaction = this.Transaction;
            if (transaction == null) return true;
            if ((OnTransactionRollingBack != null))
                OnTransactionRollingBack(this);
            var tmpConnection = transaction.Connection;
            await transaction.RollbackAsync();

            if ((ConfigurationRegistry.IsLogEnabled()))
                TransactionLogger.LogAsync(TransactionId.ToString(), TransType.RollBacked, new StackTrace(), Identity.TenantId);

            if (tmpConnection != null) tmpConnection.Close();
            this.Transaction = null;

            if ((OnTransactionRolledBack != null))
                OnTransactionRolledBack(this);
            return true;
        }

        // The forms callers write naming the calling method (and its file and line); the
        // transaction log takes its stack trace itself.
        public async Task<RequestTransaction> BeginTransactionAsync(string methodName, string file = null, int line = 0)
        {
            // Goes through the parameterless begin, so settings on this path are always null.
            return await this.BeginTransactionAsync();
        }

        public async Task<bool> CommitTransactionAsync(bool audit, string caller, string file = null, int line = 0)
        {
            // Passes audit through unchanged, so whether the committed event fires depends on the
            // flag alone.
            return await this.CommitTransactionAsync(audit);
        }

        public async Task<bool> RollbackTransactionAsync(string caller, string file = null, int line = 0)
        {
            return await this.RollbackTransactionAsync();
        }

        /// <summary>
        /// Handlers receive the Request whose transaction is changing, and it still carries
        /// Identity and TransactionId.
        /// </summary>
        public delegate void OnTransactionComittingHandler(Request request);
        public delegate void OnTransactionCommitedHandler(Request request);
        public delegate void OnTransactionRollingBackHandler(Request request);
        public delegate void OnTransactionRolledBackHandler(Request request);

        public delegate void OnNotificationCreatedHandler(Request request, long __Id);
        /// <summary>
        /// Raises OnRuleExecuteCompleted with the given request and time; nothing happens when no
        /// handler is attached.
        /// </summary>
        public void RuleExecuted(Request request, DateTime LastUpdated) {

            if ((OnRuleExecuteCompleted != null)) OnRuleExecuteCompleted(request, LastUpdated);

        }

        public delegate void OnRuleExecuteCompletedHandler(Request request, DateTime LastUpdated);

    }

    /// <summary>
    /// Returned by the begin methods to say whether that call opened the transaction (StartedLocal
    /// true) or joined an existing one. Disposing it does not commit or roll back.
    /// </summary>
    public class RequestTransaction : IDisposable
    {
        public bool StartedLocal { get; set; }

        public void Dispose()
        {

        }                      
    }

    /// <summary>
    /// Holds a query string, a date range, a comparison date range and named parameters whose
    /// values are dynamic.
    /// </summary>
    [Serializable]
    public class RequestOptions
    {
        public string QueryString { get; set; }
        public DateTime FromDate { get; set; }
        public DateTime ToDate { get; set; }
        public DateTime CompareFromDate { get; set; }
        public DateTime CompareToDate { get; set; }
        public IDictionary<string, dynamic> Parameters { get; set; }
    }
}
