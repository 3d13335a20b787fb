/*
 * Error copy of a query log, written by QueryLogger to database 0 in ellanologs_errorqueries;
 * QueryLogger does not set its TenantName.
 */
namespace Ellano.Core.Loggers
{
    public class ErrorQueryLog : BaseLog, ILog
    {
        public string ErrorQueryLogId { get; set; }
        public string Query { get; set; }
        public string Parameters { get; set; }
        public string TransactionId { get; set; }
        public string ProcessId { get; set; }
        public string TenantName { get; set; }
        public new string __PkColumn { get; } = "ErrorQueryLogId";
        public new string __TableName { get; } = "ellanologs_errorqueries";
    }
}
