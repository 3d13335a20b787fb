namespace Ellano.Core.Loggers
{
    /// <summary>
    /// Written to ellanologs_audits only when audit logging is enabled and the tenant id is not
    /// zero.
    /// </summary>
    public class AuditLog : BaseLog, ILog
    {
        public string AuditLogId { get; set; }
        public long RuleId { get; set; }
        public string RuleName { get; set; }
        public string ProviderName { get; set; }
        public long ProviderId { get; set; }
        public string ProcessId { get; set; }
        public long RuleActionId { get; set; }
        public string RuleActionName { get; set; }
        public long RecordsCount { get; set; }
        public string Message { get; set; }
        public new string __PkColumn { get; } = "AuditLogId";
        public new string __TableName { get; } = "ellanologs_audits";
    }
}
