/*
 * Builds an AuditLog from rule, action and provider details and writes it to the database for
 * tenantid when the audit flag from configuration is on. The two public methods differ only in the
 * severity they pass to _LogAsync.
 */
using System;
using System.Threading.Tasks;
using Ellano.Configurations;
using Ellano.Core.Loggers.Enums;
using Ellano.Dependency;

namespace Ellano.Core.Loggers
{
    public class AuditLogger : BaseLogger
    {
        const string configname = "Logging:ActiveLogs:AuditLog";
        /// <summary>
        /// Read once when the type is first used, so later configuration changes are not seen here.
        /// Only the exact text "true" enables auditing; a missing key gives null and therefore
        /// false.
        /// </summary>
        private static readonly string queryLogEnabledStr = ConfigurationRegistry.Configuration[configname];
        private static readonly bool auditLogEnabled = queryLogEnabledStr == "true";

        private static bool IsLoggingEnabled()
        {
            return auditLogEnabled;
        }

        public static async Task LogSuccessAsync(long ruleid, string rulename, long providerid, string providername, long ruleactionid, string actionname, long recordscount, long tenantid, string message, string pid)
        {
            await _LogAsync(ruleid, rulename, providerid, providername, ruleactionid, actionname, recordscount, tenantid, message, Enums.LogSeverity.Information, pid);

        }

        public static async Task LogFailureAsync(long ruleid, string rulename, long providerid, string providername, long ruleactionid, string actionname, long recordscount, long tenantid, string message, string pid)
        {
            await _LogAsync(ruleid, rulename, providerid, providername, ruleactionid, actionname, recordscount, tenantid, message, Enums.LogSeverity.Error, pid);

        }

        private static async Task _LogAsync(long ruleid, string rulename, long providerid, string providername, long ruleactionid, string actionname, long recordscount, long tenantid, string message, LogSeverity severity, string pid)
        {
            bool isAuditLogEnabled = IsLoggingEnabled();
            // Error entries pass this check even when auditing is off. The write condition below
            // still skips them, so nothing is stored in that case.
            if (!isAuditLogEnabled && severity != Enums.LogSeverity.Error)
            {
                return;
            }
            // The writer is created before the write condition is checked. The createddate set
            // below is replaced by WriteAsync with its own UtcNow value.
            var helper = new MongoDbLogWriter(tenantid);
            var obj = new AuditLog()
            {
                RuleId = ruleid,
                RuleName = rulename,
                Message = message,
                LogSeverity = severity.ToString(),
                LogSeverityId = severity,
                RuleActionId = ruleactionid,
                RuleActionName = actionname,
                ProviderId = providerid,
                ProviderName = providername,
                RecordsCount = recordscount,
                ProcessId = pid,
                createddate = DateTime.UtcNow,
                tenantid = tenantid
            };
            if (isAuditLogEnabled && tenantid != 0)
            {
                await helper.WriteAsync(obj);
            }
        }
    }
}
