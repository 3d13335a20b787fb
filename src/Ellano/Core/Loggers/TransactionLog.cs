/*
 * Defines the transaction outcome kinds and the per-transaction document in
 * ellanologs_transactions. TransactionLogger inserts that document on Initiated and later updates
 * it with the disposal time, the final TranType and the dispose stack trace.
 */
using System;

namespace Ellano.Core.Loggers
{
    public enum TransType
    {
        Initiated = 1,
        Committed = 2,
        RollBacked = 3
    }

    public class TransactionLog : BaseLog, ILog
    {
        public string TransactionLogId { get; set; }
        public string TransactionId { get; set; }
        public DateTime InitiatedDate { get; set; }
        public DateTime DisposedDate { get; set; }
        public new string Error { get; set; }
        public string InitStackTrace { get; set; }
        public TransType TranType { get; set; }
        public string DisposeStackTrace { get; set; }
        /// <summary>
        /// Holds the settings dictionary passed with the Initiated call.
        /// </summary>
        public object Settings { get; set; }
        public new string tablename => "ellanologs_transactions";
        public new string __PkColumn { get; } = "TransactionLogId";
        public new string __TableName { get; } = "ellanologs_transactions";
    }
}
