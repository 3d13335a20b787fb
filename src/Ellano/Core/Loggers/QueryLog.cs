/*
 * Query log entry for ellanologs_queries. WriteAsync fills QueryLogId with a new ObjectId when it
 * is null.
 */
namespace Ellano.Core.Loggers
{
    public class QueryLog : BaseLog, ILog
    {
        public string QueryLogId { get; set; }
        public string Query { get; set; }
        public string Parameters { get; set; }
        public string TransactionId { get; set; }
        public string ProcessId { get; set; }
        public new string __PkColumn { get; } = "QueryLogId";
        public new string __TableName { get; } = "ellanologs_queries";
    }
}
